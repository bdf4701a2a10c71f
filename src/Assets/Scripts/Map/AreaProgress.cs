/*
 * Builds a centred row of progress markers, one per battle area with the last flagged as boss, and
 * slides the child "Me" marker along it. SetupAreaProgress must run first, since it creates the
 * array the other methods index. Redraw replays the defeat flag on every marker up to the area
 * last passed to DefeatCurrentProgress.
 */
using UnityEngine;
using System.Collections;

public class AreaProgress : MonoBehaviour {
	private float ProgWidth = 0.1f;
	private float MeOffset = 0.018f;
	private float StartX;
	private GameObject[] Progress;
	private Transform Me;
	private Vector3 MeStartPos;
	private int DefeatArea;

	private void Awake() {
		Me = transform.FindChild("Me");
		MeStartPos = Me.position;
	}
	public void SetupAreaProgress(GameObject Mission) {
		MapMission ms = Mission.GetComponent<MapMission>();
		Vector3 pos;
		// With 5 areas, halfWidth is 0.25, so markers land at x -0.25, -0.15, -0.05, 0.05, 0.15.
		float halfWidth = ms.BattleAreaNum*ProgWidth*0.5f;
		Progress = new GameObject[ms.BattleAreaNum];
		for(int i=0;i<ms.BattleAreaNum;i++) {
			Progress[i] = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/AreaProgress"));
			Progress[i].name = "AreaProgress"+i;
			Progress[i].transform.parent = transform;
			Progress[i].transform.localPosition = Vector3.zero;
			
			if(i==ms.BattleAreaNum-1) {
				Progress[i].GetComponent<Animator>().SetBool("isBoss", true);
			}
			pos = Progress[i].transform.position;
			pos.x = (i*ProgWidth)-halfWidth;
			Progress[i].transform.position = pos;
		}
		DefeatArea = 0;
		pos = Me.position;
		pos.x = -halfWidth - MeOffset;
		Me.position = pos;
	}
	public void DefeatCurrentProgress(int area) {
		DefeatArea = area;
		Progress[area].GetComponent<Animator>().SetBool("Defeat", true);
	}
	public void MoveNextProgress(int area) {
		StartCoroutine(MoveNextProgressProcess(area));
	}

	IEnumerator MoveNextProgressProcess(int area) {
		Vector3 pos;
		float destX = Progress[area].transform.position.x - MeOffset;
		while(Me.position.x < destX) {
			pos = Me.position;
			// At 0.00025 per frame, one 0.1 marker gap takes about 400 frames.
			pos.x += 0.00025f;
			Me.position = pos;
			yield return null;
		}
		// Keeps y and z from Awake.
		pos = MeStartPos;
		pos.x  = destX;
		Me.position = pos;
	}
	public void Redraw() {
		Debug.Log ("Redraw progress.");
		// Inclusive, so marker 0 is flagged even before any defeat.
		for(int i = 0; i <= DefeatArea; i++) {
			Progress[i].GetComponent<Animator>().SetBool("Defeat", true);
		}
	}
}

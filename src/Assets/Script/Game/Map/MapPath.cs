/*
 * Handles a start, mission or goal point on the world map. SetupMission sets depth from height,
 * updates the lock icon and seeds Random from the position. StartDialog either plays the final
 * event or runs a coroutine that shows the matching notice. It then starts the mission, or fades
 * out and moves to the next or previous world. DrawPath links this point to another with five
 * points and four stretched segments. The layout comes from RandomRange, which steps a seed, so it
 * repeats for the same position. World progress is shared through the static fields on main.
 */
using UnityEngine;
using System.Collections;

public class MapPath : MonoBehaviour
{
	// public type.
	public enum MISSION_TYPE
	{
		MISSION = 0,
		START,
		GOAL,
	}

	// public properties:

	public MISSION_TYPE MissionType;

	/// <summary>
	/// A null here skips the lock logic and lets canEnterMission depend only on isCleared.
	/// </summary>
	[HideInInspector]
	public GameObject PreviousMission;
	[HideInInspector]
	public GameObject NextMission;
	[HideInInspector]
	public GameObject SubMission;

	[HideInInspector]
	public bool isCleared;

	// private properties:
	protected int RandSeed;

	// public functions:

	public virtual void SetupMission(int idx, Transform worldParent)
	{
		// position
		Vector3 pos = transform.position;
		// Depth follows height: y 1.12 gives z 0.1.
		pos.z = (pos.y - 0.12f) / 10.0f;
		transform.position = pos;

		// Locked.
		CheckLockIcon();

		// world-1のスタートにはバックドアアクセスさせない。
		if(main.CurrentWorld == 1 && MissionType == MISSION_TYPE.START) {
			GetComponent<BoxCollider2D>().enabled = false;
		}

		// RandomSeed.
		RandSeed = Mathf.RoundToInt((transform.position.x + transform.position.y) * 1000f);
		// Random.seed is global, so later Random calls anywhere follow this seed until it is
		// reset.
		Random.seed = RandSeed;
	}

	public void StartDialog()
	{
		// show dialog.

		// final goalの場合は、ダイアログ出さずに、最終イベント。
		if(isFinalGoal()) {
			// Final Goal
			Debug.Log("FinalGoal : not warp / play last event.");
			// The event is reserved first so that CheckMapEvent finds it.
			transform.root.FindChild("Game/Event").GetComponent<MapEvent>().ReserveMapEvent("NotEnter");
			transform.root.FindChild("Game/Event").GetComponent<MapEvent>().CheckMapEvent();

		} else {
			StartCoroutine(WaitForDialog());
		}
	}

	IEnumerator WaitForDialog()
	{
		// Input stays blocked until the dialog leaves RUN, then is allowed again whatever the
		// answer.
		transform.root.FindChild("Game/Map").GetComponent<Map>().StopInputOthers();
		transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>().StartSnapMyChar();

		Transform t = transform.root.FindChild("UICameraPos/UI/Map/Dialog");
		dialog diag = t.GetComponent<dialog>();
		diag.StartDialog();

		// 立て看板
		t.FindChild("Notice/BG1/0").GetComponent<Animation>()["CommonShakeLoop"].time = 0.3f;		// ちょっとズラして右肩にアニメーションの梯子を掛ける（地味）
		t.FindChild("Notice/BG2/0").GetComponent<Animation>()["CommonShakeLoop"].time = 0.6f;

		// All three notices are hidden first so that only the one for this type shows.
		t.FindChild("Notice/Mission").gameObject.SetActive(false);
		t.FindChild("Notice/NextWorld").gameObject.SetActive(false);
		t.FindChild("Notice/BackWorld").gameObject.SetActive(false);

		if(MissionType == MISSION_TYPE.MISSION) {
			t.FindChild("Notice/Mission").gameObject.SetActive(true);
		} else if(MissionType == MISSION_TYPE.START) {
			t.FindChild("Notice/BackWorld").gameObject.SetActive(true);
		} else if(MissionType == MISSION_TYPE.GOAL) {
			t.FindChild("Notice/NextWorld").gameObject.SetActive(true);
		}

		// Polls once per frame.
		while(diag.stat == DIALOG_STATUS.RUN) { yield return null; }

		transform.root.FindChild("Game/Map").GetComponent<Map>().AllowInputOthers();

		// Any answer but OK ends the coroutine with nothing else done.
		if(diag.stat == DIALOG_STATUS.OK) {
			if(MissionType == MISSION_TYPE.MISSION) {
				transform.root.FindChild("Game").GetComponent<Game>().StartGame(gameObject);
			} else if(MissionType == MISSION_TYPE.GOAL) {
				transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0f,0f,0f,1f), 1.0f, FADE_TYPE.FOREGROUND);
				// The wait matches the 1-second fade, so the world changes behind a black screen.
				yield return new WaitForSeconds(1.0f);
				// Goalにきたら次ワールドへマップを進める。
				main.CurrentWorld++;
				Debug.Log("unlock :" + main.UnlockedWorld + " current:" + main.CurrentWorld);
				// With UnlockedWorld 2, going from world 2 to 3 counts as a first clear.
				if(main.CurrentWorld > main.UnlockedWorld) {
					ClearWorldFirstTime();
				}
				transform.root.FindChild("Game/Map").GetComponent<Map>().StartMap(MYCHAR_START_POS.START, false);
			} else if(MissionType == MISSION_TYPE.START) {
				transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0f,0f,0f,1f), 1.0f, FADE_TYPE.FOREGROUND);
				yield return new WaitForSeconds(1.0f);
				// Startにきたら前ワールドへマップを戻す。
				main.CurrentWorld--;
				// Going back places the player at the previous world's goal.
				transform.root.FindChild("Game/Map").GetComponent<Map>().StartMap(MYCHAR_START_POS.GOAL, false);
			}
		}
	}


	void ClearWorldFirstTime()
	{
		// CurrentWorld has already been raised, so minus one is the cleared world.
		Debug.Log("Clear first time : " + (main.CurrentWorld-1));

		// むこうの世界の扉を開く。
		main.UnlockedWorld = main.CurrentWorld;

		// クリアしたミッションセイブデータ初期化
		for(int i = 0; i < main.ClearMission.Length; i++) {
			main.ClearMission[i] = false;
		}

		// ミッションをスキップするための施策（なるべく使いたくない）
		transform.root.FindChild("Game/Map").GetComponent<Map>().NextMissionFocus = "1";	// Goalでもミッションでもなくてもよし。() IDはmission.
		// その世界で初クリアなら、最初期のイベントを流す。
		transform.root.FindChild("Game/Event").GetComponent<MapEvent>().ReserveMapEvent("ev" + main.CurrentWorld + "_0");

		// 解放情報はセーブしないとやばい。(World遷移時にマップが初期化されて戻づらくなる)
		transform.root.GetComponent<save>().SaveData();
	}

	/// <summary>
	/// True if this point is cleared or its predecessor is; with no predecessor, it depends on
	/// isCleared alone.
	/// </summary>
	public bool canEnterMission()
	{
		if(isCleared || (PreviousMission && PreviousMission.GetComponent<MapPath>().isCleared)) {
			return true;
		} else {
			return false;
		}
	}

	public void CheckLockIcon()
	{
		// Runs only when a predecessor exists and the Lock child is active; an inactive lock is
		// left as it is.
		if(PreviousMission && transform.FindChild("Lock") && transform.FindChild("Lock").gameObject.activeSelf) {
			// Every world below UnlockedWorld is fully cleared, so its points count as cleared.
			if(main.UnlockedWorld > main.CurrentWorld) {
				// 解放度合いよりももうすでにクリアしてるなら、カギは表示しない。
				isCleared = true;
				transform.FindChild("Lock").gameObject.SetActive(false);
			}

			if(PreviousMission.GetComponent<MapPath>().isCleared) {
				if(isFinalGoal()) {
					// ラスボスに行く道はまだ隠しておく。
					Debug.Log("world : " + main.FinalWorld + "-Goal is not opened.");
					transform.FindChild("Lock").gameObject.SetActive(true);

				} else if(isCleared) {
					// 鍵表示はしない。
					transform.FindChild("Lock").gameObject.SetActive(false);

				} else {
					// 鍵開く
					transform.FindChild("Lock").gameObject.SetActive(true);

					// 開けてないうちはアニメはない。開けるときだけアニメをON
					transform.FindChild("Lock/Lock").GetComponent<Animator>().SetBool("UnlockEnable", true);
				}
			} else {
				// The predecessor is not cleared yet, so the lock stays shown.
				transform.FindChild("Lock").gameObject.SetActive(true);
			}
		}
	}

	public bool isFinalGoal()
	{
		if((MissionType == MISSION_TYPE.GOAL) && (main.CurrentWorld == main.FinalWorld)) {
			return true;
		} else {
			return false;
		}
	}

	public void DrawPath(GameObject g)
	{
		Transform parentPath = transform.FindChild("Path");

		GameObject[] pt = new GameObject[5];		// 接続し終わったらそのまま削除せずに残しておく（マップエディタ用）
		Vector3 pos;

		// The color name picks which prefab set is loaded.
		string pathColor = transform.parent.GetComponent<World>().PathColorName;

		// 1. 曲がり角になる一からランダムな経由地五地点を生成する。
		for(int i = 0; i < pt.Length; i++) {
			pt[i] = (GameObject)Instantiate(Resources.Load("Game/Map/Path/Point"+pathColor));
			pt[i].name = "Point" + i;
			pt[i].transform.parent = parentPath;
			pos = pt[i].transform.localPosition;
			pos.z = 0f;
			pt[i].transform.localPosition = pos;
		}

		// 2. 依頼主からミッションまでのおおよその方向を取得する。
		// 3. その方向に沿った配置に移行する。

		// a. set start point.
		float z = pt[0].transform.position.z;
		pos = transform.position;
		pos.y -= 0.16f;
		pos.z = z;
		pt[0].transform.position = pos;

		// b. set goal point.
		z = pt[4].transform.position.z;
		pos = g.transform.position;
		pos.y -= 0.16f;
		pos.z = z;
		pt[4].transform.position = pos;

		// c. adjust center pos.
		z = pt[2].transform.position.z;
		pos = pt[2].transform.position;
		// The int overload excludes max, so this is 0 or 1: the midpoint or a random spot, half
		// the time each.
		if(RandomRange(0, 2) == 0) {
			pos.x = (pt[0].transform.position.x + pt[4].transform.position.x) * 0.5f;
		} else {
			pos.x = RandomRange(pt[0].transform.position.x, pt[4].transform.position.x);
		}
		if(RandomRange(0, 2) == 0) {
			pos.y = (pt[0].transform.position.y + pt[4].transform.position.y) * 0.5f;
		} else {
			pos.y = RandomRange(pt[0].transform.position.y, pt[4].transform.position.y);
		}
		pt[2].transform.position = pos;

		// d. adjust point-1,3.
		pt[1].transform.position = GetRandomPosition(pt[1].transform.position, pt[0].transform.position, pt[2].transform.position);
		pt[3].transform.position = GetRandomPosition(pt[3].transform.position, pt[2].transform.position, pt[4].transform.position);

		// 接点を設置したので、
		GameObject[] pathParts = new GameObject[pt.Length-1];

		for(int i = 0; i < pathParts.Length; i++) {
			pathParts[i] = (GameObject)Instantiate(Resources.Load("Game/Map/Path/Path" + pathColor));
			pathParts[i].name = "Path" + i;
			pathParts[i].transform.parent = parentPath;
			pos = pathParts[i].transform.localPosition;
			pos.z = 0f;
			pathParts[i].transform.localPosition = pos;
		}

		for(int i = 0; i < pathParts.Length; i++) {
			Vector3[] res = GetPathTransform(pt[i].transform.position, pt[i+1].transform.position);
			pathParts[i].transform.position = res[0];
			// The segment is stretched along its local y, so adding 90 degrees lines that axis up
			// with the line.
			pathParts[i].transform.rotation = Quaternion.AngleAxis(res[1].x + 90f, Vector3.forward);
			Vector3 size = pathParts[i].transform.localScale;
			size.y = res[1].y;		// x方向の度合いにより大きくなる分のみ伸ばしてやりたい。2.5unit=1つ
			pathParts[i].transform.localScale = size;
		}
	}

	/// <summary>
	/// Each axis is drawn from 0.1 to 0.5 of the span from start to goal. Values past 0.3 are
	/// shifted by 0.4, so the result lies near 0.1–0.3 or 0.7–0.9 and avoids the middle. With x
	/// running from 0 to 10, a draw of 4 becomes 8. Only z comes from pos.
	/// </summary>
	Vector3 GetRandomPosition(Vector3 pos, Vector3 start, Vector3 goal)
	{
		Vector3 ans = new Vector3(0,0,pos.z);
		// x
		float div = (goal.x - start.x) * 0.1f;
		ans.x = RandomRange(start.x + div, start.x + div*5f);
		if(ans.x > start.x + div * 3f) {
			ans.x += div * 4f;
		}
		div = (goal.y - start.y) * 0.1f;
		ans.y = RandomRange(start.y + div, start.y + div*5f);
		if(ans.y > start.y + div * 3f) {
			ans.y += div * 4f;
		}
		return ans;
	}


	/// <summary>
	/// Returns the midpoint, the angle in degrees in x and the length-based scale in y.
	/// </summary>
	Vector3[] GetPathTransform(Vector3 start, Vector3 goal)
	{
		Vector3[] ans = new Vector3[2];	// 0:position 1:angle
		ans[0] = (start + goal) * 0.5f;
		float length;
		// Vector2.Distance ignores z, so depth does not change the length; a distance of 2 gives
		// scale 50.
		length = Vector2.Distance(start, goal);
		ans[1].x = Mathf.Atan2(goal.y - start.y, goal.x - start.x) * Mathf.Rad2Deg;
		ans[1].y = length * 25f;	// 元画像height 0.4 scale 25倍

		return ans;
	}

	/// <summary>
	/// Uses a different step from the int overload. Both reset the global seed before drawing.
	/// </summary>
	protected float RandomRange(float min, float max)
	{
		RandSeed += 13;
		Random.seed = RandSeed;
		return Random.Range(min, max);
	}

	protected int RandomRange(int min, int max)
	{
		RandSeed += 23;
		Random.seed = RandSeed;
		return Random.Range(min, max);
	}
}

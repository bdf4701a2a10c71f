/*
 * Flies its parent from its on-screen spot in the game view to the UI "DropItemPos" in a straight
 * line. The flight lasts exactly as long as the AnimName clip. Arrived stops the motion, calls the
 * overridable GenerateItem and plays the pickup clip.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {
	
	private Vector3 MoveDelta;
	private Vector3 GoalPos;
	private float FlyTime;
	private bool isArrived;
	
	public string AnimName = "DropItem";
	
	void StartDropItem()
	{
		Vector3 p;
		Camera cam = transform.root.FindChild("GameCameraPos/GameCamera").camera;
		// Projects the world position to the screen and back through the UI camera, so the item
		// starts at the same screen spot in UI space.
		p = cam.WorldToScreenPoint(transform.parent.position);
		cam = transform.root.FindChild("UICameraPos/UICamera").camera;
		p = cam.ScreenToWorldPoint(p);
		
		transform.parent.position = p;
		p = transform.parent.localPosition; p.z = 0;
		transform.parent.localPosition = p;
		GoalPos = transform.root.FindChild("UICameraPos/UI/Game/DropItemPos").position;
		FlyTime = GetComponent<Animation>()[AnimName].length;
		// Velocity per second that covers the distance in one clip length; a 3-unit gap with a 1.5
		// s clip gives 2 units/s.
		MoveDelta = (GoalPos-transform.parent.position)/FlyTime;
		GetComponent<Animation>().Play(AnimName);
	}
	
	void Update () {
		// Motion continues past the goal until Arrived sets the flag.
		if(!isArrived){
			transform.parent.position += MoveDelta * Time.deltaTime;
		}
	}
	
	protected virtual void GenerateItem()
	{
		Debug.Log("generate item.");
	}
	void DestroyParent()
	{
		Destroy(transform.parent.gameObject);
	}
	void Arrived()
	{
		isArrived = true;
		GenerateItem();
		GetComponent<Animation>().Play("DropItemGet");
	}
}

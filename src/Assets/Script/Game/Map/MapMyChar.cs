/*
 * Moves the player's character across the map toward a chosen point by a fixed step each frame.
 * The animation faces the main direction of travel, and the character falls asleep after a stretch
 * of idle time. Trigger callbacks track which mission node the character stands on; arriving on
 * such a node opens its dialog when the mission can be entered. StartMapMyChar resets state and UI
 * when the map is shown, and while ExitMissionFailure is set, Update does nothing.
 */
using UnityEngine;

public class MapMyChar : MonoBehaviour {
	/// <summary>
	/// World units moved per frame, not scaled by frame time; IsArrived also uses it as the arrival
	/// tolerance.
	/// </summary>
	private float speed = 0.004f;
	
	[HideInInspector]
	public GameObject ArrivedTarget;
	[HideInInspector]
	public GameObject DestTarget;
	private bool isMoving;
	[HideInInspector]
	public bool ExitMissionFailure;
	private Vector2 MoveDelta;
	private Vector2 Destination;
	private Map scrMap;
	private float IdleElapsed;
	public float SleepTime = 30;
	private Animator MyAnim;
	private bool inMissionRange;
	[HideInInspector]
	public bool isNotMissionCheck;
	
	// Use this for initialization
	void Awake () {
		scrMap = transform.parent.GetComponent<Map>();
		MyAnim = transform.FindChild("1").GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(ExitMissionFailure){
			return;
		}
		if(isMoving){
			WakeUp();
			transform.position = transform.position + (Vector3)MoveDelta;
			Vector3 newpos = transform.position;
			// Deriving z from y makes depth order follow height on the map.
			newpos.z = newpos.y / 10;
			transform.position = newpos;
			
			// Direction codes are 1 up, 2 right, 3 down, 4 left and 0 idle; whichever axis of
			// MoveDelta is larger decides.
			if(Mathf.Abs(MoveDelta.x) > Mathf.Abs(MoveDelta.y)){
				if(MoveDelta.x > 0){
					MyAnim.SetInteger("Direction", 2);
				}else{
					MyAnim.SetInteger("Direction", 4);
				}
			}else{
				if(MoveDelta.y > 0){
					MyAnim.SetInteger("Direction", 1);
				}else{
					MyAnim.SetInteger("Direction", 3);
				}
			}
			
			if(IsArrived()){
				isMoving = false;
				transform.parent.FindChild("Flag").gameObject.SetActive(false);
				
				// The dialog opens only if the trigger still reports the character inside a
				// mission node at the moment of arrival.
				if(inMissionRange && ArrivedTarget){
					if(ArrivedTarget.GetComponent<MapPath>().canEnterMission()){
						scrMap.StopInputOthers();
						ArrivedTarget.SendMessage("StartDialog");
					}
				}
			}
		}else{
			
			IdleElapsed += Time.deltaTime;
			// Once idle time reaches SleepTime (30 s by default), Sleep pins the timer there so
			// the check keeps choosing sleep.
			if(IdleElapsed >= SleepTime){
				Sleep();
			}else{
				MyAnim.SetInteger("Direction", 0);
			}
		}
	}
	
	public void Sleep(){
		IdleElapsed = SleepTime;
		if(!MyAnim.GetBool("FallAsleep")){
			MyAnim.SetBool("FallAsleep", true);
		}
	}
	
	public void WakeUp(){
		IdleElapsed = 0.0f;
		if(MyAnim.GetBool("FallAsleep")){
			MyAnim.SetBool("FallAsleep", false);
			MyAnim.SetInteger("Direction", 0);
		}
		transform.parent.FindChild("Shop").GetComponent<Shop>().WakeUp();
	}
	
	public void StopMoving(){
		Destination = transform.position;
		isMoving = false;
		transform.parent.FindChild("Flag").gameObject.SetActive(false);
	}
	
	void OnTriggerEnter2D(Collider2D c){
		if(c.tag == "Mission"){
			inMissionRange = true;
			ArrivedTarget = c.gameObject;
			// Passing through other nodes on the way only records them; only the node set as
			// DestTarget unlocks or prepares a dialog.
			if(DestTarget != null && DestTarget == c.gameObject){
				Transform Lock = c.gameObject.transform.FindChild("Lock/Lock");
				if(Lock.gameObject.activeInHierarchy){
					MapPath scrMPath = c.GetComponent<MapPath>();
					// A locked node opens only when it is not the final goal and its previous
					// mission is cleared; otherwise the lock plays its CannotOpen animation.
					if(!scrMPath.isFinalGoal() && scrMPath.PreviousMission && scrMPath.PreviousMission.GetComponent<MapPath>().isCleared){
						Lock.GetComponent<Animator>().SetTrigger("Unlock");
						GameObject key = Lock.transform.parent.FindChild("Key").gameObject;
						key.SetActive(true);
						key.GetComponent<Animation>().Play();
						PrepareDialog(c.gameObject);
					}else{
						Lock.GetComponent<Animator>().SetTrigger("CannotOpen");
					}
				}else{
					PrepareDialog(c.gameObject);
				}
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D c){
		if(c.tag == "Mission"){
			inMissionRange = false;
			ArrivedTarget = null;
		}
	}
	
	public void PrepareDialog(GameObject g){
		// The one-shot flag set by StartMapMyChar swallows the next prompt, so the node the
		// character starts on doesn't get a flag; SetDestination also clears it.
		if(isNotMissionCheck){
			isNotMissionCheck = false;
			return;
		}
		transform.root.FindChild("Game/Map").GetComponent<Map>().PutFlag(g);
	}
	
	public void SetDestination(Vector2 pos){
		isMoving = true;
		pos.y -= 0.005f;
		Destination = pos;
		Vector2 delta = Destination - (Vector2)transform.position;
		float dist = Vector2.Distance(Destination, transform.position);
		// Dividing the offset by the step count gives a per-frame move of length speed; a point
		// 0.4 units away takes 100 frames at 0.004.
		MoveDelta = delta / (dist / speed);
		if(isNotMissionCheck){
			isNotMissionCheck = false;
		}
		// When not standing on a node, the remembered target is dropped so arriving elsewhere
		// can't open a stale dialog.
		if(!inMissionRange){
			ArrivedTarget = null;
		}
	}
	
	public bool IsArrived(){
		if(Vector2.Distance(Destination, transform.position) < speed){
			return true;
		}
		return false;
	}
	
	public void StartMapMyChar(MYCHAR_START_POS start){
		transform.root.GetComponent<Utility>().SetActiveInChildren(transform.root.FindChild("UICameraPos/UI"), new string[]{"Map", "Level", "Coin", "Candy"});
		GameObject scrMapStatus = transform.root.FindChild("UICameraPos/UI/Map").gameObject;
		scrMapStatus.SetActive(true);
		scrMapStatus.GetComponent<MapStatus>().StartMapStatus();
		transform.root.FindChild("Game/Map").GetComponent<Map>().RefreshMissionLockIcon();
		transform.root.FindChild("Game/Map/Flag").gameObject.SetActive(false);
		isNotMissionCheck = true;
		
		if(start == MYCHAR_START_POS.START){
			// START and GOAL place the character at the world's gate; STAY leaves it where it is.
			transform.parent.FindChild("World/" + main.CurrentWorld.ToString()).GetComponent<World>().SetMapMyCharStartGate();
		}else if(start == MYCHAR_START_POS.GOAL){
			transform.parent.FindChild("World/" + main.CurrentWorld.ToString()).GetComponent<World>().SetMapMyCharGoalGate();
		}
		// Setting Destination to the current position makes IsArrived true, so no earlier move
		// resumes.
		Destination = transform.position;
		isMoving = false;
		if(!MyAnim){
			MyAnim = transform.FindChild("1").GetComponent<Animator>();
		}
		MyAnim.SetInteger("Direction", 0);
		IdleElapsed = 0;
		if(ExitMissionFailure){
			MyAnim.SetTrigger("KickOut");
		}
		transform.root.FindChild("Game/Map").GetComponent<Map>().AllowInputOthers();
	}
}

public enum MYCHAR_START_POS : int {
	START,
	GOAL,
	STAY
}

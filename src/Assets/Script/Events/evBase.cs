/*
 * Base class for the scripted map events and the maid rescue scenes. StartEvent finds the scene
 * objects from the root transform, blocks other map input and starts the subclass's
 * MapEventProcess coroutine. Each subclass here ends with one of EndEvent or EndJijoEvent, and
 * both restore input and destroy the event object. ZukinTalk and ZukinStopTalk drive the talk
 * animation, and AppearJijo slides a battle character in from the right.
 */
using UnityEngine;
using System.Collections;

public class evBase : MonoBehaviour {
	Map scrMap;
	protected Shop scrZkn;
	protected MapMyChar scrMe;
	protected Utility scrUtil;
	Animator ZukinAnim;
	Transform mychar, zukin;

	protected GameObject Jijo;

	/// <summary>
	/// Must run before scrMe, scrZkn, scrUtil, mychar, zukin or ZukinAnim are used. StartEvent
	/// calls it first.
	/// </summary>
	protected void SetupParam() {
		scrUtil = this.transform.root.GetComponent<Utility>();
		mychar = this.transform.root.FindChild("Game/Map/MyChar");
		zukin = this.transform.root.FindChild("Game/Map/Shop");
		scrZkn = this.transform.root.FindChild("Game/Map/Shop").GetComponent<Shop>();
		scrMe = this.transform.root.FindChild("Game/Map/MyChar").GetComponent<MapMyChar>();
		ZukinAnim = this.transform.root.FindChild("Game/Map/Shop/1").GetComponent<Animator>();
	}
	
	public void StartEvent () {
		SetupParam();
		// scrMap is set here and not in SetupParam. Both end methods use it, so an event has to be
		// started through StartEvent.
		scrMap = this.transform.root.FindChild("Game/Map").GetComponent<Map>();
		scrMap.StopInputOthers();
		StartCoroutine(MapEventProcess());
	}
	
	protected virtual IEnumerator MapEventProcess() {
		yield return null;
	}

	protected virtual void CopyImageToPict() {
		// do nothing
	}

	protected virtual void CopyImageToPict(int no) {
		// do nothing
	}

	/// <summary>
	/// Like EndEvent, this restores input and destroys the object, but it also clears the battle
	/// background's waitingBattleEvent flag. It does not touch MapEvent.EventObj or the talk
	/// animation.
	/// </summary>
	protected void EndJijoEvent() {
		scrMap.AllowInputOthers();
		this.transform.root.FindChild("Game/Battle/BG").GetComponent<BattleBG>().waitingBattleEvent = false;
		Destroy(this.gameObject);
	}
	
	protected void EndEvent() {
		ZukinStopTalk();
		this.transform.root.FindChild("Game/Event").GetComponent<MapEvent>().EventObj = null;
		scrMap.AllowInputOthers();
		Destroy(this.gameObject);
	}

	protected void ZukinTalk() {
		// Chooses the animation parameter by height. If MyChar is above Shop, Talk is set;
		// otherwise, equal heights included, TalkFront is set.
		if(mychar.position.y > zukin.position.y) {
			ZukinAnim.SetBool("Talk", true);
		} else {
			ZukinAnim.SetBool("TalkFront", true);
		}
	}
	/// <summary>
	/// Clears both parameters, so it works whichever one ZukinTalk set.
	/// </summary>
	protected void ZukinStopTalk() {
		ZukinAnim.SetBool("Talk", false);
		ZukinAnim.SetBool("TalkFront", false);
	}

	protected IEnumerator AppearJijo(string resName) {
		Jijo = (GameObject)Object.Instantiate(Resources.Load("Game/Battle/MyChar/"+resName));
		Vector3 pos = Jijo.transform.localPosition;
		Jijo.name = "Jijo";
		Jijo.transform.parent = this.transform.root.FindChild("Game/Battle/MyChar");
		pos.x += 1.5f;//画面外の右から
		Jijo.transform.localPosition = pos;
		Jijo.transform.localScale = Vector3.one;
		// Moves the character left by 0.008 each frame until x is at most 1. For example, a prefab
		// at x = 0 starts at 1.5 and arrives after about 63 frames, followed by a 1.5 second
		// pause.
		while(pos.x > 1f) {
			pos = Jijo.transform.localPosition;
			pos.x -= 0.008f;
			Jijo.transform.localPosition = pos;
			yield return null;
		}
		yield return new WaitForSeconds(1.5f);
	}
}

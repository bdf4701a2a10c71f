/*
 * A rising bubble that moves its parent upward in two phases, then lingers for a time that depends
 * on its type, then destroys the parent. The first touch pays a reward by type, counts a break on
 * main and runs the bubble-break achievement check. The isTouched flag is shared by both paths, so
 * a touched bubble's coroutine stops moving it.
 */
using UnityEngine;
using System.Collections;

public class Awa : MonoBehaviour {
	[HideInInspector]
	public int AwaType = 0;
	private float MoveY = 0.0f;
	private float StopY = 0.0f;
	private bool isTouched = false;

	void Start () {
		// Each bubble picks its own per-frame rise step and the height where its fast rise ends.
		MoveY = Random.Range(0.016f, 0.04f);
		StopY = Random.Range(0.6f, 0.9f);
		StartCoroutine(MoveProcess());
	}
	
	public void TouchedAwa () {
		// The animation trigger fires on every touch, but the reward block below runs only once
		// because isTouched is set on the first touch.
		GetComponent<Animator>().SetTrigger("Touch");
		main scrMain = transform.root.GetComponent<main>();
		if(!isTouched){
			isTouched = true;
			// Type 1 pays Level*100 coins (Level 3 gives 300), type 2 gives one candy, and any
			// other type pays Level coins.
			if(AwaType == 1){
				transform.root.GetComponent<main>().AddCoin(scrMain.Level * 100);
			}else if(AwaType == 2){
				transform.root.FindChild("System").GetComponent<SoomStoreMain>().GiftCandy(1);
				transform.root.GetComponent<main>().RedrawCoinCandyLevel();
			}else{
				transform.root.GetComponent<main>().AddCoin(scrMain.Level);
			}
			scrMain.AwaBreak ++;
			transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchieveBreakAwa();
		}
	}
	private void DestroyParent () {
		Destroy(transform.parent.gameObject);
	}
	
	/// <summary>
	/// Moves the parent, not this object, and checks isTouched each frame before stepping.
	/// </summary>
	IEnumerator MoveProcess () {
		Vector3 pos = transform.parent.localPosition;
		while(pos.y < StopY){
			if(isTouched){
				yield break;
			}
			pos.y += MoveY;
			transform.parent.localPosition = pos;
			yield return null;
		}
		// Past StopY the step drops to a fifth (0.04 becomes 0.008) for a slow final 0.4 of rise.
		MoveY *= 0.2f;
		GetComponent<Animator>().SetTrigger("Stop");
		while(pos.y < StopY + 0.4f){
			if(isTouched){
				yield break;
			}
			pos.y += MoveY;
			transform.parent.localPosition = pos;
			yield return null;
		}
		
		// Linger time is 1.5 s for plain bubbles, 3 s for coin and 5 s for candy.
		float Disap = 1.5f;
		if(AwaType == 1){
			Disap = 3f;
		}else if(AwaType == 2){
			Disap = 5f;
		}
		yield return new WaitForSeconds(Disap);
		
		DestroyParent();
	}
}

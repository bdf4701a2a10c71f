/*
 * Coroutines that play the tutorial's game-over dialogue through Tutorial's character and message
 * routines; callers run them with StartCoroutine so each message finishes before the next.
 */
using UnityEngine;
using System.Collections;

public class TutorialGameOver : MonoBehaviour
{
	public IEnumerator GameOverForTutorial()
	{
		Tutorial scrTuto = transform.root.FindChild("Game").GetComponent<Tutorial>();
		// Before step 14 only a Talk trigger plays ahead of each of messages 0 to 3; from step 14
		// on, the character walks in first and walks out after the last one.
		if(scrTuto.Step < 14){
			scrTuto.ZukinAnim.SetTrigger("Talk");
		}else{
			yield return StartCoroutine(scrTuto.ZukinWalkIn());
		}
		
		yield return StartCoroutine(scrTuto.DrawMessage(0,0));
		
		if(scrTuto.Step < 14){
			scrTuto.ZukinAnim.SetTrigger("Talk");
		}
		
		yield return StartCoroutine(scrTuto.DrawMessage(0,1));
		
		if(scrTuto.Step < 14){
			scrTuto.ZukinAnim.SetTrigger("Talk");
		}
		
		yield return StartCoroutine(scrTuto.DrawMessage(0,2));
		
		if(scrTuto.Step < 14){
			scrTuto.ZukinAnim.SetTrigger("Talk");
		}
		
		yield return StartCoroutine(scrTuto.DrawMessage(0,3));
		
		if(scrTuto.Step >= 14){
			yield return StartCoroutine(scrTuto.ZukinWalkOut());
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Walks the character in and plays messages 4 to 6, with no walk-out afterwards.
	/// </summary>
	public IEnumerator GameOverTutorialFinished()
	{
		Tutorial scrTuto = transform.root.FindChild("Game").GetComponent<Tutorial>();
		yield return StartCoroutine(scrTuto.ZukinWalkIn());
		yield return StartCoroutine(scrTuto.DrawMessage(0,4));
		yield return StartCoroutine(scrTuto.DrawMessage(0,5));
		yield return StartCoroutine(scrTuto.DrawMessage(0,6));
	}
}

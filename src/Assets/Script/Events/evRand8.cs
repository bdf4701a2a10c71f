/*
 * Runs a three-line map event in the order Zukin, Alice, Zukin, then ends it.
 */
using UnityEngine;
using System.Collections;

public class evRand8 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk stays on across all three windows and is cleared just before EndEvent.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		// Row 2's Japanese and English strings differ in wording; both travel together as one row
		// to TalkWindow.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[2],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"変な敵をタップすると\nターゲットが変えられるわよ！",
		 "You can change the target\nby tapping an enemy"},
		new string[]{"チュートリアルで聞いたわ",
		 "I've already heard \nin the tutorial."},
		new string[]{"そうでした！",
		 "I'll say many times,\nbecause it's necessary."}
	};
	//***** MESSAGE *****//
}

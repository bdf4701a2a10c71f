/*
 * Runs a two-line map event where Zukin speaks, stops talking, and Alice answers, then the event
 * ends.
 */
using UnityEngine;
using System.Collections;

public class evRand26 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		// ZukinStopTalk runs right after Zukin's only line, so Alice's reply plays without the
		// talk state.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"シュガーヒールのプリンは\nしばらく放置しておけるわ",
		 "A pudding for heal can\nbe left for a while."},
		new string[]{"賞味期限ギリギリまで\n大丈夫ってことね",
		 "In short, it's okay\nuntil expiration date."}
	};
	//***** MESSAGE *****//

}

/*
 * Runs a four-line map event alternating Zukin and Alice, starting with Zukin's surprised face,
 * then ends the event.
 */
using UnityEngine;
using System.Collections;

public class evRand14 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk starts here and lasts until after Alice's last line, so it stays on through
		// both of Alice's windows as well as Zukin's.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[2],
		                                                 null, true));
		// Message[3] is the last row; adding a line means extending the array first, or the index
		// throws.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[3]));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"おもちゃのブロックを\n素足で踏むとすっごく痛いよ！",
		 "It is so painful when \nstepping on a toy block."},
		new string[]{"えっ？",
		 "What are you\ntalking about?"},
		new string[]{"まめちしき。",
		 "It's a tip."},
		new string[]{"そうね。\n（まめちしき？）",
		 "Ah all right.\n(Tips?)"}
	};
	//***** MESSAGE *****//
}

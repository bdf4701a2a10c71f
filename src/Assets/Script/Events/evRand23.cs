/*
 * Runs a four-line map event: Zukin speaks twice, Alice replies, and Zukin answers with the
 * surprised face, then the event ends.
 */
using UnityEngine;
using System.Collections;

public class evRand23 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Rows 0 and 1 are one sentence split across two windows; the English halves join through
		// a trailing and leading dash.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// ZukinTalk is still on here, since it is cleared only after the fourth window.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		// Message[3] is the final row; any added line needs a new row first.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[3],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"消したスキルピースは左から\n順番に１個ずつ振られるのよ",
		 "Chained skill pieces go\nfrom the left side of -"},
		new string[]{"４個目があったら\n左に戻るのよ",
		 "- the skill slot in order."},
		new string[]{"そ、そんなの常識じゃない",
		 "OF COURSE!\nAlready I know."},
		new string[]{"いまメモしたでしょ！そこ！",
		 "...You just jotted on\nyour note,didn't you?"}
	};
	//***** MESSAGE *****//
}

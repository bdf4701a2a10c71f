/*
 * Runs a short map event: both characters wake, Zukin says two lines while ZukinTalk is active,
 * Alice answers after ZukinStopTalk, and EndEvent finishes.
 */
using UnityEngine;
using System.Collections;

public class evRand1 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Message[0] and Message[1] play back to back, so swapping their indices would reorder
		// Zukin's two lines.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		// Indexing past the three rows of Message would throw before this call, leaving the event
		// without EndEvent.
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"見つけたオタカラは\n",
		 "You can get treasures\nwhen cleared the mission."},
		new string[]{"クリアしないともらえないから\nがんばってクリアよ！",
		 "So you never abandon\nthe mission in halfway."},
		new string[]{"コンティニューしてでも\nうばいとる！",
		 "I'll get, even if \nI continue many times."}
	};
	//***** MESSAGE *****//
	
}

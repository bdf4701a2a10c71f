/*
 * Runs a three-line map event in the order Zukin, Alice, Zukin, with Zukin's last line using the
 * surprised face.
 */
using UnityEngine;
using System.Collections;

public class evRand9 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk is set before the first window and cleared after the third, so Alice's line
		// plays while it is on.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		// Message[2] is the last row; an added line needs a fourth row, or the index throws before
		// EndEvent.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[2],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"スキルによってゲージの\nたまりやすさが違うのよ",
		 "Increment of Skill gauge\nis different each other."},
		new string[]{"たまりにくいけど強いか\nたまりやすいけどイマイチか…",
		 "Few gain and strong\nor more gain and cheap..."},
		new string[]{"どっちも便利だから\nぜんぶ買うのよ！！",
		 "Both are useful,\n so buy all!!"}
	};
	//***** MESSAGE *****//
}

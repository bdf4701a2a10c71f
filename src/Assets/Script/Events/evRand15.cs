/*
 * Runs a three-line map event in the order Zukin, Alice, Zukin, then ends it.
 */
using UnityEngine;
using System.Collections;

public class evRand15 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk starts before the first window and stops only after the last, so it spans
		// Alice's middle line too.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		// Zukin's second line uses the ZukinSurprised face instead of ZukinNormal.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[2],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"プリンを空中でタッチできたら\n多く回復するのよ",
		 "You can heal more when tap\nthe pudding in the air!"},
		new string[]{"地面に落ちる前だからね",
		 "Because it don't touch \nthe ground yet, not dirty."},
		new string[]{"落ちたのを食べてるのは\nあーちゃんだからね！！",
		 "The girl eating sweets on\n the ground is just you!"}
	};
	//***** MESSAGE *****//
}

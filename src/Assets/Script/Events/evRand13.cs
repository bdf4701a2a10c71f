/*
 * Runs a three-line map event in the order Alice, Zukin, Alice, then ends it.
 */
using UnityEngine;
using System.Collections;

public class evRand13 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[0]));
		// ZukinTalk and ZukinStopTalk wrap only the middle line, so neither of Alice's windows
		// runs while the talk state is on.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		// EndEvent runs only after Alice's closing window finishes.
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"シールを取ったら、\nウエハースも食べるのよ",
		 "You should eat sweets \nif you got bonus toys."},
		new string[]{"お菓子を捨てたら\nスイーツ界では極刑ね",
		 "I never.Discarding\nsweets is sinful."},
		new string[]{"そうね。カードを取ったら\nチップスも食べるのよ",
		 "You also eat chips\nif you got bonus cards."}
	};
	//***** MESSAGE *****//
}

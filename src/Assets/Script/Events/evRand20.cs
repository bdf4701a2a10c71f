/*
 * Runs a short map event in which Zukin gives two lines, stops talking, and Alice answers once
 * before EndEvent.
 */
using UnityEngine;
using System.Collections;

public class evRand20 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Rows 0 and 1 form one sentence split across two windows, so they must stay in this
		// order.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// Talk state is cleared before Alice's reply opens.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"敵が成仏する間も\n攻撃しちゃうから、",
		 "You attack an enemy \neven after defeating,"},
		new string[]{"すばやくターゲットを切り\n替えるとムダがなくていいわよ",
		 "change target asap,you\ncan attack effectively."},
		new string[]{"上級者向けね",
		 "That's for an expert."}
	};
	//***** MESSAGE *****//

}

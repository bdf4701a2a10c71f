/*
 * Runs a short map event in which Zukin gives two lines, stops talking, and Alice answers once
 * before EndEvent.
 */
using UnityEngine;
using System.Collections;

public class evRand16 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Row 0 then row 1 play in sequence; each row holds the Japanese text first and the
		// English text second.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// ZukinStopTalk runs before Alice's window so the talk state does not cover her reply.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"回復スキルはピンチの\nときに活躍するわ",
		 "Heal skills useful\nwhen your health is low."},
		new string[]{"その分火力が落ちるから\n考えてね",
		 "But your fire power will\nreduce in lieu of heal."},
		new string[]{"いざとなったらポーション\n買ってがぶ飲みするわ",
		 "I'll buy & drink potions\nwhen needed."}
	};
	//***** MESSAGE *****//
}

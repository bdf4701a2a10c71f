/*
 * Runs a short map event in which Zukin gives two lines, stops talking, and Alice answers once
 * before EndEvent.
 */
using UnityEngine;
using System.Collections;

public class evRand4 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Rows 0 and 1 form one sentence split across two windows, so the calls must keep this
		// order.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// Talk state is cleared before Alice's reply.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"タイトルのForYouから\nおすすめをインストールすると",
		 "When install app in the\nForYou in the title,"},
		new string[]{"スペシャルアイテムが\nもらえるのよ！",
		 "you can get \na special gift!"},
		new string[]{"数に限りがあるから\n使いどころが大切ね",
		 "I'll install many apps \nand get many items."}
	};
	//***** MESSAGE *****//
}

/*
 * Runs a short map event in which Zukin gives two lines, stops talking, and Alice answers once
 * before EndEvent.
 */
using UnityEngine;
using System.Collections;

public class evRand21 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// The Japanese text of rows 0 and 1 reads as one sentence spread over two windows, so
		// reordering them breaks it.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// ZukinStopTalk sits between Zukin's last line and Alice's reply.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"レベルが低すぎる\n相手を倒しても",
		 "It's few coins and exps\nto defeat lower levels."},
		new string[]{"あまり報酬はもらえないよ",
		 "You should go against stronger enemies."},
		new string[]{"骨折り損のくたびれもうけね",
		 "It's all but trouble for nothing."}
	};
	//***** MESSAGE *****//
}

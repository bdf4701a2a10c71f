/*
 * Wakes both characters, shows two Zukin lines and one Alice line as a map event with a one-second
 * pause before Alice speaks, then ends the event.
 */
using UnityEngine;
using System.Collections;

public class ev1_1 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk stays in effect through the pause and Alice's reply, because ZukinStopTalk
		// runs only after all three windows close.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// WaitForSeconds counts scaled game time, so the pause stretches or shrinks with
		// Time.timeScale.
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"あーちゃんグッジョブよ！",
		 "GG! Alice!"},
		new string[]{"さあ！稼いだお金で\n私からスキルを買うのです！",
		 "Now! Purchase many useful\n SKILLS in my store!"},
		new string[]{"たくましいのね",
		 "You're a smart\n business person."}
	};
	//***** MESSAGE *****//
}

/*
 * Runs a two-line map event where Alice speaks first and Zukin answers, then EndEvent closes it;
 * Message has only two rows.
 */
using UnityEngine;
using System.Collections;

public class evRand11 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[0]));
		// ZukinTalk starts only after Alice's window closes, so it covers Zukin's single line, and
		// ZukinStopTalk ends it before EndEvent.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"必殺技のとき、名前を\n叫ばないとダメかしら？",
		 "Must I shout the skill\nname when I use?"},
		new string[]{"だいじだいじ！\nカタチから入るのよ！",
		 "Of course you shoud!\nAtmosphere is necessary."}
	};
	//***** MESSAGE *****//

}

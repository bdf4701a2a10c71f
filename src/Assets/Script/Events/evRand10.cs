/*
 * Runs a short map event in which Zukin gives two lines while ZukinTalk is active, stops talking,
 * and Alice replies once before EndEvent closes it.
 */
using UnityEngine;
using System.Collections;

public class evRand10 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Zukin's windows pass two extra arguments, null and true, that Alice's TalkWindow calls
		// leave out.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// Talk state ends here, between Zukin's second line and Alice's reply.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//

	private string[][] Message = new string[][]{
		new string[]{"スキルは買って\n満足しちゃだめよ",
		 "You do equip the skill\nyou purchased."},
		new string[]{"メニューでちゃんと装備してね",
		 "You can equip\nin the Skill Menu."},
		new string[]{"「ここで装備していくかい？」\nって念のため聞いてよね",
		 "Tell me [equip here?]\njust in case."}
	};
	//***** MESSAGE *****//

}

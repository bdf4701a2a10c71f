/*
 * Runs a four-line map event: Zukin speaks twice, stops talking, then Alice gives two lines before
 * EndEvent closes it.
 */
using UnityEngine;
using System.Collections;

public class evRand6 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Zukin's two rows come first, while ZukinTalk is active.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// Talk state ends here, so neither of Alice's two windows runs with it on.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		// Message[3] is the last row; Alice's two windows run back to back.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[3]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"マインスイーパーも\n遊んでね！",
		 "Let's go playing \nthe Mine Sweeper!"},
		new string[]{"マインちゃんが\nヒントをくれるよ！",
		 "Miss Mine gives you \nuseful hint!"},
		new string[]{"私は正統派だから\nヒントなしね",
		 "I don't need her hint.\nI'm hard-core gamer."},
		new string[]{"１枚目で死んだら\nヒントありね",
		 "If I lost first tap,\nI'll ask her hint."}
	};
	//***** MESSAGE *****//
}

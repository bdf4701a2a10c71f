/*
 * Runs a short map event: both WakeUp calls first, then Zukin speaks two lines between ZukinTalk
 * and ZukinStopTalk, Alice replies once, and EndEvent closes the event.
 */
using UnityEngine;
using System.Collections;

public class evRand0 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Each Message row holds a Japanese string followed by its English counterpart, and the
		// whole row goes to TalkWindow.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// ZukinStopTalk runs before Alice's window opens, so the talk state covers only Zukin's
		// two lines.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"なかなか勝てなかったら",
		 "If you can't defeat,"},
		new string[]{"クリアしたところに再挑戦して\nレベルアップよ！",
		 "Earn exp in previous\nmissionsand train level."},
		new string[]{"私はいいコンボが出るまで\n死んでも挑むタイプかしらね",
		 "I do try hard enemies\nuntil many combos come."}
	};
	//***** MESSAGE *****//

}

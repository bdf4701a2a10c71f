/*
 * Runs a three-line map event in the order Zukin, Alice, Zukin, with Zukin's last line using the
 * surprised face.
 */
using UnityEngine;
using System.Collections;

public class evRand7 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk covers all three windows, Alice's included.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		// Only the face name differs from Zukin's first call; ZukinStopTalk runs after this window
		// closes.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[2],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"成長シューターも遊んでね！",
		 "Let's play \ngrowShooter!!"},
		new string[]{"ダウンロード数も\nパッとしないしね",
		 "Yeah, Its DL is also\nnot so great."},
		new string[]{"コラッ！",
		 "Shh!\nDon't open your mouth!"}
	};
	//***** MESSAGE *****//
}

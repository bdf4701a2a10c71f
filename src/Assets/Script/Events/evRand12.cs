/*
 * Runs a map event where Alice speaks once and Zukin answers twice with the ZukinSurprised face,
 * then ends the event.
 */
using UnityEngine;
using System.Collections;

public class evRand12 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// Alice's opening line runs before ZukinTalk, so the talk state begins only with Zukin's
		// replies.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[0]));
		ZukinTalk ();
		// Both of Zukin's windows pass ZukinSurprised rather than ZukinNormal as the face name.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[1],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[2],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}

	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"ぷいわすんたぼーび",
		 "EPIWS NOTTUB B"},
		new string[]{"ちょっと！\nふしぎなじゅもんはいいから！",
		 "Hey!You need not \na mysterious spell!"},
		new string[]{"そもそもヒントになってないし\nそんなボタンないし！",
		 "There is no B button \naround in the first place."}
	};
	//***** MESSAGE *****//
}

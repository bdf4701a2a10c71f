/*
 * Runs a three-line map event in the order Zukin, Alice, Zukin, with Zukin's last line using the
 * surprised face.
 */
using UnityEngine;
using System.Collections;

public class evRand19 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk covers all three windows, including Alice's reply.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		// Swapping ZukinNormal for ZukinSurprised here only changes the face name passed to
		// TalkWindow.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[2],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"虹色キャンディーはたまに\n敵からもドロップするのよ",
		 "Rainbow candy is dropped\nfrom the enemy rarely."},
		new string[]{"私は財力に物を言わせて\n買いまくるわ",
		 "I do buy up\nfrom your store."},
		new string[]{"あーちゃん敵にぜんぶ\n取られちゃったじゃないの…",
		 "You've robbed of\nall money..."}
	};
	//***** MESSAGE *****//
}

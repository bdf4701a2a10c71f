/*
 * Runs a three-line map event in the order Zukin, Alice, Zukin, then ends it.
 */
using UnityEngine;
using System.Collections;

public class evRand18 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk is set once before the first window and cleared only after the last, so
		// Alice's line plays while it is still on.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		// Zukin's closing line uses the normal face; only the face name and row index differ from
		// the first call.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[2],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"バトル中に出てるアイコンを\n押すと詳しい説明がでるわ",
		 "If press a status icon\nin Battle, show detail."},
		new string[]{"毒とかお守りとかのアレ？",
		 "You mean poison, charm,\n and so on?"},
		new string[]{"そうそう。\n小さいから押しにくいけどねぇ",
		 "Yes. Small icons.\nSo press carefully."}
	};
	//***** MESSAGE *****//
}

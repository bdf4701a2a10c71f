/*
 * Runs a four-line map event: Zukin speaks twice, Alice replies, Zukin answers with the surprised
 * face, and EndEvent closes it.
 */
using UnityEngine;
using System.Collections;

public class evRand24 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// The English halves of rows 0 and 1 read as one sentence over two windows, so the two
		// calls must keep this order.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// Alice's line plays while ZukinTalk is still on.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		// Only this last Zukin line uses ZukinSurprised; ZukinStopTalk follows once it closes.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[3],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"テキトーにやっても\n結構連鎖することがあるから",
		 "Even if you move pieces\ncarelessly,"},
		new string[]{"気ままに遊ぶのもいいわね",
		 "pieces are often chained.\nSo you may play easy."},
		new string[]{"そうね。\n私はプリン体でいくわ",
		 "Ya, I'll be my\nsuper-natural self."},
		new string[]{"それは自然体でしょうが！",
		 "You want to say natural,\ndon't you!?"}
	};
	//***** MESSAGE *****//
}

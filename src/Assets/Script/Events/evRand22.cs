/*
 * Runs a short map event: Zukin speaks twice, normal face then surprised face, stops talking, and
 * Alice answers once before EndEvent.
 */
using UnityEngine;
using System.Collections;

public class evRand22 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		// Only the face name changes between Zukin's two windows; both pass null and true.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[1],
		                                                 null, true));
		// Talk state ends before Alice's window, so her reply plays without it.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"パズルピースがどうしても\nつながらないこともあるわ",
		 "Sometimes,there could be\nno chains in the puzzle."},
		new string[]{"涙をのんで\nピースを動かすのよ！",
		 "In that case,give up\nchains and move a piece."},
		new string[]{"シャッフルなんて気の利いた\nことはしてくれないのね",
		 "There is no shuffle \nthose pieces, is there?"}
	};
	//***** MESSAGE *****//
}

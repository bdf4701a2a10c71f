/*
 * Runs a short map event in which Zukin gives two lines, stops talking, and Alice answers once
 * before EndEvent.
 */
using UnityEngine;
using System.Collections;

public class evRand5 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// Each TalkWindow coroutine finishes before the next starts, so the rows appear strictly
		// in index order.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// ZukinStopTalk comes between Zukin's second line and Alice's reply.
		ZukinStopTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"タイトルでアワアワを\nつぶせるの、知ってた？",
		 "You can tap bubbles on\nthe title.Do you know?"},
		new string[]{"たまーにいい物も\n浮かんでくるのよ！",
		 "Coin and candy appear rarely!"},
		new string[]{"私はヒマじゃないから\n20000泡くらいが限界ね",
		 "I'm too busy, so I can\ntap only 20,000 bubbles."}
	};
	//***** MESSAGE *****//
}

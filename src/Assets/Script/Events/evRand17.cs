/*
 * Runs a three-line map event in the order Zukin, Alice, Zukin, then ends it.
 */
using UnityEngine;
using System.Collections;

public class evRand17 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk stays on from here until after the third window, including Alice's middle
		// line.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[2],
		                                                 null, true));
		// ZukinStopTalk runs only once every window has closed, just before EndEvent.
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"アイテム説明のアイコンを\n押すと詳しい説明がでるわ",
		 "If press an icon on the\n item, and show details"},
		new string[]{"知らずに勢いで買ってたわ",
		 "I've been bought on \nimpulse without knowing."},
		new string[]{"「？」が目印たから\n押してみてね",
		 "Press the icon \ndisplaying [?] on it."}
	};
	//***** MESSAGE *****//
}

/*
 * Plays a fixed three-line exchange as a map event and then ends it; unlike the other events it
 * calls neither WakeUp nor ZukinTalk before the windows open.
 */
using UnityEngine;
using System.Collections;

public class NotEnter : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		// Each yield return StartCoroutine waits for its talk window to finish, so the three rows
		// of Message show one at a time in index order.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[0]));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//

	private string[][] Message = new string[][]{
		new string[]{"「関係者以外立ち入り禁止」",
		 "[STAFF ONLY]"},
		new string[]{"まだ実装されてないってことね！",
		 "It's not implemented\nyet from here."},
		new string[]{"じゃ、前のところで\nレベル上げでもして待つわ",
		 "Well, I'm going to build up\nmy level at previous area."}
	};
	//***** MESSAGE *****//

}

/*
 * Runs a three-line map event in the order Zukin, Alice, Zukin, then ends it.
 */
using UnityEngine;
using System.Collections;

public class evRand2 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk spans every window, so it is still on during Alice's middle line.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		// Alice's TalkWindow call passes only a face name and a row, without the null and true
		// that Zukin's calls add.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[2],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"スキルは３つまで装備できるの",
		 "You can equip 3 skills\nin the slot."},
		new string[]{"どれにするか悩むわ",
		 "There're many skills.\nSo I can't chose favorite.\n"},
		new string[]{"悩んだらすべて買うのです！",
		 "Buy all if you can't\ndecide!Then I'll be happy."}
	};
	//***** MESSAGE *****//
}

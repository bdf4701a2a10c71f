/*
 * Runs a four-line map event: Zukin speaks, Alice gives two lines, Zukin answers with the
 * surprised face, then the event ends.
 */
using UnityEngine;
using System.Collections;

public class evRand3 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		// ZukinTalk remains on through both of Alice's windows, since it is cleared only after the
		// last line.
		ZukinTalk ();
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[1]));
		// Alice's two windows run back to back, each waiting for the previous one to close.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		// The closing Zukin line uses ZukinSurprised, and EndEvent follows once ZukinStopTalk
		// runs.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[3],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"通常攻撃を買うと、攻撃の\nバリエーションが増えるのよ！",
		 "Buy Single/Multi attack,\nvariety of attack widen."},
		new string[]{"どれを使うかは気分しだいね",
		 "I will chose on a whim."},
		new string[]{"システム的には\nランダム抽選ってことね",
		 "It's a random function\nby an implementation."},
		new string[]{"身もフタもない言い方・・・！",
		 "Brutally honest, you are!"}
	};
	//***** MESSAGE *****//
}

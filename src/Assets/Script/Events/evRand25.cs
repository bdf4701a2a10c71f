/*
 * Runs a four-line map event: Zukin speaks twice, Alice replies, Zukin answers with the surprised
 * face, and EndEvent closes it.
 */
using UnityEngine;
using System.Collections;

public class evRand25 : evBase
{
	override protected IEnumerator MapEventProcess ()
	{
		scrMe.WakeUp ();
		scrZkn.WakeUp ();
		ZukinTalk ();
		// ZukinTalk is set once here and stays on for all four windows, Alice's included.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[0],
		                                                 null, true));
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinNormal", 
		                                                 Message[1],
		                                                 null, true));
		// Alice's call passes just the face name and the row, unlike Zukin's calls with null and
		// true.
		yield return StartCoroutine (scrUtil.TalkWindow ("AliceNormal", 
		                                                 Message[2]));
		// Message[3] is the last of four rows; indexing beyond it throws before EndEvent can run.
		yield return StartCoroutine (scrUtil.TalkWindow ("ZukinSurprised", 
		                                                 Message[3],
		                                                 null, true));
		ZukinStopTalk ();
		EndEvent ();
		
	}
	
	//***** MESSAGE *****//
	private string[][] Message = new string[][]{
		new string[]{"レベルアップすると\n体力が満タンになるよ！",
		 "Your health will fill up\nwhen your level goes up."},
		new string[]{"強い敵の直前でうまく\nレベルアップさせるとお得ね",
		 "If you do that against\nstrong enemy, it's fine."},
		new string[]{"さすが悪知恵が働くわね",
		 "It shows that\nyou are crafty."},
		new string[]{"作戦だってばよ！",
		 "It's the way for win!"}
	};
	//***** MESSAGE *****//
}

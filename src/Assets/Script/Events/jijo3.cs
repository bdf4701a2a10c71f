/*
 * Maid rescue scene with highlighted words. AppearJijo slides a prefab in, and eight awaited lines
 * play. Four of them take a RedMessage entry as their third argument, alternating between the
 * maid, with an empty speaker name, and AliceNormal, before a Zukin line and a last AliceNormal
 * line. EndJijoEvent then restores input and removes the event.
 */
using UnityEngine;
using System.Collections;

public class jijo3 : evBase {

	string[][] Message = new string[][] {
		new string[] {"助けれくれてありがとう\n私は侍女のアリーサ","Thank you. I'm Alisa,\nmaid to princess."},
		new string[] {"1300コインで身売りされる\nところでした・・・ぐすん","I was just about to\n sell out."},
		new string[] {"それは　　　　　ね\nヒロインなのに","It's so bad. You look \neven as a heroine."},
		new string[] {"それが　　　　　　だったの！\nヒロインじゃなかったの！","No! I was not even \na heroine."},
		new string[] {"　　　　　　に、って\nババさまが言ってたのに・・・","[It's 20th anniversary\nfor you] he said..."},
		new string[] {"浅ましい守銭奴ね。\nあいつら　   のかたまりだわ","What greedy misers they are!"},
		new string[] {"聞いてるだけで眼がかすんで\n意識が混濁してきた！","Just hearing your tell \nmakes me dizzy."},
		new string[] {"大丈夫。真の仲間が離脱しても\n私たちは決して離脱しないわ","Don't worry.\nWe'll never abandon you."},
	};

	/// <summary>
	/// The English halves are empty. By index, RedMessage[0] to RedMessage[3] go with Message[2] to
	/// Message[5].
	/// </summary>
	string[][] RedMessage = new string[][] {
		new string[] {"　　　そぞろ涙目",""},
		new string[] {"　　　ヒロイン詐欺",""},
		new string[] {"２０歳の記念",""},
		new string[] {"\n　　　　穢れ",""},
	};

	protected override IEnumerator MapEventProcess() {
		// Loads the jijo1 prefab, not one named after this class.
		yield return StartCoroutine(AppearJijo("jijo1"));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[0], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[1], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[2],RedMessage[0],false));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[3], RedMessage[1],false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[4], RedMessage[2],false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[5],RedMessage[3],false));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinSurprised", Message[6]));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[7],null,false));		
		EndJijoEvent();
	}
}

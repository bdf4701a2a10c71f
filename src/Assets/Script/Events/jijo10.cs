/*
 * Maid rescue scene. AppearJijo slides the jijo10 prefab in, she speaks two lines with an empty
 * speaker name, one AliceNormal line replies, and EndJijoEvent restores input and removes the
 * event.
 */
using UnityEngine;
using System.Collections;

public class jijo10 : evBase {

	string[][] Message = new string[][] {
		new string[] {"どうもありがとう\nわたくしは侍女のマヤ","Thank you Miss.I am Maya,\ntaking care of our princess."},
		new string[] {"生きていくためなら\n泥だんごだって食べるわ！","I eat even clay dumplings\n to survive!"},
		new string[] {"無理すると白目になるわよ","Don't have to force yourself."},
	};
	
	protected override IEnumerator MapEventProcess() {
		yield return StartCoroutine(AppearJijo("jijo10"));
		// The maid lines in these scenes are all passed string.Empty as the speaker with the
		// trailing arguments false, 0, true. The AliceNormal and Zukin lines omit the last two
		// arguments.
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[0], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[1], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[2],null,false));		
		EndJijoEvent();
	}
}

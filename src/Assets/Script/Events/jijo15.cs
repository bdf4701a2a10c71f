/*
 * Maid rescue scene. AppearJijo slides the jijo15 prefab in, one line with an empty speaker name
 * plays, then one AliceNormal line replies, and EndJijoEvent restores input and removes the event.
 */
using UnityEngine;
using System.Collections;

public class jijo15 : evBase {

	string[][] Message = new string[][] {
		new string[] {"私は侍女のゼノン\n顔が微妙でも強く生きるわ","I'm Zenon, maid to princess.\nI'll go my way,even though ugly."},
		new string[] {"創造主は自覚があるのかしらね","I wonder if an author is\n recognized this."},
	};

	protected override IEnumerator MapEventProcess() {
		yield return StartCoroutine(AppearJijo("jijo15"));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[0], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[1],null,false));
		EndJijoEvent();
	}
}

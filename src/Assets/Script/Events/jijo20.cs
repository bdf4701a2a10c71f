/*
 * Maid rescue scene. AppearJijo slides the jijo20 prefab in, two lines play with an empty speaker
 * name, and a ZukinNormal line replies. EndJijoEvent then restores input and removes the event.
 */
using UnityEngine;
using System.Collections;

public class jijo20 : evBase {

	string[][] Message = new string[][] {
		new string[] {"ありがとう。私の名前はフィナ。","Thank you. I am Feena."},
		new string[] {"ずっと前からここに\n閉じ込められていたの。","I've been confined\n here for long time."},
		new string[] {"スタンダードなせりふが\nいちばんイーッスね","I feel comfortable with\n your standard script."},
	};
	
	protected override IEnumerator MapEventProcess() {
		yield return StartCoroutine(AppearJijo("jijo20"));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[0], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[1], null,false,0,true));
		// Unlike the other Zukin lines, this ZukinNormal line passes false as the fourth argument,
		// the value the Alice lines use.
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[2],null,false));		
		EndJijoEvent();
	}
}

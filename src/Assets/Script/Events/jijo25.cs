/*
 * Maid rescue scene. AppearJijo slides the jijo25 prefab in, two lines play with an empty speaker
 * name, and one AliceNormal line replies. EndJijoEvent then restores input and removes the event.
 */
using UnityEngine;
using System.Collections;

public class jijo25 : evBase {

	string[][] Message = new string[][] {
		new string[] {"お迎えサンキュ！\nアタシは侍女のトリスティ","Thanks Ali!\nI'm Tristy."},
		new string[] {"終盤なら返り討ちにできたけど\n序盤でつかまっちゃった。","I've captured in early\n game but late game."},
		new string[] {"noobといわれても仕方ないわ","It's natural\n you called noob."},
	};
	
	protected override IEnumerator MapEventProcess() {
		// The resource name is the same as the class name; other scenes load a different prefab
		// name.
		yield return StartCoroutine(AppearJijo("jijo25"));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[0], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[1], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[2],null,false));		
		EndJijoEvent();
	}
}

/*
 * Maid rescue scene. AppearJijo slides the jijo30 prefab in, three lines play with an empty
 * speaker name, and a ZukinNormal line replies. EndJijoEvent then restores input and removes the
 * event.
 */
using UnityEngine;
using System.Collections;

public class jijo30 : evBase {

	string[][] Message = new string[][] {
		new string[] {"ありがとう。私は侍女のモモコ","Thank you Alice. It's Momoko."},
		new string[] {"さらわれてばかりだけど\n今は姫ではないのよ","I often get abducted\n but not a princess."},
		new string[] {"姫様は遠いところに\n連れ去られてしまったの","Our princess has taken\n away far off."},
		new string[] {"えっ、クリアして\nエンディングじゃないの？","What? We've cleared the game and climax end roll, haven't we?"},
	};
	
	protected override IEnumerator MapEventProcess() {
		yield return StartCoroutine(AppearJijo("jijo30"));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[0], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[1], null,false,0,true));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, Message[2], null,false,0,true));
		// Like the Zukin reply in jijo20, this passes false as the fourth argument.
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[3],null,false));		
		EndJijoEvent();
	}
}

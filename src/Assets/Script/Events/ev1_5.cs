/*
 * Plays a map conversation that shows a painting piece in the talk window. Zukin's talk animation
 * starts, then six lines play one after another, because each TalkWindow coroutine is awaited.
 * Just before the line that carries the RedMessage text, the piece icon is copied into the left
 * talk picture slot. EndEvent then closes the event.
 */
using UnityEngine;
using System.Collections;

public class ev1_5 : evBase {

	/// <summary>
	/// Each entry pairs the Japanese text with its English text. MapEventProcess uses indices 0 to
	/// 5 in order.
	/// </summary>
	string[][] Message = new string[][] {
		new string[] {"！！","!!"},
		new string[] {"これは貴重な\nじゃない！","It's"},
		new string[] {"あーちゃん、元の絵は\n覚えてる？","Do you hava a memory\n of detail, Alice?"},
		new string[] {"ちょっとこの紙に描いてみて！\n残りを探す手がかりにするから","Try to draw here.\nIt'll be a clue of a whole."},
		new string[] {"任せて。\nおやすいご用よ","Leave it to me.\nIt's a piece of cake."},
		new string[] {"おーし！\nじゃあ先に進もう！","Great artist, Alice!\nOk, go to the next world!"},
	};

	/// <summary>
	/// This entry is passed as the third TalkWindow argument together with Message[1].
	/// </summary>
	string[][] RedMessage = new string[][] {
		new string[] {"　　　　　　 絵画のきれはし","      a part of\n a precious painting!"},
	};

	protected override IEnumerator MapEventProcess() {
		scrMe.WakeUp(); scrZkn.WakeUp();
		ZukinTalk();
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinSurprised", Message[0]));
		yield return new WaitForSeconds(0.5f);
		CopyImageToPict();
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinSurprised", Message[1], RedMessage[0]));
		scrMe.WakeUp(); scrZkn.WakeUp();
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[2]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[3]));
		ZukinStopTalk();
		yield return new WaitForSeconds(0.5f);
		scrMe.WakeUp(); scrZkn.WakeUp();
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[4],null,false));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[5]));
		EndEvent();
	}

	/// <summary>
	/// Clones the Piece icon under ITEM/1000 and parents the clone to the TalkLeft Pict slot at a
	/// fixed local offset. It runs before Message[1] opens, so the icon is already in place when
	/// that line appears.
	/// </summary>
	protected override void CopyImageToPict() {
		GameObject g = (GameObject)Object.Instantiate(this.transform.root.FindChild("ITEM/1000/Icon/Piece").gameObject);
		g.transform.parent = this.transform.root.FindChild("UICameraPos/TalkLeft/Pict");
		g.transform.localPosition = new Vector3(-0.02044177f,-0.1565802f,-0.2f);
	}
}

/*
 * Plays the conversation that follows the drawing. A clone of the Wanted icon from ITEM/2100 is
 * shown at a fixed depth, and then eight lines play, each awaited before the next. The Treasure
 * menu button is copied into the talk picture slot before the line that points to the menu. The
 * Wanted clone is destroyed before the last line, so both changes happen between specific lines of
 * the talk.
 */
using UnityEngine;
using System.Collections;

public class ev2_0 : evBase {

	string[][] Message = new string[][] {
		new string[] {"描けたわ","It's about done."},
		new string[] {"！？\n　　　　　　・・・！？","!?\n        ...!?"},
		new string[] {"これは・・・\n修復に失敗した壁画？","It's a...\n failed fresco?"},
		new string[] {"えっ？","What?"},
		new string[] {"えっ？","What?"},
		new string[] {"えーっと、じゃ、\nじゃあ画廊に載せとくから","Hmm...I,\nI hang it in the gallery."},
		new string[] {"メニューの　　　　から\nチェックしてね！","Check it at\n"},
		new string[] {"　　　　　　　を取り戻して\n絵を復元させるよ！","Collect \nand restore!"},
	};

	string[][] RedMessage = new string[][] {
		new string[] {"絵画のきれはし","            all pieces of painting"},
	};
	
	protected override IEnumerator MapEventProcess() {
		scrMe.WakeUp(); scrZkn.WakeUp();
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[0],null,false));
		yield return new WaitForSeconds(1f);
		// Instantiate copies the source's active state, so SetActive(true) makes the clone visible
		// whatever state the source is in. The local position puts it at z = -13.5.
		GameObject g = (GameObject)GameObject.Instantiate(this.transform.root.FindChild("ITEM/2100/Icon/Wanted").gameObject);
		g.SetActive(true);
		g.transform.localPosition = new Vector3(0,0,-13.5f);
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinSurprised", Message[1]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinSurprised", Message[2]));
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[3],null,false));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[4]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[5]));
		CopyImageToPict();
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[6]));
		// The clone is destroyed only after Message[6] is dismissed, so it stays on screen from
		// Message[1] through Message[6].
		GameObject.Destroy(g);
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[7], RedMessage[0]));
		
		EndEvent();
	}

	/// <summary>
	/// Copies the Treasure menu entry into the TalkLeft Pict slot, activates it, hides the copy's
	/// Hatena child and resets its scale to one. The menu entry it was copied from is left
	/// unchanged.
	/// </summary>
	protected override void CopyImageToPict() {
		GameObject g = (GameObject)Object.Instantiate(this.transform.root.FindChild("UICameraPos/UI/Map/MenuList/Treasure/").gameObject);
		g.transform.parent = this.transform.root.FindChild("UICameraPos/TalkLeft/Pict");
		g.SetActive(true);
		g.transform.FindChild("Hatena").gameObject.SetActive(false);
		g.transform.localPosition = new Vector3(0.8185568f,-0.00072366f,0);
		g.transform.localScale = Vector3.one;
	}
}

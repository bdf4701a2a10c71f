/*
 * Plays a seven-line exchange about a looted antique. The Treasure menu button is copied into the
 * talk picture slot just before the line about where items are kept. After the last line,
 * isTutorialOn is set on the Treasure UI component and the event ends, so the flag is set only
 * once the whole talk has been dismissed.
 */
using UnityEngine;
using System.Collections;

public class ev2_3 : evBase {

	string[][] Message = new string[][] {
		new string[] {"・・・これはガラクタかしら\nポイッ","Is it an old junk?\n(toss)"},
		new string[] {"ちょーっちょっちょ！\nちょっとお待ち！お待ちよ！","Waiwaiwait,\nwait Alice! Wait!"},
		new string[] {"これは・・・\nこれはいいものだ","It's fine....\nfine one."},
		new string[] {"それが言いたいだけかしら","You just want to \nsay that?"},
		new string[] {"これは奪われた品のひとつよ！\n見つけたら集めておくのよ！","It's a looted antique!\nCollect if you get others."},
		new string[] {"じゃあ邪魔だから持ってて","Okay, you take this.\nIt's in the way of me."},
		new string[] {"　　　に保管しておくから\nたまには見てよね","　　　 will show you antiques\nyou collected before."},
	};

	protected override IEnumerator MapEventProcess() {
		scrMe.WakeUp(); scrZkn.WakeUp();
		// Waits for about one frame's time, taken from the previous frame's deltaTime, before the
		// first talk window opens.
		yield return new WaitForSeconds(Time.deltaTime);
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[0],null,false));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinSurprised", Message[1]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[2]));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[3],null,false));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[4]));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[5],null,false));
		CopyImageToPict();
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[6]));
		// This is set after the final line and before EndEvent, which destroys this event object.
		this.transform.root.FindChild("UICameraPos/UI/Treasure").GetComponent<Treasure>().isTutorialOn = true;
		EndEvent();
	}

	/// <summary>
	/// Makes the same kind of copy as the painting event but at a different local offset. Hatena is
	/// hidden only on the copy, and the menu source is left as it is.
	/// </summary>
	protected override void CopyImageToPict() {
		GameObject g = (GameObject)Object.Instantiate(this.transform.root.FindChild("UICameraPos/UI/Map/MenuList/Treasure/").gameObject);
		g.transform.parent = this.transform.root.FindChild("UICameraPos/TalkLeft/Pict");
		g.SetActive(true);
		g.transform.FindChild("Hatena").gameObject.SetActive(false);
		g.transform.localPosition = new Vector3(0.3480893f,-0.01353872f,0);
		g.transform.localScale = Vector3.one;
	}
}

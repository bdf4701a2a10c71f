/*
 * Shows a copy of the WorldMap menu button in the talk picture slot at three-quarter scale, then
 * plays three lines about the map and ends the event.
 */
using UnityEngine;
using System.Collections;

public class ev2_1 : evBase {

	string[][] Message = new string[][] {
		new string[] {"そうそう！メニューのね\n　　　に地図があるから","Alice, tap the icon\n　　　in the menu."},
		new string[] {"使ってみてね！","You can see\n the entire world."},
		new string[] {"これで以前のワールドにも\n楽に戻れるわ","We can go back\n previous world easily."},
	};
	
	protected override IEnumerator MapEventProcess() {
		scrMe.WakeUp(); scrZkn.WakeUp();
		// The copy is created before the first line, so it is visible while Message[0] is shown.
		// Only x and y are scaled to 0.75, and z stays 1.
		GameObject g = (GameObject)GameObject.Instantiate(this.transform.root.FindChild("UICameraPos/UI/Map/MenuList/WorldMap").gameObject);
		g.SetActive(true);
		g.transform.parent = this.transform.root.FindChild("UICameraPos/TalkLeft/Pict");
		g.transform.localPosition = new Vector3(0.3624904f,-0.1688482f,0);
		g.transform.localScale = new Vector3(0.75f,0.75f,1);
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[0]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[1]));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[2],null,false));
		EndEvent();
	}
}

/*
 * Closes the available content. A ThankYouPlaying prefab is loaded from Resources and moved under
 * UICameraPos. It scrolls upward in a parallel coroutine while five closing lines play.
 * MapEventProcess only sets endTalk at the end, and MoveThankYouPlaying waits for both that flag
 * and a tap before it destroys the prefab and calls EndEvent.
 */
using UnityEngine;
using System.Collections;

public class ev30_last : evBase {
	    
	string[][] Message = new string[][] {
		new string[] {"ひとまずおつかれさま！","Good job Alice.\nYou must be tired."},
		new string[] {"まずは戻ってお風呂ね","I want to return \nto take a bath."},
		new string[] {"次のバージョンアップまで\nブラブラしましょ！","Get rest until\nnext version!"},
		new string[] {"私たちのジャーニーは\nもうちっと続くんじゃ","Maybe, our journey will continue."},
		new string[] {"次回を楽しみにね","Don't miss it!"},
	};
	/// <summary>
	/// Shared by the two coroutines. It is set only after the last line has been dismissed.
	/// </summary>
	bool endTalk = false;

	protected override IEnumerator MapEventProcess() {
		GameObject g = (GameObject)Object.Instantiate(Resources.Load("Game/Event/ThankYouPlaying"));
		// Setting transform.parent keeps the world position, so the prefab's local position is
		// saved first and restored after reparenting.
		Vector3 pos = g.transform.localPosition;
		g.transform.parent = this.transform.root.FindChild("UICameraPos");
		g.transform.localPosition = pos;
		StartCoroutine(MoveThankYouPlaying(g));
		scrMe.WakeUp(); scrZkn.WakeUp();
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[0]));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[1],null,false));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[2]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[3]));
		yield return StartCoroutine(scrUtil.TalkWindow("AliceNormal", Message[4],null,false));
		endTalk = true;
	}

	IEnumerator MoveThankYouPlaying(GameObject g) {
		Vector3 pos = g.transform.localPosition;
		// Raises y by 0.002 each frame until it reaches 1.3. Starting from y = 0, for example,
		// this takes about 650 frames, so the time depends on the frame rate.
		while(pos.y < 1.3f) {
			pos = g.transform.localPosition;
			pos.y += 0.002f;
			g.transform.localPosition = pos;
			yield return null;
		}
		while(true) {
			// Exits only when the talk has ended and a tap is seen, so taps during the talk do not
			// end the event here.
			if(input.isTap && endTalk) break;
			yield return null;
		}
		Destroy(g);
		EndEvent();
	}
}

/*
 * Runs the map tutorial as coroutines: talk windows show two-language text, the camera pans
 * between the goal, the start and the first mission, and sleep and talk animations switch on the
 * player and the shop character. TutorialProcess waits while the player's ExitMissionFailure is
 * set and then plays the story. It ends by showing a welcome panel and renewing the save while
 * keeping the language and Google settings. AdditionalMessage introduces the shop and spawns
 * tap-help popups on the zoom bar, menu, focus buttons and shop.
 */
using UnityEngine;
using System.Collections;

public class MapTutorial : MonoBehaviour {
	private GameObject MsgLeft;
	private GameObject MsgRight;
	/// <summary>
	/// Each entry pairs a Japanese line with an English one, and the coroutines pick entries by
	/// index, so inserting or reordering changes which line plays. Entries 9 and 11 are shown
	/// together with SubMessage entries 1 and 2.
	/// </summary>
	private string[][] Message = new string[][]{
		new string[]{"あーちゃんしっかり！","Alice! wake up Alice!"}
		, new string[]{"あっ！お金がない！\nレベルも１じゃない！","We've been robbed of\nour money and your Exp!"}
		, new string[]{"チッキショー！\nあいつらチッキショー！","Jeeze! We've lost our bucks."}
		, new string[]{"…ってことで、あーちゃん\nここから私たちの旅が始まるの","Well, ok Alice.\nour Journey begins here."}
		, new string[]{"奪われた経験値と、お金と、\n私たちのお金と、私のお金を","Recuperate experiences,\nour money and my money!"}
		, new string[]{"端数までぜんぶ取り戻すのよ！","ALL THEIR MONEY\nARE BELONG TO US"}
		, new string[]{"見て、あそこがゴールよ。\nでもカギがかかってるの。","Look!Our goal, over there.\nbut can't open the gate."}
		, new string[]{"この道をたどって行けば、\nきっとゴールに行けるわ！","Go along the path.\nWe'll get to the goal."}
		, new string[]{"・・・起きて！あーちゃん！","...Wake up, Alice!"}
		, new string[]{"　　　　で辺りをながめて、\n　　　した場所に移動するわ。","          to look around,\nand        to move."}
		, new string[]{"それじゃ！私たちの\nジャーニー、はじまるよ！","Then, the curtain goes up!"}
		, new string[]{"そうそう、私を　　　すると、\n　　を見ることができるわ。","Well Alice,        on me,\nyou can open the store."}
		, new string[]{"オトモダチ価格だから、\nどんどん買ってね！買ってね！","Always in the sale.\nSo buy, buy and buy!"}
	};
	
	/// <summary>
	/// Uses the same Japanese and English pairing as Message.
	/// </summary>
	private string[][] SubMessage = new string[][]{
		new string[]{"ジャーニー",string.Empty}
		, new string[]{"スワイプ\nタップ","Swipe\n       Tap"}
		, new string[]{"　　　　　　　タップ\nお店","                 Tap"}
	};
	
	public IEnumerator TutorialProcess(){
		Utility scrUtil = transform.root.GetComponent<Utility>();
		Animator ZukinAnim = transform.FindChild("Shop/1").GetComponent<Animator>();
		Shop scrZkn = transform.FindChild("Shop").GetComponent<Shop>();
		MapMyChar scrMe = transform.FindChild("MyChar").GetComponent<MapMyChar>();
		GameCameraMap scrCam = transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>();
		scrZkn.Sleep();
		// MapMyChar ignores updates while ExitMissionFailure is set, so the script holds until
		// that clears.
		while(scrMe.ExitMissionFailure){
			yield return null;
		}
		scrMe.Sleep();
		ZukinAnim.SetBool("Talk", true);
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[0]));
		scrMe.WakeUp();
		yield return new WaitForSeconds(1);
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[1]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[2]));
		ZukinAnim.SetBool("Talk", false);
		yield return new WaitForSeconds(2);
		ZukinAnim.SetBool("Talk", true);
		// Messages 3, 4 and 5 play in a row, and the shop character is woken before each one.
		for(int i = 3; i < 6; i++){
			scrZkn.WakeUp();
			
			yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[i]));
		}
		ZukinAnim.SetBool("Talk", false);
		// Each StartSnap is followed by polling isSnapping, so the next step waits for the camera
		// pan to finish.
		scrCam.StartSnap(transform.FindChild("World/1/Goal").position);
		while(scrCam.isSnapping){
			yield return null;
		}
		scrMe.Sleep();
		scrZkn.WakeUp();
		ZukinAnim.SetBool("Talk", true);
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[6]));
		scrCam.StartSnap(transform.FindChild("World/1/Start").position);
		while(scrCam.isSnapping){
			yield return null;
		}
		scrCam.StartSnap(transform.FindChild("World/1/1").position);
		while(scrCam.isSnapping){
			yield return null;
		}
		scrZkn.WakeUp();
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[7]));
		ZukinAnim.SetBool("Talk", false);
		scrCam.StartSnap(transform.FindChild("World/1/Start").position);
		while(scrCam.isSnapping){
			yield return null;
		}
		scrZkn.WakeUp();
		ZukinAnim.SetBool("Talk", true);
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[8]));
		scrMe.WakeUp();
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[9], SubMessage[1]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[10]));
		ZukinAnim.SetBool("Talk", false);
		
		GameObject Welcome = (GameObject)Instantiate(Resources.Load("Game/Battle/Tutorial/Welcome"));
		Welcome.name = "Welcome";
		Welcome.transform.parent = transform.root.FindChild("UICameraPos/UI/Map");
		Welcome.transform.localPosition = Vector3.zero;
		main scrMain = transform.root.GetComponent<main>();
		save scrSave = transform.root.GetComponent<save>();
		// The language and Google flags are read before NewAllData and written back before
		// SaveData. isTutorialDone is set in between, so the saved data records the tutorial as
		// done.
		bool lang = scrMain.Japanese;
		bool google = scrSave.useGoogle;
		scrSave.NewAllData();
		scrMain.isTutorialDone = true;
		scrMain.Japanese = lang;
		scrSave.useGoogle = google;
		scrSave.SaveData();
	}
	
	public IEnumerator AdditionalMessage(){
		Utility scrUtil = transform.root.GetComponent<Utility>();
		Animator ZukinAnim = transform.FindChild("Shop/1").GetComponent<Animator>();
		
		// The camera moves to the player before the shop is introduced.
		transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>().StartSnapMyChar();
		
		ZukinAnim.SetBool("Talk", true);
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[11], SubMessage[2]));
		yield return StartCoroutine(scrUtil.TalkWindow("ZukinNormal", Message[12]));
		ZukinAnim.SetBool("Talk", false);
		GenerateHelp("Game/Battle/Tutorial/HelpZoom", transform.root.FindChild("UICameraPos/UI/Map/Zoom/BG").gameObject);
		GenerateHelp("Game/Battle/Tutorial/HelpMenu", transform.root.FindChild("UICameraPos/UI/Map/Menu/MyCharMenu").gameObject);
		GenerateHelp("Game/Battle/Tutorial/HelpFocus", transform.root.FindChild("UICameraPos/UI/Map/MyCharFocus").gameObject);
		GenerateHelp("Game/Battle/Tutorial/HelpNext", transform.root.FindChild("UICameraPos/UI/Map/NextMissionFocus").gameObject);
		GameObject shop = (GameObject)Instantiate(Resources.Load("Game/Battle/Tutorial/HelpShop"));
		shop.name = "HelpShop";
		Vector3 pos = shop.transform.localPosition;
		// The shop help keeps its prefab's local offset but is parented under the shop, so its
		// placement is relative to the shop.
		shop.transform.parent = transform.FindChild("Shop");
		shop.transform.localPosition = pos;
		shop.GetComponent<TapHelp>().SetupTapHelp(transform.FindChild("Shop").gameObject);
	}
	
	private void GenerateHelp(string resName, GameObject colObj){
		GameObject msgWnd = (GameObject)Instantiate(Resources.Load(resName));
		msgWnd.GetComponent<TapHelp>().SetupTapHelp(colObj);
		// The prefab's local position is read before reparenting and reapplied after, so it keeps
		// its authored offset inside the map UI.
		Vector3 pos = msgWnd.transform.localPosition;
		msgWnd.transform.parent = transform.root.FindChild("UICameraPos/UI/Map");
		msgWnd.transform.localPosition = pos;
	}
}

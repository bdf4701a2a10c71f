/*
 * Runs the treasure list screen as a coroutine. It opens the screen and computes scroll limits,
 * plays a one-time guide talk if asked, then each frame handles taps, long presses and swipes on a
 * sideways-scrolling item list until Back or the Android Escape key closes it. The scroll limits
 * depend on how many paintings can be shown and whether the depot area is unlocked. The list
 * position also decides whether the hood animation may laugh. Guide slots get their copied icons
 * and names once in Start, while their counts and visibility are refreshed on every opening.
 */
using UnityEngine;
using System.Collections;

public class Treasure : MonoBehaviour
{
	public Color FadeColor;

	/// <summary>
	/// World position the list is reset to on each opening; only its height comes from ItemListPos,
	/// and x is forced to -4.
	/// </summary>
	Vector3 StartPos;

	main scrMain;
	Transform ItemList;

	/// <summary>
	/// Clamp bounds for the list, recomputed by Replace on each opening; top and bottom are equal,
	/// so vertical scrolling is locked.
	/// </summary>
	float LimitLeft;
	float LimitRight;
	float LimitTop;
	float LimitBottom;

	GameObject ArrowLeft;
	GameObject ArrowRight;

	bool ToggleAlice = false;
	Animator ToggleAnim;
	Animator ZukinAnim;
	Animator MineAnim;

	Utility scrUtil;
	bool isInfo;
	GameObject InfoBar;

	/// <summary>
	/// If set before TreasureListProcess runs, the guide talk plays once and StartTutorial clears
	/// it.
	/// </summary>
	[HideInInspector] public bool isTutorialOn;

	bool isDepotOpened;

	/// <summary>
	/// Seconds an item has been held without swiping; the info bar opens once this passes 0.2.
	/// </summary>
	float PressTime;
	/// <summary>
	/// Each entry is a Japanese and English pair, handed whole to TalkWindow.
	/// </summary>
	string[][] MineInfo = new string[][]{
		new string[]{ //0
			"アリちゃん、こんにちは。\nマインだよ。",
			"Hi Alice!\n" +
			"It's me, Mine." },
		new string[]{ //1
			"ここでは集めたオタカラの\n数を確認できるわ。",
			"You can see amount\n" +
			"of collected treasures." },
		new string[]{ //2
			"お守りの　　は、効力が切れる\n" +
			"までの残りの敵討伐数ね。",
			"At charm      indicates a rest\n" +
			"of enemy defeats to go off effect." },
		new string[]{ //3
			"いつもはマインスイーパーに\nいるんだけど、",
			"I'm working in \nMineSweeper usually." },
		new string[]{ //4
			"暇なときはこっちの受付も\nやってるのよ。",
			"But I also work in here\n" +
			"at vacent time." },
		new string[]{ //5
			"ただいまマインスイーパーで\nアルバイト中です！　マイン",
			"I'm away for work in\n" +
			"MineSeeper!    - Mine -" },
	};

	/// <summary>
	/// Whether the list is left of the -2.5 boundary; SwipeList checks it so laugh changes happen
	/// only when that boundary is crossed.
	/// </summary>
	bool isPaintingArea = true;

	void Awake ()
	{
		scrMain = transform.root.GetComponent<main>();
		scrUtil = transform.root.GetComponent<Utility>();
		ItemList = transform.root.FindChild("ITEM");
		ArrowLeft = transform.root.FindChild("UICameraPos/UI/Arrow/Left").gameObject;
		ArrowRight = transform.root.FindChild("UICameraPos/UI/Arrow/Right").gameObject;

		StartPos = transform.parent.FindChild ("ItemListPos").position;
		StartPos.x = -4.0f; //下

		ToggleAnim = transform.FindChild ("Toggle/1").GetComponent<Animator>();
		ZukinAnim  = transform.FindChild ("Zukin/1").GetComponent<Animator>();
		MineAnim = transform.root.FindChild ("ITEM/Guide/Mine/1").GetComponent<Animator>();
		InfoBar  = transform.FindChild ("Info").gameObject;
	}

	/// <summary>
	/// Mine and Info are skipped, so only treasure slots get a copied icon and names.
	/// </summary>
	void Start() {
		foreach (Transform TownItem in transform.root.FindChild("ITEM/Guide")) {
			if (TownItem.name != "Mine" && TownItem.name != "Info") {
				SetupTownTreasure (TownItem.name);
			}
		}
	}

	/// <summary>
	/// A caller that yields on this coroutine resumes only after EndTreasure has run.
	/// </summary>
	public IEnumerator TreasureListProcess()
	{
		StartTreasure ();
		
		if (isTutorialOn) {
			yield return StartCoroutine (StartTutorial ());
		}
		
		while (true) {
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
				break;
			}
			
			if (input.isTap && input.FirstHit) {
				// Empty on purpose, so a tap on an item neither toggles nor talks.
				if (input.FirstHit.collider.tag == "Item") {}
				else if (input.FirstHit.collider.gameObject.name == "Back(Treasure)") {
					break;
				} else if (input.FirstHit.collider.gameObject.name == "Toggle") {
					ToggleAlice = !ToggleAlice;
					ToggleAnim.SetBool("Alice", ToggleAlice);
					ZukinAnim.SetBool("Laugh", ToggleAlice);
					ToggleFinishedPainting();
				} else if (input.FirstHit.collider.gameObject.name == "Mine") {
					yield return StartCoroutine(TalkMine());
				}
			} else if (!isInfo && !input.isSwipe && input.isPress && input.FirstHit && input.FirstHit.collider.tag == "Item") {
				// Reached only while no info bar is up; at 60 fps about 13 held frames are needed
				// to pass 0.2 s.
				PressTime += Time.deltaTime;
				if (PressTime > 0.2f && !isInfo) {
					ShowInfoBar();
				}
			} else {
				// Releasing or starting a swipe closes the info bar, and the frame is skipped so
				// that swipe does not move the list yet.
				if (isInfo) {
					if (!input.isPress || input.isSwipe) {
						InfoBar.SetActive(false);
						isInfo = false;
						PressTime = 0;
						yield return null;
						continue;
					}
				}
				// Other frames reset the hold timer, apply the swipe, then clamp, so the list
				// never rests outside its limits between frames.
				PressTime = 0;
				SwipeList();
				CheckMoveLimit();
			}
			
			yield return null;
		}
		
		EndTreasure ();
	}

	void ShowInfoBar() {
		InfoBar.SetActive(true);
		Vector3 lPos = InfoBar.transform.localPosition;
		// Local y is set from the pressed item's world y plus 0.6, putting the bar just above that
		// item.
		lPos.y = input.FirstHit.collider.gameObject.transform.position.y + 0.6f;
		InfoBar.transform.localPosition = lPos;
		isInfo = true;
		string itemName = input.FirstHit.collider.gameObject.name;

		// Texts come from the Name/JP1 and JP2 or EN1 and EN2 children of the same-named object
		// under ITEM, picked by the language flag.
		if (scrMain.Japanese) {
			InfoBar.transform.FindChild("Text1").GetComponent<TextMesh>().text
			= transform.root.FindChild("ITEM/" + itemName + "/Name/JP1").GetComponent<TextMesh>().text;
			InfoBar.transform.FindChild("Text2").GetComponent<TextMesh>().text
			= transform.root.FindChild("ITEM/" + itemName + "/Name/JP2").GetComponent<TextMesh>().text;
		} else {
			InfoBar.transform.FindChild("Text1").GetComponent<TextMesh>().text
			= transform.root.FindChild("ITEM/" + itemName + "/Name/EN1").GetComponent<TextMesh>().text;
			InfoBar.transform.FindChild("Text2").GetComponent<TextMesh>().text
			= transform.root.FindChild("ITEM/" + itemName + "/Name/EN2").GetComponent<TextMesh>().text;
		}

	}

	/// <summary>
	/// The talk animation stays on across both windows and stops after the second closes.
	/// </summary>
	IEnumerator TalkMine() {
		MineAnim.SetBool("Talk", true);
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, MineInfo[3]));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, MineInfo[4]));
		MineAnim.SetBool("Talk", false);
	}

	void SwipeList()
	{
		Vector3 lPos = ItemList.position;
		lPos += (Vector3)input.SwipeDelta;
		ItemList.position = lPos;

		// Moving the list past x = -2.5 leaves the painting area and stops the laugh; moving back
		// restores the laugh to match ToggleAlice.
		if (lPos.x > -2.5f) { //シチュエーションが変わる境目
			if (ZukinAnim.GetBool("Laugh")) {
				ZukinAnim.SetBool("Laugh", false);
			}
			if (isPaintingArea) {
				isPaintingArea = false;
			}
		} else {
			if (!isPaintingArea) {
				isPaintingArea = true;
				if (ToggleAlice) {
					ZukinAnim.SetBool("Laugh", true);
				} else {
					ZukinAnim.SetBool("Laugh", false);
				}
			}
		}
	}

	void CheckMoveLimit()
	{
		Vector3 lPos = ItemList.position;

		// Left is checked before right, so if LimitLeft ever exceeds LimitRight the right bound
		// wins.
		if (lPos.x < LimitLeft)   lPos.x = LimitLeft;
		if (lPos.x > LimitRight)  lPos.x = LimitRight;
		if (lPos.y < LimitBottom) lPos.y = LimitBottom;
		if (lPos.y > LimitTop)    lPos.y = LimitTop;

		ItemList.position = lPos;

		//矢印表示
		if (lPos.x - LimitLeft < 0.04f) {
			// Within 0.04 of a bound counts as reached: at LimitLeft the right arrow hides, at
			// LimitRight the left arrow hides.
			ArrowRight.SetActive(false);
		} else {
			ArrowRight.SetActive(true);
		}
		if (LimitRight - lPos.x < 0.04f) {
			ArrowLeft.SetActive(false);
		} else {
			ArrowLeft.SetActive(true);
		}
	}

	void StartTreasure()
	{
		Utility scrUtil = transform.root.GetComponent <Utility>();
		
		//表示
		gameObject.SetActive(true);
		transform.parent.FindChild("Blind").gameObject.SetActive(true);
		transform.root.FindChild("Game/Map/World").gameObject.SetActive(false);
		ItemList.gameObject.SetActive(true);

		//お宝リスト読み込み
		ItemList.position = StartPos;
		isPaintingArea = true;

		//フェードイン
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(FadeColor, 0.2f, FADE_TYPE.SHOP_BG);

		// The depot opens when UnlockedWorld is above 2, or equals 2 with ClearMission[2] set;
		// this must be decided before Replace, which reads it.
		if (main.UnlockedWorld > 2 || (main.UnlockedWorld == 2 && main.ClearMission[2])) {
			Debug.Log("Treasure depot opened.");
			isDepotOpened = true;
		} else {
			Debug.Log("Treasure depot closed.");
			isDepotOpened = false;
		}
		Replace ();

		//矢印を表示
		scrUtil.ShowArrow(false, false, true, true);
	
		scrMain.RedrawCoinCandyLevel(transform);

		// The Alice toggle starts off on every opening and is applied to the paintings.
		ToggleAlice = false;
		ToggleFinishedPainting();

		DisplayTownTreasure ();

		// Opening the screen marks the achievement entry named 222 through AchiList.Achieved.
		transform.root.FindChild ("Menu/Achieve/AchieveList/222").GetComponent<AchiList> ().Achieved ();
	}

	IEnumerator StartTutorial() {
		ItemList.localPosition = new Vector3(-4, 0, -9);
		float goalX = -2;
		// The list slides toward x = -2, closing 20% of the remaining gap each frame: -4, -3.6,
		// -3.28, -3.02 and so on, until within 0.01.
		while (Mathf.Abs(ItemList.position.x - goalX) > 0.01f) {
			Vector3 pos = ItemList.position;
			pos.x += (goalX - pos.x) * 0.2f;
			ItemList.position = pos;
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		MineAnim.SetBool("Talk", true);
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, MineInfo[0]));
		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, MineInfo[1]));

		// The depot icon is put in the talk picture before the third line, which explains the
		// number shown on a charm.
		CopyImageToPict();

		yield return StartCoroutine(scrUtil.TalkWindow(string.Empty, MineInfo[2]));
		MineAnim.SetBool("Talk", false);
		isTutorialOn = false;
		yield return null;
	}

	void CopyImageToPict() {
		GameObject depo = Instantiate(Resources.Load("Game/Battle/Tutorial/TreasureDepoIcon")) as GameObject;
		depo.transform.parent = transform.root.FindChild("UICameraPos/TalkCenter/Pict");
		depo.SetActive(true);
		depo.transform.localPosition = new Vector3(-0.1229272f, 0.1584388f, 0);
	}

	void DisplayTownTreasure() {
		foreach (Transform TownItem in transform.root.FindChild("ITEM/Guide")) {
			CheckTownTreasure(TownItem.name);
		}
	}

	/// <summary>
	/// Town items show Belong and support items show Effects; objects with neither component, or
	/// with no matching ITEM child, are left as they are.
	/// </summary>
	void CheckTownTreasure(string itemName) {
		if (!transform.root.FindChild("ITEM/" + itemName)) {
			return;
		}

		int num;
		bool isTown = false;
		if (transform.root.FindChild("ITEM/" + itemName).GetComponent<SupportItem>()) {
			num = transform.root.FindChild("ITEM/" + itemName).GetComponent<SupportItem>().Effects;
		} else if (transform.root.FindChild("ITEM/" + itemName).GetComponent<TownItem>()) {
			num = transform.root.FindChild("ITEM/" + itemName).GetComponent<TownItem>().Belong;
			isTown = true;
		} else {
			return;
		}
		GameObject treasure = transform.root.FindChild ("ITEM/Guide/" + itemName).gameObject;
		// Only town items hide at zero: BG is passed to SetActiveInChildren with false and the
		// collider is disabled so the slot cannot be pressed; support items still show their count
		// at zero.
		if (num <= 0 && isTown) {
			scrUtil.SetActiveInChildren(treasure.transform, new string[]{"BG"}, false);
			treasure.GetComponent<BoxCollider2D>().enabled = false;
		} else {
			treasure.GetComponent<BoxCollider2D>().enabled = true;
			scrUtil.SetActiveInChildren(treasure.transform, null, true);
			if (scrMain.Japanese) {
				treasure.transform.FindChild("JP0").gameObject.SetActive(true);
				treasure.transform.FindChild("EN0").gameObject.SetActive(false);
			} else {
				treasure.transform.FindChild("JP0").gameObject.SetActive(false);
				treasure.transform.FindChild("EN0").gameObject.SetActive(true);
			}
			treasure.transform.FindChild("Num").GetComponent<DrawNumber>().DrawNumSprite(num);
		}
	}

	/// <summary>
	/// Clones the item's Icon into the Guide slot at 75% scale and copies its JP0 and EN0 names;
	/// each call instantiates a new icon, so it runs once from Start.
	/// </summary>
	void SetupTownTreasure(string itemName) {
		GameObject source = transform.root.FindChild("ITEM/" + itemName).gameObject;
		GameObject goal = transform.root.FindChild("ITEM/Guide/" + itemName).gameObject;

		// Guideの画像
		GameObject icon = Instantiate(source.transform.FindChild("Icon").gameObject) as GameObject;
		icon.transform.parent = goal.transform.FindChild("Icon");
		icon.transform.localScale = new Vector3(0.75f, 0.75f, 1);
		icon.transform.localPosition = Vector3.zero;

		// 名前
		goal.transform.FindChild("JP0").GetComponent<TextMesh>().text = source.transform.FindChild("Name/JP0").GetComponent<TextMesh>().text;
		goal.transform.FindChild("EN0").GetComponent<TextMesh>().text = source.transform.FindChild("Name/EN0").GetComponent<TextMesh>().text;
	}

	/// <summary>
	/// Applies ToggleAlice to every active ITEM child that has a PaintingItem.
	/// </summary>
	void ToggleFinishedPainting()
	{
		foreach (Transform Item in transform.root.FindChild("ITEM")) {
			if (Item.gameObject.activeSelf) {
				if (Item.GetComponent<PaintingItem> ()) {
					Item.GetComponent<PaintingItem> ().ToggleDisplay (ToggleAlice);
				}
			}
		}
	}

	void Replace()
	{
		Vector3 ItemListPos = transform.parent.FindChild ("ItemListPos").position;
		ItemList.GetComponent<ItemManager>().Replace(REPLACE_TYPE.PAINTING);

		// Top and bottom both sit 0.4 below ItemListPos, fixing the list's height.
		LimitTop    =  ItemListPos.y - 0.4f;
		LimitBottom =  LimitTop;
		// With the depot closed the right limit is -4, the start x, so the list cannot scroll
		// right at all.
		if (isDepotOpened) {
			LimitRight = 3.4f;
		} else {
			LimitRight = -4f;
		}
		// Each painting beyond the first extends the left limit by 1.6: with 3 paintings it is -4
		// - 0.8 * 2 * 2 = -7.2, and with 1 it is -4.
		LimitLeft   = -4.0f - 0.8f * (GetEnablePaintings () - 1) * 2;
	}

	/// <summary>
	/// Counts active ITEM children whose PaintingItem says it can be shown in the painting layout.
	/// </summary>
	int GetEnablePaintings() {
		int num = 0;
		foreach (Transform Item in transform.root.FindChild("ITEM")) {
			if (Item.gameObject.activeSelf) {
				if (Item.GetComponent<PaintingItem>() && Item.GetComponent<PaintingItem>().CanDisplayItem(REPLACE_TYPE.PAINTING)) {
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Undoes StartTreasure: fades to transparent, hides the blind and arrows, re-enables the world
	/// map, and deactivates the list and this object last.
	/// </summary>
	void EndTreasure()
	{
		//フェードアウト
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0,0,0,0), 0.2f, FADE_TYPE.SHOP_BG);

		//この空間を消去
		transform.parent.FindChild("Blind").gameObject.SetActive(false);

		//矢印を消去
		transform.root.GetComponent<Utility>().HideArrow();

		transform.root.FindChild("Game/Map/World").gameObject.SetActive(true);
		ItemList.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

}

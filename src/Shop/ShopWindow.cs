/*
 * Runs the shop screen over the world map, either as the full shop or as the mini shop.
 * StartShopWindow shows the window, positions the ItemList, has ItemManager lay out items and sets
 * the scroll limits that Update depends on. Each frame, Update handles the back key and taps, then
 * swipes, snaps and clamps the list. Tapping an item starts PurchaseDialogProcess, and
 * isItemDialog blocks Update until the dialog ends. EndShopWindow undoes the setup, saves when
 * main.ReserveSave is set, and then either restarts the map character or redraws the in-battle
 * coin and candy display.
 */
using UnityEngine;
using System.Collections;

public class ShopWindow : MonoBehaviour {

	public	Color	FadeColor;

	/// <summary>
	/// Shared item container under the root. It is scrolled here, and ItemManager fills it with
	/// items.
	/// </summary>
	Transform	ItemList;
	bool		isSnapMove;		//whether snap shopList or not
	/// <summary>
	/// Target of a category snap. z is copied from the list, so the snap moves only in x and y.
	/// </summary>
	Vector3		DestPos;

	/// <summary>
	/// Clamp bounds for ItemList.position. StartShopWindow sets them, and MoveLimit enforces them.
	/// </summary>
	float	LimitLeft;
	float	LimitRight;
	float	LimitTop;
	float	LimitBottom;

	[HideInInspector] public int	ReplaceIndex;
	[HideInInspector] public bool	isShowWindowProcessing;

	main		scrMain;
	ItemManager	scrItemManager;

	/// <summary>
	/// True while PurchaseDialogProcess runs. It stops Update from scrolling the list or reacting
	/// to taps during that time.
	/// </summary>
	bool		isItemDialog;

	bool		isMiniShop;

	GameObject	ArrowUp;
	GameObject	ArrowDown;
	GameObject	ArrowLeft;
	GameObject	ArrowRight;

	void Awake() {
		scrMain = transform.root.GetComponent<main>();

		// Cached once. Every later method assumes the root child ITEM exists and carries an
		// ItemManager.
		ItemList = transform.root.FindChild("ITEM");
		scrItemManager = ItemList.GetComponent<ItemManager>();

		ArrowUp    = (transform.root.FindChild("UICameraPos/UI/Arrow/Up"   )).gameObject;
		ArrowDown  = (transform.root.FindChild("UICameraPos/UI/Arrow/Down" )).gameObject;
		ArrowLeft  = (transform.root.FindChild("UICameraPos/UI/Arrow/Left" )).gameObject;
		ArrowRight = (transform.root.FindChild("UICameraPos/UI/Arrow/Right")).gameObject;

		transform.root.GetComponent<resource>().SetParticleTexture((transform.FindChild("ShopTitle/Char/particle")).gameObject , 4);
	}

	void Update () {
		if(isItemDialog) {		//if purchase dialog is opened, do nothing
			return;
		}

		//pushing back button on ShopWindow, return to WorldMap apply just for device
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				EndShopWindow();
			}
		}

		//behavior in ShopWindow
		if(input.isTap && input.FirstHit) {
			//hit return-to-WorldMap(red circle) button
			if(input.FirstHit.collider.name == "Exit") {
				EndShopWindow();
			}

			//hit Category button, itemlist move to the index
			if(input.FirstHit.collider.tag == "Category") {
				// The category collider's name holds its index. If the name does not parse,
				// TryParse leaves index at 0 and the list snaps to LimitRight.
				isSnapMove = true;
				int index;
				int.TryParse(input.FirstHit.collider.name, out index);

				// Each category is 1.6 units further left. In the full shop, index 2 gives
				// LimitRight - 3.2, which is exactly LimitLeft.
				DestPos.x = LimitRight - 1.6f * index;
				DestPos.y = LimitBottom;
				DestPos.z = ItemList.position.z;
			}

			//tap item, apply purchase process
			if(input.FirstHit.collider.tag == "Item") {
				// The coroutine takes the tapped object itself, and the copy it makes only appears
				// in the dialog.
				StartCoroutine(PurchaseDialogProcess(input.FirstHit.collider.gameObject));
			}
		}

		//Move-related
		SwipeList();
		if(isSnapMove) SnapList();
		MoveLimit();
	}

	IEnumerator PurchaseDialogProcess(GameObject tapItem) {
		isItemDialog = true;

		ItemList.gameObject.SetActive(false);
		transform.root.GetComponent<Utility>().HideArrow();

		//scale of itemlist is hierical, it will be possible to get item buyed if i instantiate in PurchaseDialog get child
		//so, instantiated item is put under PurchasePos temporarily
		transform.FindChild("Exit").gameObject.SetActive(false);

		// The copy is placed under PurchasePos at local zero. SetFormat(SHOP_INFO) then lays it
		// out with the shop look.
		GameObject Item  = (GameObject)Instantiate(tapItem);
		Transform instPos = transform.parent.FindChild("PurchasePos");
		instPos.gameObject.SetActive(true);
		Item.transform.parent = instPos;
		Item.transform.localPosition = Vector3.zero;

		//make instantiated equal param when shop window opened
		Item scr = Item.GetComponent<Item>();
		scr.SetFormat(LIST_TYPE.SHOP_INFO);

		//need yield return
		yield return StartCoroutine(transform.FindChild("PurchaseDialog").GetComponent<DialogShop>().ItemPurchaseProcess(tapItem, Item));

		//return to default
		if(isMiniShop) {
			// The list is laid out again because a purchase can change what CanDisplayItem allows.
			// A bought SkillItem or TreasureItem, for example, drops out of the shop.
			scrItemManager.Replace(REPLACE_TYPE.MINI_SHOP);
		} else {
			scrItemManager.Replace(REPLACE_TYPE.SHOP);
		}
		Destroy(Item);
		transform.FindChild("Exit").gameObject.SetActive(true);
		ItemList.gameObject.SetActive(true);
		transform.root.GetComponent<Utility>().ShowArrow(true , true , true , true);

		isItemDialog = false;
	}

	IEnumerator ItemInfoProcess() {
		transform.FindChild("Back(Shop)").gameObject.SetActive(true);

		while(true) {
			// Waits frame by frame until a tap lands on the Back(Shop) collider.
			if(input.isTap && input.FirstHit && input.FirstHit.collider.name == "Back(Shop)") {
				break;
			}
			yield return null;
		}

		while(!input.isTap) {
			yield return null;
		}

		transform.FindChild("Back(Shop)").gameObject.SetActive(false);
	}

	#region move related
	//itemlist move as finger swipe
	void SwipeList() {
		Vector3 listMove = ItemList.position;
		// SwipeDelta is added every frame and may be zero. The Vector3 cast leaves z unchanged.
		listMove += (Vector3)input.SwipeDelta;
		ItemList.position = listMove;

		if(input.isSwipe) {
			// A swipe cancels any snap in progress, so the finger takes over from the category
			// target.
			isSnapMove = false;
		}
	}

	//snap itemlist
	void SnapList() {
		// Each frame moves the list 8% of the remaining gap. For a gap of 1.6, the first step is
		// 0.128.
		ItemList.position += (DestPos - ItemList.position) * 0.08f;

		//same to move compliter
		float dist = Vector2.Distance(ItemList.position, DestPos);
		// Distance is measured in x and y only, and the list is set exactly onto DestPos once it
		// is within 0.003.
		if(dist < 0.003f) {
			ItemList.position = DestPos;
			isSnapMove = false;
		}
	}

	//decide the limit of ItemList
	void MoveLimit() {
		Vector3 listPos = ItemList.position;

		if(listPos.x < LimitLeft)	listPos.x = LimitLeft;
		if(listPos.x > LimitRight)	listPos.x = LimitRight;
		if(listPos.y < LimitBottom) listPos.y = LimitBottom;
		if(listPos.y > LimitTop)	listPos.y = LimitTop;

		ItemList.position = listPos;

		//if teribly close to limit, hide arrow
		if((listPos.x - LimitLeft)		< 0.04f) {
			ArrowRight.SetActive(false);
		} else {
			ArrowRight.SetActive(true);
		}

		if((LimitRight - listPos.x)		< 0.04f) {
			ArrowLeft.SetActive(false);
		} else {
			ArrowLeft.SetActive(true);
		}

		if((listPos.y - LimitBottom)	< 0.04f) {
			ArrowUp.SetActive(false);
		} else {
			ArrowUp.SetActive(true);
		}

		if((LimitTop - listPos.y)		< 0.04f) {
			ArrowDown.SetActive(false);
		} else {
			ArrowDown.SetActive(true);
		}
	}
	#endregion

	/* start-end ShopWindow function */
	public void StartShopWindow() {
		// The call with no argument always opens the full shop.
		StartShopWindow(false);
	}

	public void StartShopWindow(bool mini) {
		isMiniShop = mini;

		gameObject.SetActive(true);
		transform.root.FindChild("ITEM").gameObject.SetActive(true);
		transform.parent.FindChild("Blind").gameObject.SetActive(true);
		transform.FindChild("Back(Shop)").gameObject.SetActive(false);
		transform.root.FindChild("Game/Map/World").gameObject.SetActive(false);
		transform.FindChild("SetSkillDialog").gameObject.SetActive(false);

		isShowWindowProcessing = true;

		Vector3 shopListPos = transform.parent.FindChild("ItemListPos").position;

		if(isMiniShop) {
			// The mini shop starts 3.2 units left of ItemListPos.
			shopListPos.x -= 3.2f;
		}
		ItemList.position = shopListPos;

		transform.root.GetComponent<Utility>().ShowArrow(true , true , true , true);

		// Builds the coin, candy and level display under this window. EndShopWindow later clears
		// CoinPos and CandyPos.
		scrMain.RedrawCoinCandyLevel(transform);
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(FadeColor , 0.5f , FADE_TYPE.SHOP_BG);

		if(isMiniShop) {
			scrItemManager.Replace(REPLACE_TYPE.MINI_SHOP);
		} else {
			scrItemManager.Replace(REPLACE_TYPE.SHOP);
		}

		//limit set
		LimitRight  = shopListPos.x;
		LimitBottom = shopListPos.y;
		if(isMiniShop) {
			LimitLeft  = LimitRight;
			LimitTop   = ItemList.GetComponent<ItemManager>().LimitTopMiniShop;
		} else {
			LimitLeft  = LimitRight - 3.2f;
			LimitTop   = ItemList.GetComponent<ItemManager>().LimitTop;
		}
	}

	void EndShopWindow() {
		isShowWindowProcessing = false;

		transform.root.FindChild("Game/Map/World").gameObject.SetActive(true);

		// The Welcome object is removed only if it exists, so closing the shop works whether or
		// not it is present.
		if(transform.root.FindChild("UICameraPos/UI/Map/Welcome")) {
			Destroy(transform.root.FindChild("UICameraPos/UI/Map/Welcome").gameObject);
		}

		gameObject.SetActive(false);
		transform.root.FindChild("ITEM").gameObject.SetActive(false);

		//Coin & Candy & Level ui recycle
		Utility scrUtility = transform.root.GetComponent<Utility>();
		scrUtility.DestroyFolder(transform.FindChild("CoinPos"));
		scrUtility.DestroyFolder(transform.FindChild("CandyPos"));

		transform.parent.FindChild("Blind").gameObject.SetActive(false);
		transform.root.GetComponent<Utility>().HideArrow();
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0,0,0,0) , 0.5f , FADE_TYPE.SHOP_BG);

		//save data if required (set item or boss)
		if(main.ReserveSave) transform.root.GetComponent<save>().SaveData();

		// The full shop wakes the map character at its current spot. The mini shop redraws the
		// coin and candy display under the in-battle UI instead.
		if(!isMiniShop) {
			transform.root.FindChild("Game/Map/MyChar").GetComponent<MapMyChar>().WakeUp();
			transform.root.FindChild("Game/Map/MyChar").GetComponent<MapMyChar>().StartMapMyChar(MYCHAR_START_POS.STAY);
		} else {
			//re-rendering Coin/Candy at MiniShopInBattle
			scrMain.RedrawCoinCandyLevel(transform.root.FindChild("UICameraPos/UI/Game"));
		}
	}
}

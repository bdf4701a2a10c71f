/*
 * Base component for an entry in the shop and related lists. SetFormat first runs RefreshItem,
 * which finds and centres the price tag, shows the Japanese or English name and lays out spec
 * icons. It then hides shared decorations and calls the virtual format hook for the list type.
 * Price redraws are deferred through ReserveRedrawPriceIcon and carried out in Update, and
 * SetSnapDestination starts an eased slide that Update drives each frame.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	public ITEM_TYPE ItemType;
	public PURCHASE_TYPE PurchaseType;
	public int Price=100;
	public GameObject[] SpecIcons;

	[HideInInspector]
	public bool isCheck;
	protected GameObject PriceTag;

	private bool isSnapMove;
	private Vector3 DestPos;
	
	//parent set
	private LIST_TYPE ListType;
	//main settings
	protected main scrMain;
	//for redraw coin icon
	private bool ReserveRedrawPriceIcon;
	
	public GameObject NeedItem;
	public GameObject NextItem;
	
	void Awake()
	{
		scrMain = transform.root.GetComponent<main>();
	}

	public void RefreshItem()
	{
		// PriceTag is looked up only once, so later calls skip centring and a later change to
		// Price does not recentre the tag.
		if( !PriceTag && transform.FindChild("Price") ){
			PriceTag = transform.FindChild("Price").gameObject;
			CenteringPriceTag( true );
		}
		if( !scrMain ){
			scrMain = transform.root.GetComponent<main>();
		}
		
		//local name
		transform.FindChild("Name/JP0").gameObject.SetActive( scrMain.Japanese );
		transform.FindChild("Name/EN0").gameObject.SetActive( !scrMain.Japanese );

		SetFontColor();
		
		float SpecMoveAmount = 0.32f;
		float SpecStartPos = 0;
		
		Transform InfoT = transform.FindChild("Info");
		
		// Icons are placed left to right 0.32 apart (0, 0.32, 0.64, ...). An existing child with
		// the icon's name is reused; otherwise a copy is loaded from Resources under SpecIcon/
		// with that name.
		for( int i=0; i < SpecIcons.Length; i++ ){
			GameObject Icon;
			if( !InfoT.FindChild(SpecIcons[i].name) ){
				Icon = (GameObject)Instantiate( Resources.Load("SpecIcon/"+SpecIcons[i].name) );
				Icon.name = SpecIcons[i].name;
				Icon.transform.parent = InfoT;
			}
			else{
				Icon = InfoT.FindChild(SpecIcons[i].name).gameObject;
			}
			
			Icon.transform.localPosition = new Vector3( SpecStartPos, 0, 0 );
			SpecStartPos += SpecMoveAmount;
		}
	}
	
	void Update()
	{
		if( ReserveRedrawPriceIcon ){
			// The flag stays set until the Price child is active, so a redraw requested while it
			// is hidden runs on the first frame it is shown.
			if( transform.FindChild("Price").gameObject.activeSelf ){
				RedrawPrice();
				
				ReserveRedrawPriceIcon = false;
			}
		}

		if( isSnapMove ){
			Snap();
		}
	}

	public void SetSnapDestination( Vector3 pos )
	{
		DestPos = pos;
		isSnapMove = true;
	}
	
	void Snap()
	{
		Vector3 CurPos = transform.localPosition;
		CurPos += (DestPos-CurPos) * 0.08f;
		
		// Vector2.Distance drops z, so arrival is judged in x and y only.
		if( Vector2.Distance( CurPos, DestPos ) < 0.003f ){
			CurPos = DestPos;
			isSnapMove = false;
		}
		
		transform.localPosition = CurPos;
	}
	
	void StopSnap()
	{
		isSnapMove = false;
	}

	public virtual void SuccessPurchase(){}
	
	protected virtual void GetDropItem( int slot ){}
	
	protected virtual void FormatShop()
	{
		ReserveRedrawPriceIcon = true;
		transform.FindChild("Price").gameObject.SetActive(true);
	}
	
	protected virtual void FormatShopInfo()
	{
		transform.FindChild("Name").gameObject.SetActive(true);
		Transform Price = transform.FindChild("Price");
		
		Price.gameObject.SetActive(true);
		
		// x moves 0.5 from its current value rather than being set, while y is fixed and the scale
		// is copied from the PricePos anchor under the UI.
		Vector3 PriceTagLPosition = Price.localPosition;
		PriceTagLPosition.x += 0.5f;
		PriceTagLPosition.y = -1.05f;
		
		Price.localPosition = PriceTagLPosition;
		Price.localScale = transform.root.FindChild("UICameraPos/UI/PurchasePos/PricePos").localScale;
		
		transform.FindChild("Info").gameObject.SetActive(true);
	}
	
	protected virtual void FormatItemInfo()
	{
		transform.FindChild("Name").gameObject.SetActive(true);
		transform.FindChild("Info").gameObject.SetActive(true);
	}
	
	protected virtual void FormatSkill(){}
	
	protected virtual void FormatBattleIcon(){}

	protected virtual void FormatPainting(){}

	public void SetFormat( LIST_TYPE listType )
	{
		RefreshItem();
		// Icon, BG, BGframe and Mark are hidden first so that each format hook turns on only what
		// its list needs.
		transform.root.GetComponent<Utility>().SetActiveInChildren( transform, new string[4] { "Icon", "BG", "BGframe", "Mark"}, false );
		
		switch( listType ){
		//shop
		case LIST_TYPE.SHOP:
			FormatShop();
		break;
		//shopinfo
		case LIST_TYPE.SHOP_INFO:
			FormatShopInfo();
			break;
		//item info
		case LIST_TYPE.ITEM_INFO:
			FormatItemInfo();
			break;
		//skill
		case LIST_TYPE.SKILL:
			FormatSkill();
		break;
		//battle
		case LIST_TYPE.BATTLE:
			FormatBattleIcon();
		break;
		//painting
		case LIST_TYPE.PAINTING:
			FormatPainting();
		break;
		default:
		break;
		}
	}

	/// <summary>
	/// Whatever the type, the base class answers false; subclasses decide where they appear.
	/// </summary>
	public virtual bool CanDisplayItem( REPLACE_TYPE repType )
	{
		switch( repType ){
		case REPLACE_TYPE.SHOP:
		case REPLACE_TYPE.REPLACE_SHOP:
		case REPLACE_TYPE.MINI_SHOP:
		case REPLACE_TYPE.EQUIP_SKILL:
		case REPLACE_TYPE.SKILL_LIST:
		case REPLACE_TYPE.PAINTING:
		case REPLACE_TYPE.BATTLE_ICON:
			break;
		default:
			break;
		}
		
		return false;
	}
	
	protected virtual void SetFontColor()
	{
		transform.FindChild("Name/JP0").GetComponent<TextMesh>().color = Color.black;
		transform.FindChild("Name/EN0").GetComponent<TextMesh>().color = Color.black;
	}
	
	protected virtual void RedrawPrice()
	{
	    if( !gameObject.activeSelf ){
	    	return;
	    }
	    Animator PriceIconAnime = transform.FindChild("Price/Icon").GetComponent<Animator>();
		// The Currency integer picks the icon's animator state: 0 for coin, 1 for candy, -1 for
		// not for sale. MONEY sets no state and draws no number here.
		switch( PurchaseType ){
		case PURCHASE_TYPE.COIN:
			PriceIconAnime.SetInteger("Currency", 0);
			PriceTag.GetComponent<DrawNumber>().DrawNumSprite( Price );
			break;
		case PURCHASE_TYPE.CANDY:
			PriceIconAnime.SetInteger("Currency", 1);
			PriceTag.GetComponent<DrawNumber>().DrawNumSprite( Price );
			break;
		case PURCHASE_TYPE.CANNOT_BUY:
			PriceIconAnime.SetInteger("Currency", -1);
			PriceTag.GetComponent<DrawNumber>().DrawNumSprite( Price );
			break;
		}
	}
	
	private void CenteringPriceTag( bool isTilt )
	{
		ReserveRedrawPriceIcon = true;
		//centring money tag
		float InitialPos = 0.16f;
		float MoveAmount = 0.08f;
	    Vector3 PriceTagLPosition = PriceTag.transform.localPosition;
		// With Price 100 (three digits), x becomes -(0.16 + 0.24) * 0.5 + 0.13 = -0.07, which is
		// then multiplied by the tag's x scale.
		PriceTagLPosition.x = -( InitialPos + MoveAmount*Price.ToString().Length) * 0.5f + 0.13f;//0.13fはnumの始点補正値。
		PriceTagLPosition.x *= PriceTag.transform.localScale.x;
		PriceTag.transform.localPosition = PriceTagLPosition;

		//値段により背景を伸ばす
		if( Price >= 100 ){
			// Overdigit counts the digits past two: 100 gives 1, so the background shifts 0.04
			// right and widens to scale 1.08.
			float Overdigit = Price.ToString().Length - 2;
			Transform PriceBG = transform.FindChild("Price/BG");
			
			PriceTagLPosition = PriceBG.localPosition;
			PriceTagLPosition.x = Overdigit*0.04f;
			PriceBG.localPosition = PriceTagLPosition;
			
			PriceTagLPosition = PriceBG.localScale;
			PriceTagLPosition.x = 1.0f + Overdigit*0.04f*2;
			PriceBG.localScale = PriceTagLPosition;
		}
		
		//tilt price tag
		if( isTilt ){
			// Seeding with Price gives every item with the same price the same tilt between -4 and
			// 4 degrees, and it also reseeds Unity's shared Random state.
			Random.seed = Price;
			PriceTag.transform.rotation = Quaternion.AngleAxis( Random.Range(-4.0f, 4.0f), Vector3.forward );
		}
		else{
			PriceTag.transform.rotation = Quaternion.AngleAxis( 0, Vector3.forward );
		}
	}
}

public enum ITEM_TYPE : int {
	SKILL,
	ATTACK_SINGLE,
	ATTACK_MULTI,
	CONSUME_COIN,
	CONSUME_CANDY,
	CONSUME_EXP,
	PAINTING_PIECE,
	STATUS_UP = ATTACK_SINGLE	// the single attack, as SkillItem names it
}

public enum PURCHASE_TYPE : int {
	COIN,
	CANDY,
	MONEY,
	CANNOT_BUY
}

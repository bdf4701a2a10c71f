/*
 * Shop entry sold for real money that appears only in the shop, replace-shop and mini-shop lists
 * and is drawn with dark red name text.
 */
using UnityEngine;

public class MoneyItem : Item
{
	public float USD = 0.99f;
	public string SoomlaID = "candy1";
	
	public override bool CanDisplayItem( REPLACE_TYPE repType )
	{
		switch( repType ){
		case REPLACE_TYPE.SHOP:
		case REPLACE_TYPE.REPLACE_SHOP:
		case REPLACE_TYPE.MINI_SHOP:
			return true;
		default:
			return false;
		}
	}
	
	protected override void RedrawPrice()
	{	
	    if( !gameObject.activeSelf ){
	    	return;
	    }
		Animator PriceIconAnime = transform.FindChild("Price/Icon").GetComponent<Animator>();
		// Japanese text shows Price with currency state 2; otherwise USD is drawn with state 3.
		if( scrMain.Japanese ){
			PriceIconAnime.SetInteger("Currency", 2);
			PriceTag.GetComponent<DrawNumber>().DrawNumSprite( Price );
		}
		else{
			PriceIconAnime.SetInteger("Currency", 3);
			PriceTag.GetComponent<DrawNumber>().DrawNumSprite( this.USD );
		}
	}
	
	protected override void SetFontColor()
	{
		Color TextColor = new Color( 0.87f, 0, 0 );
		transform.FindChild("Name/JP0").GetComponent<TextMesh>().color = TextColor;
		transform.FindChild("Name/EN0").GetComponent<TextMesh>().color = TextColor;
	}
}

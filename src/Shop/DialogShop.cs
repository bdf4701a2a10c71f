/*
 * Runs the shop's purchase confirmation dialog as a coroutine. It shows the notice and buttons and
 * fades the background, then polls the inherited dialog status each frame until the player
 * cancels, presses Escape on Android, or a purchase completes. Coin and candy prices are checked
 * against the player's balance; on success the balance is charged and the item is marked
 * purchased. Real-money items are handed to the store component, and the loop waits while it
 * reports processing. FinishSoomla shows a result panel in the chosen language and waits for a
 * full tap before telling the store the shop is finished. EndDialog plays the button animation
 * before setting the status the loop reads.
 */
using UnityEngine;
using System.Collections;

public class DialogShop : dialog
{
	public UnityEngine.Color FadeColor;
	
	/// <summary>
	/// Saved when the dialog opens so the background fade can return to it on exit.
	/// </summary>
	private Color PreviousFadeColor;
	/// <summary>
	/// Assigned inside ItemPurchaseProcess; PopUpNG uses it, so PopUpNG only works after that
	/// assignment has run.
	/// </summary>
	private Utility scrUtil;

	public IEnumerator ItemPurchaseProcess( GameObject OrgG, GameObject CopyG )
	{
		Item scr = CopyG.GetComponent<Item>();
		scrUtil = transform.root.GetComponent<Utility>();
		main scrMain = transform.root.GetComponent<main>();
		
		StartDialog();
		
		transform.FindChild("Notice").gameObject.SetActive( true );
		transform.FindChild("OK").gameObject.SetActive( true );
		transform.FindChild("Cancel").gameObject.SetActive( true );
		// Starting the two shake loops at different times puts the background layers out of phase.
		transform.FindChild("Notice/BG1/0").GetComponent<Animation>()["CommonShakeLoop"].time = 0.3f;
		transform.FindChild("Notice/BG2/0").GetComponent<Animation>()["CommonShakeLoop"].time = 0.6f;
		
		transform.root.FindChild("UICameraPos/UI/PurchasePos").gameObject.SetActive( true );
		
		fade Fade = transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>();
		
		float FadeTime = 0.2f;
		PreviousFadeColor = Fade.GetFadeColor();
		Fade.StartFade( FadeColor, FadeTime, FADE_TYPE.SHOP_BG );

		// Counts failed attempts for this whole dialog session; PopUpNG reads it to choose a
		// different popup.
		int RetryNum = 0;
		while( true ){
			if( Application.platform == RuntimePlatform.Android ){
	    		if( Input.GetKeyDown( KeyCode.Escape ) ){
	    			break;
		    	}
			}
			
			if( stat == DIALOG_STATUS.OK ){
				// Only objects with a SkillItem have a level check; for example, Level 3 against
				// NeedLevel 5 shows the NeedLevel popup and waits one second.
				if( OrgG.GetComponent<SkillItem>() && scrMain.Level < OrgG.GetComponent<SkillItem>().NeedLevel ){
					RetryNum = PopUpNG( CopyG.transform.FindChild("NeedLevel"), RetryNum );
					
					yield return new WaitForSeconds(1.0f);
				}
				else if( scr.PurchaseType == PURCHASE_TYPE.MONEY ){
					//soomla
					SoomStoreMain scrSoomla = transform.root.FindChild("System").GetComponent<SoomStoreMain>();
					scrSoomla.StartPurchaseItem( OrgG.GetComponent<MoneyItem>().SoomlaID );
					// Polls each frame until the store clears its processing flag, then leaves the
					// loop whatever the outcome.
					while( scrSoomla.isSoomStoreProcessing ){
						yield return null;
					}
					
					break;
				}
				else if( scr.PurchaseType == PURCHASE_TYPE.COIN ){
					if( scrMain.Coin < scr.Price ){
						RetryNum = PopUpNG( transform.parent.FindChild("CoinPos"), RetryNum );
						
						yield return new WaitForSeconds(1.0f);		
					}
					else{
						scrUtil.PopupEffect( transform.parent.FindChild("CoinPos"), "ThankYouPurchase" );

                        // The thank-you popup shows for one second before the balance changes.
                        yield return new WaitForSeconds(1.0f);

						// The price and type are read from the copy's Item, but SuccessPurchase
						// and the achievement check use the original object.
						scrMain.Coin -= scr.Price;
						scrMain.RedrawCoinCandyLevel( transform.parent );
						OrgG.GetComponent<Item>().SuccessPurchase();
						main.ReserveSave = true;
						
						//achieve
						transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchievePurchaseItem( OrgG.name );
		
						if( scr.ItemType == ITEM_TYPE.SKILL ){
							// For skill items, the dialog stays open until SetSkillDialog
							// finishes.
							yield return StartCoroutine( transform.parent.FindChild("SetSkillDialog").GetComponent<SetSkillDialog>().DialogProcess(OrgG) );
						}
						
						break;
					}
				}
				else if( scr.PurchaseType == PURCHASE_TYPE.CANDY ){
					//soomla	
					SoomStoreMain scrSoomla = transform.root.FindChild("System").GetComponent<SoomStoreMain>();
					// The candy balance is kept by the store component, not by main.
					int CandyNum = scrSoomla.GetCandyCurrency();
						
					if( CandyNum < scr.Price ){
						RetryNum = PopUpNG( transform.parent.FindChild("CandyPos"), RetryNum );
						
						yield return new WaitForSeconds(1.0f);
					}
					else{
						scrUtil.PopupEffect( transform.parent.FindChild("CandyPos"), "ThankYouPurchase" );

                        yield return new WaitForSeconds(1.0f);

						scrSoomla.ConsumeCandy( scr.Price );
						scrMain.RedrawCoinCandyLevel( transform.parent );
						OrgG.GetComponent<Item>().SuccessPurchase();
						main.ReserveSave = true;
						
						//achieve
						transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchievePurchaseItem( OrgG.name );

						if( scr.ItemType == ITEM_TYPE.SKILL ){
							yield return StartCoroutine( transform.parent.FindChild("SetSkillDialog").GetComponent<SetSkillDialog>().DialogProcess(OrgG) );
						}
						
						break;
					}
				}
			}
			else if( stat == DIALOG_STATUS.CANCEL ){
				break;
			}
			
			// Yields one frame so that a status set later by EndDialog is seen on the next pass.
			yield return null;
		}

		Fade.StartFade(PreviousFadeColor, FadeTime, FADE_TYPE.SHOP_BG );
		
		gameObject.SetActive( false );
	}
	
	int PopUpNG( Transform parent, int retryNum )
	{		
		// Counts 0–4 show ShortCash, exactly 5 shows NothingLarge, and 6 or more show ShortCash
		// again.
		if( retryNum == 5 ){
			scrUtil.PopupEffect( parent, "NothingLarge" );
		}
		else{
			scrUtil.PopupEffect( parent, "ShortCash" );
		}
		retryNum++;
		// Resets the status so another OK press is needed; otherwise the same OK would be checked
		// again on every pass.
		stat = DIALOG_STATUS.WAITING_INPUT;
		
		return retryNum;
	}

	public IEnumerator FinishSoomla( string resName )
	{
		transform.FindChild("Notice").gameObject.SetActive( false );
		transform.FindChild("OK").gameObject.SetActive( false );
		transform.FindChild("Cancel").gameObject.SetActive( false );
		
		transform.root.FindChild("UICameraPos/UI/PurchasePos").gameObject.SetActive( false );
		transform.FindChild(resName).gameObject.SetActive( true );
		
		bool Japanese = transform.root.GetComponent<main>().Japanese;
		if( Japanese ){
			transform.FindChild(resName+"/JP").gameObject.SetActive( true );
			transform.FindChild(resName+"/EN").gameObject.SetActive( false );
		}
		else{
			transform.FindChild(resName+"/JP").gameObject.SetActive( false );
			transform.FindChild(resName+"/EN").gameObject.SetActive( true );
		}

		yield return new WaitForSeconds(1.0f);

		// Waits for a press and then its release, so the tap is not carried over into the next
		// input check.
		while( !input.isTap ){
			yield return null;
		}
		while( input.isTap ){
			yield return null;
		}
		
		transform.FindChild(resName).gameObject.SetActive( false );
		
		//soomla
		SoomStoreMain scrSoomla = transform.root.FindChild("System").GetComponent<SoomStoreMain>();
		scrSoomla.EndShop();
	}
	
	protected override IEnumerator EndDialog( DIALOG_STATUS s )
	{
		if( s == DIALOG_STATUS.OK ){
			transform.FindChild("OK").GetComponent<Animation>().Play("ButtonPushLegacy");	
		}
		else if( s == DIALOG_STATUS.CANCEL ){
			transform.FindChild("Cancel").GetComponent<Animation>().Play("ButtonPushLegacy");	
		}

		// The half-second delay lets the button animation play before the purchase loop reacts to
		// the new status.
		yield return new WaitForSeconds(0.5f);

		stat = s;
	}
}

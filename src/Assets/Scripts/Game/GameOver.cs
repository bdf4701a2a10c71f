/*
 * Runs the game-over sequence as coroutines. StartGameOver locks the puzzle, plays the animation
 * and fade, spawns a soul under the character, then waits for the FinishGameOverAnim animation
 * event. In the tutorial it hands off to a tutorial prompt. Otherwise it polls a continue dialog
 * every frame: OK spends candy equal to the level to continue, Cancel asks for a final
 * confirmation, and the purchase button opens the shop. Leaving always ends in EndGameOver
 * destroying the parent, and the defeat path fades out, saves outside the tutorial and returns to
 * the map.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {
	/// <summary>
	/// Set by the FinishGameOverAnim animation event; the sequence waits on this flag.
	/// </summary>
	private bool GameOverAnimFinished;
	
	/// <summary>
	/// Overwritten with the character level before the dialog shows, so the inspector value is not
	/// what gets charged.
	/// </summary>
	public int ConsumeCandy = 10;
	private main scrMain;
	
	public void StartGameOver() {
		// scrMain is read by every later step, so StartGameOver has to be the entry point.
		scrMain = transform.root.GetComponent<main>();
		StartCoroutine(GameOverProcess());
	}
    IEnumerator GameOverProcess() {
		Debug.Log ("start game over.");
        SoomStoreMain scrSoom = transform.root.FindChild("System").GetComponent<SoomStoreMain>();
        Utility scrUtil = transform.root.GetComponent<Utility>();
        Transform myChar = transform.root.FindChild("Game/Battle/MyChar");
        
        Puzzle scrPzl = transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
        scrPzl.lockPieceMove = true;

		GameOverAnimFinished = false;
		GetComponent<Animation>().Play();
		fade Fade = transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>();
		Fade.StartFade(new Color(0,0,0,0.8f), 2f, FADE_TYPE.PUZZLE_FG);
		yield return new WaitForSeconds(2f);
        
        
        // The soul keeps its prefab local position after being parented to the character.
        GameObject soul = (GameObject)Instantiate(Resources.Load("Game/Battle/MyChar/MyCharSoul"));
        Vector3 pos = soul.transform.localPosition;
        soul.transform.parent = myChar;
        soul.transform.localPosition = pos;
        // Blocks until the Animation clip calls FinishGameOverAnim, so if that event never fires
        // the sequence stays here.
        while(!GameOverAnimFinished) {
			yield return null;
		}
		// Tutorial branch: after about one frame for the new prompt to start, the Tutorial flag
		// picks either the defeat path to the map or a forced continue.
		if(!scrMain.isTutorialDone) {
			GameObject tutoOver = (GameObject)Instantiate(Resources.Load("Game/Battle/Tutorial/TutorialGameOver"));
			tutoOver.transform.parent = transform.parent;
			TutorialGameOver scrTutoOver = tutoOver.GetComponent<TutorialGameOver>();
			yield return new WaitForSeconds(Time.deltaTime);
			if(transform.root.FindChild("Game").GetComponent<Tutorial>().TutorialEventDead) {
				yield return StartCoroutine(scrTutoOver.GameOverTutorialFinished());
				StartCoroutine(DefeatAndGoToMap(soul));
			}
			else {
				yield return StartCoroutine(scrTutoOver.GameOverForTutorial());
				EndGameOver();
				transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>().ContinueMyChar(soul);
			}
			yield break;
		}
		transform.parent.FindChild("Dialog").gameObject.SetActive(true);
        DialogShop diag = transform.parent.FindChild("Dialog").GetComponent<DialogShop>();
		// The cost follows the level, so a level 7 character pays 7 candy.
		ConsumeCandy = scrMain.Level;
        transform.parent.FindChild("Dialog/Notice/ConsumeNum").GetComponent<DrawNumber>().DrawNumSprite(ConsumeCandy);
		
		int candy = scrSoom.GetCandyCurrency();
		DrawNumber CandyInfo = transform.parent.FindChild("Dialog/Candy").GetComponent<DrawNumber>();
    	CandyInfo.DrawNumSprite(candy);
    	
        Animation ShopButton = transform.parent.FindChild("Dialog/PurchaseCandy").GetComponent<Animation>();
        // This loop ends only when the object is destroyed. Destroy takes effect at the end of the
        // frame, so the steps after EndGameOver still run.
        while(true) {
               
            if(diag.stat == DIALOG_STATUS.OK) {
            	// With enough candy, the cost is spent, the buttons are hidden and a thank-you
            	// popup shows, then after 1.5 s the character continues and the continue count
            	// rises. Too little candy shows a short-cash popup and restarts the dialog.
            	if(candy >= ConsumeCandy) {
            		scrSoom.ConsumeCandy(ConsumeCandy);
            		DialogButtonOff();
            		candy = scrSoom.GetCandyCurrency();
    				CandyInfo.DrawNumSprite(candy);
            		scrUtil.PopupEffect(transform.parent.FindChild("Dialog/Candy"), "ThankYouPurchase");
            		yield return new WaitForSeconds(1.5f);
					EndGameOver();
					scrMain.ContinueNum++;
					transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchieveContinue();
					transform.root.FindChild ("Game/Battle/MyChar").GetComponent<MyChar>().ContinueMyChar(soul);
				}
				else {
					scrUtil.PopupEffect(transform.parent.FindChild("Dialog/Candy"), "ShortCash");
					yield return new WaitForSeconds(1.5f);
					diag.StartDialog();
				}
			}
			else if(diag.stat == DIALOG_STATUS.CANCEL) {
				// Cancel waits for ConfirmFinal. If the player confirms, DefeatAndGoToMap runs on
				// its own, and the dialog is restarted either way.
				yield return StartCoroutine(ConfirmFinal(soul));
                diag.StartDialog();
			}
			
            // The purchase button hides the dialog and opens the shop, waiting while it is
            // processing. It then restores the UI and redraws the candy count and area progress.
            if(input.isTap && input.FirstHit) {
            	if(input.FirstHit.collider.gameObject.name == "PurchaseCandy") {
					ActivateShopWindow(true);
					ShopButton.Play("ButtonPushLegacy");
					ShopWindow shop = transform.root.FindChild("UICameraPos/UI/Shop").GetComponent<ShopWindow>();
					shop.StartShopWindow(true);
					while(shop.isShowWindowProcessing) {
						yield return null;
					}
					ShopButton.Play("ButtonAppeal");
					ActivateShopWindow(false);
					
					candy = scrSoom.GetCandyCurrency();
					CandyInfo.DrawNumSprite(candy);
					// Runs on its own because the progress object may still be inactive right
					// after ActivateShopWindow.
					StartCoroutine(RedrawAreaProgress());
				}
			}
        	yield return null;
        }
    }
    
    IEnumerator RedrawAreaProgress() {
    	GameObject g = transform.root.FindChild("UICameraPos/UI/Game/Progress").gameObject;
    	AreaProgress scr = g.GetComponent<AreaProgress>();
    	// The redraw waits until the progress object becomes active.
    	while(!g.activeSelf) {
    		yield return null;
    	}
    	scr.Redraw();
    }
    IEnumerator ConfirmFinal(GameObject soul) {
    	transform.parent.FindChild("Dialog/Dialog2").gameObject.SetActive(true);
		// The message text follows the main language flag.
		if(scrMain.Japanese) {
			transform.parent.FindChild("Dialog/Dialog2/Message").GetComponent<TextMesh>().text = "今回あつめたオタカラが\n全部もらえないけど\nいいかな？";
		}
		else {
			transform.parent.FindChild("Dialog/Dialog2/Message").GetComponent<TextMesh>().text = "You will lose \nall treasures you keep\n in this mission.";
		}
		// The main buttons are hidden so that only the confirmation takes taps, and DialogButtonOn
		// restores them on the cancel path.
		DialogButtonOff();
		while(true) {
			// Any tap decides. A hit on OK(Dialog2) confirms defeat, while a tap on any other
			// collider or on nothing breaks out to the cancel path.
			if(input.isTap) {
				if(input.FirstHit) {  //ボタンをクリック
					if(input.FirstHit.collider.name == "OK(Dialog2)") { //はいボタン
						input.FirstHit.collider.gameObject.GetComponent<Animation>().Play();
						DialogButtonOff();
						yield return new WaitForSeconds(0.5f);
						transform.parent.FindChild("Dialog/Dialog2").gameObject.SetActive(false);
						StartCoroutine(DefeatAndGoToMap(soul));
						yield break;
					}
					else {	//OK以外をクリックした
						//もとに戻す
						break;
					}
				}
				else {	//ボタンをクリックしてない
					//もとに戻す
					break;
				}
			}
			yield return null;
		}
		transform.parent.FindChild("Dialog/Dialog2/Cancel(Dialog2)").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.5f);
		transform.parent.FindChild("Dialog/Dialog2").gameObject.SetActive(false);
		DialogButtonOn();
    }
    IEnumerator DefeatAndGoToMap(GameObject soul) {
        // Without a soul the sequence ends with no fade, save or map change.
        if(!soul) {
            yield break;
        }
        Animator soulAnim = soul.transform.FindChild("1").GetComponent<Animator>();
        soulAnim.SetTrigger("Disappear");
        
        int len = soulAnim.GetCurrentAnimationClipState(0).Length;
        yield return new WaitForSeconds((float)len);
    	
    	fade Fade = transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>();
        Fade.StartFade(new Color(0,0,0,1f), 2f, FADE_TYPE.FOREGROUND);
		yield return new WaitForSeconds(2f);
		// The Zukin child is removed, if present, before leaving the battle.
		if( transform.root.FindChild("Game/Battle/MyChar/Zukin")) {
			Destroy(transform.root.FindChild("Game/Battle/MyChar/Zukin").gameObject);
		}
        // Saving is skipped while the tutorial is not done.
        if(scrMain.isTutorialDone) {
			transform.root.GetComponent<save>().SaveData();
		}
		EndGameOver();		
		
		// The map character is flagged with the failure before the game returns to the map.
		transform.root.FindChild("Game/Map/MyChar").GetComponent<MapMyChar>().ExitMissionFailure = true;
		transform.root.FindChild("Game").GetComponent<Game>().EndGameToMap();		

	}
	
    /// <summary>
    /// Passing true hides the dialog and the GameOver sprite, and passing false shows them again.
    /// The Game UI children are toggled through Utility with an Effect name list passed only when
    /// hiding, and Combo is turned off either way.
    /// </summary>
    private void ActivateShopWindow(bool isActive) {
    	transform.parent.FindChild("Dialog").gameObject.SetActive(!isActive);
    	transform.parent.FindChild("GameOver").GetComponent<SpriteRenderer>().enabled = !isActive;
    	if(isActive) {
        	transform.root.GetComponent<Utility>().SetActiveInChildren(transform.root.FindChild("UICameraPos/UI/Game"), new string[]{"Effect"}, !isActive);
        }
        else {
			transform.root.GetComponent<Utility>().SetActiveInChildren(transform.root.FindChild("UICameraPos/UI/Game"),null, !isActive);
        }
    	transform.root.FindChild("UICameraPos/UI/Game/Combo").gameObject.SetActive(false);
	}
	

	/// <summary>
	/// Hides OK, Cancel and PurchaseCandy so that the dialog takes no input during popups or the
	/// confirmation.
	/// </summary>
	private void DialogButtonOff() {
		transform.parent.FindChild("Dialog/OK").gameObject.SetActive(false);
        transform.parent.FindChild("Dialog/Cancel").gameObject.SetActive(false);
    	transform.parent.FindChild("Dialog/PurchaseCandy").gameObject.SetActive(false);
	}
	private void DialogButtonOn() {
		transform.parent.FindChild("Dialog/OK").gameObject.SetActive(true);
        transform.parent.FindChild("Dialog/Cancel").gameObject.SetActive(true);
    	transform.parent.FindChild("Dialog/PurchaseCandy").gameObject.SetActive(true);
	}
	/// <summary>
	/// Destroying the parent also removes this component and stops its coroutines.
	/// </summary>
	private void EndGameOver() {
    	Destroy(transform.parent.gameObject);
    }
    
    #region Animation Events
	/// <summary>
	/// Called by an event in the game-over Animation clip.
	/// </summary>
	private void FinishGameOverAnim() {
		GameOverAnimFinished = true;
	}
	#endregion
}

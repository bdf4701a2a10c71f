/*
 * Builds the results panel shown after a puzzle stage and, on a clear, runs the bonus sequence
 * through to returning to the map. StartPuzzleResult reads the stage's calorie counters from the
 * Puzzle component and drop items from the Battle component, shows the stage score and kept items,
 * and adds the stage counters to the running totals. On a clear it starts ClearResultProcess,
 * which waits for taps on Bonus and then Exit, counts the total score up, and spawns flying coins
 * and the item bonuses stored earlier through SetDropItemBonus. WaitForExit fades out, saves, and
 * hands control back to the map.
 */
using UnityEngine;
using System.Collections;

public class PuzzleResult : MonoBehaviour
{
	/// <summary>
	/// Item bonus amounts per treasure slot, filled by SetDropItemBonus before the clear sequence
	/// reaches its bonus loop; a slot left at 0 spawns nothing.
	/// </summary>
	private int[] DropAmountTable = new int[4];
	private string[] DropAmountResName = new string[4];
	
	public void StartPuzzleResult(bool isClear)
	{
		// Exactly one of each JP/EN pair is switched on, following the root's language flag.
		transform.localPosition = Vector3.zero;

		if(transform.root.GetComponent<main>().Japanese){
			transform.FindChild("otakara/JP0").gameObject.SetActive(true);
			transform.FindChild("TotalScore/JP").gameObject.SetActive(true);
			transform.FindChild("otakara/EN0").gameObject.SetActive(false);
			transform.FindChild("TotalScore/EN").gameObject.SetActive(false);
		}else{
			transform.FindChild("otakara/JP0").gameObject.SetActive(false);
			transform.FindChild("TotalScore/JP").gameObject.SetActive(false);
			transform.FindChild("otakara/EN0").gameObject.SetActive(true);
			transform.FindChild("TotalScore/EN").gameObject.SetActive(true);
		}
		
		//--Score--//
		Puzzle scrPuz = transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
		// This score covers only the current stage's counters, before they are added to the totals
		// and reset below.
		int TotalScore = CalculateCalorieScore(scrPuz.CalorieCombo,scrPuz.CaloriePiece,scrPuz.CalorieSkill);
		transform.FindChild("TotalScore/Score").GetComponent<DrawNumber>().DrawNumSprite(TotalScore);
		
		//calorie score
		scrPuz.CalorieTotalCombo += scrPuz.CalorieCombo;
		// The stage counters are added into the totals before they are zeroed, so the totals hold
		// every stage played so far.
		scrPuz.CalorieTotalPiece += scrPuz.CaloriePiece;
		scrPuz.CalorieTotalSkill += scrPuz.CalorieSkill;

		Debug.Log("Calorie score:" + TotalScore
			+" combo:" + scrPuz.CalorieCombo
			+" piece:" + scrPuz.CaloriePiece
			+" skill:" + scrPuz.CalorieSkill
		);
		Debug.Log("Total-> combo:" + scrPuz.CalorieTotalCombo
			+" piece:" + scrPuz.CalorieTotalPiece
			+" skill:" + scrPuz.CalorieTotalSkill
		);
		
		// Zeroing the counters must come after the accumulation and logging above, or this stage's
		// values would be lost.
		scrPuz.CalorieCombo = 0;
		scrPuz.CaloriePiece = 0;
		scrPuz.CalorieSkill = 0;
		
		//--DropItem--//
		Battle scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		// Stays true only if no battle-area slot holds an item, which switches on the "Nothing"
		// label instead of the slots.
		bool noDrop = true;
		for(int i = 0; i < scrBtl.DropItemBattleArea.Length; ++i){
			if(scrBtl.DropItemBattleArea[i]){
				Debug.Log("exist item " + i + ":" + scrBtl.DropItemBattleArea[i].name);
				Transform slot = transform.FindChild("Treasure/" + i);
				slot.gameObject.SetActive(true);
				// Items shown here are drawn with the "Keep" marker, not "Get".
				DrawDropItem(scrBtl.DropItemBattleArea[i],slot,false);
				noDrop = false;
			}else{
				transform.FindChild("Treasure/" + i).gameObject.SetActive(false);
			}
		}
		if(noDrop){
			Utility scrUtil = transform.root.GetComponent<Utility>();
			scrUtil.SetActiveInChildren(transform.FindChild("Treasure"),new string[]{"Nothing"},false);
		}else{
			transform.FindChild("Treasure/Nothing").gameObject.SetActive(false);
		}
		
		//--ゲームクリアしていたら--//
		if(isClear){
			// The clear bonus is scored from the accumulated totals, which already include this
			// stage.
			int tScore = CalculateCalorieScore(scrPuz.CalorieTotalCombo,scrPuz.CalorieTotalPiece,scrPuz.CalorieTotalSkill);
			
			StartCoroutine(ClearResultProcess(tScore));
		}
	}
	
	/// <summary>
	/// Copies the item's Icon under the slot's Icon holder and names the copy "Icon", so it can
	/// later be found as "Treasure/i/Icon/Icon". It hides any "Piece" child on the copy, fills the
	/// active-language label from the item's name text, and shows "Get" when isClear is true and
	/// "Keep" otherwise.
	/// </summary>
	private void DrawDropItem(GameObject item, Transform slot, bool isClear)
	{
		GameObject icon = (GameObject)Instantiate(item.transform.FindChild("Icon").gameObject);
		icon.transform.parent = slot.FindChild("Icon");
		icon.name = "Icon";
		icon.transform.localPosition = Vector3.zero;
		if(icon.transform.FindChild("Piece")){
			icon.transform.FindChild("Piece").gameObject.SetActive(false);
		}
		
		if(transform.root.GetComponent<main>().Japanese){
			slot.FindChild("JP0").gameObject.SetActive(true);
			slot.FindChild("JP0").GetComponent<TextMesh>().text = item.transform.FindChild("Name/JP0").GetComponent<TextMesh>().text;
			slot.FindChild("EN0").gameObject.SetActive(false);
		}else{
			slot.FindChild("EN0").gameObject.SetActive(true);
			slot.FindChild("EN0").GetComponent<TextMesh>().text = item.transform.FindChild("Name/EN0").GetComponent<TextMesh>().text;
			slot.FindChild("JP0").gameObject.SetActive(false);
		}
		
		if(isClear){
			slot.FindChild("Get").gameObject.SetActive(true);
			slot.FindChild("Keep").gameObject.SetActive(false);
		}else{
			slot.FindChild("Get").gameObject.SetActive(false);
			slot.FindChild("Keep").gameObject.SetActive(true);
		}
	}
	
	private int CalculateCalorieScore(int combo, int piece, int skill)
	{
		// For example, combo 3, piece 40 and skill 2 give 30 + 40 + 20 = 90.
		return combo*10 + piece + skill*10;
	}
	
	private IEnumerator ClearResultProcess(int TotalScore)
	{
		GameObject obj = transform.FindChild("Clear").gameObject;
		obj.SetActive(true);
		obj.transform.FindChild("Clear").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(1.5f);
		
		resource scrRes = transform.root.GetComponent<resource>();
		for(int i = 0; i < 3; ++i){
			obj = transform.FindChild("Clear/particle" + i).gameObject;
			scrRes.SetParticleTexture(obj,(i+1));
			obj.GetComponent<ParticleSystem>().Play();
		}

		GameObject bonus = transform.FindChild("Bonus").gameObject;
		bonus.SetActive(true);
		// The coroutine waits here one frame at a time until the Bonus collider is tapped.
		while(!(input.isTap && input.FirstHit && input.FirstHit.collider.name == "Bonus")){
			yield return null;
		}
		bonus.GetComponent<Animation>().Play("ButtonPushLegacy");
		yield return new WaitForSeconds(0.5f);
		bonus.SetActive(false);
		transform.FindChild("TotalScore/Icon").gameObject.SetActive(false);
		transform.FindChild("TotalScore/TotalIcon").gameObject.SetActive(true);
		transform.FindChild("TotalScore/JP/total").gameObject.SetActive(true);
		transform.FindChild("TotalScore/EN/total").gameObject.SetActive(true);
		
		//destroy item icon
		for(int i = 0; i < 4; ++i){
			// Removes the icons copied in StartPuzzleResult, so the slots can be redrawn with the
			// mission items.
			if(transform.FindChild("Treasure/" + i + "/Icon/Icon")){
				Debug.Log("puzzle result destroyed item:Treasure/" + i + "/Icon/Icon");
				Destroy(transform.FindChild("Treasure/" + i + "/Icon/Icon").gameObject);
			}
		}
		// Destroy takes effect at the end of the frame, so this one-frame wait lets the old icons
		// go before new ones with the same name are added.
		yield return new WaitForSeconds(Time.deltaTime);
		
		//check drop-item slot and re-draw item
		//--DropItem--//
		Battle scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		Debug.Log("bonus item num:" + scrBtl.DropItemMission.Length);
		bool dropped = false;
		for(int i = 0; i < scrBtl.DropItemMission.Length; ++i){
			if(scrBtl.DropItemMission[i]){
				dropped = true;
				Transform slot = transform.FindChild("Treasure/" + i);
				slot.gameObject.SetActive(true);
				DrawDropItem(scrBtl.DropItemMission[i],slot,true);
				Debug.Log("Get item:" + scrBtl.DropItemMission[i].name);
				// The slot index goes to the item so it can record the pickup itself.
				scrBtl.DropItemMission[i].SendMessage("GetDropItem",i);
			}else{
				transform.FindChild("Treasure/" + i).gameObject.SetActive(false);
			}
		}
		if(dropped){
			transform.FindChild("Treasure/Nothing").gameObject.SetActive(false);
		}else{
			Utility scrUtil = transform.root.GetComponent<Utility>();
			scrUtil.SetActiveInChildren(transform.FindChild("Treasure"),new string[]{"Nothing"},false);
		}
		
		//counting
		int dt = Mathf.RoundToInt(TotalScore/150f);
		if(dt <= 0){
			dt = 1;
		}
		for(int i = 0; i < TotalScore; i += dt){
			transform.FindChild("TotalScore/Score").GetComponent<DrawNumber>().DrawNumSprite(i);
			// A tap skips the rest of the count-up, and the next line shows the final value either
			// way.
			if(input.isTap){
				break;
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
		transform.FindChild("TotalScore/Score").GetComponent<DrawNumber>().DrawNumSprite(TotalScore);
		
		yield return new WaitForSeconds(1.0f);
		
		//calculate result
		int coin = Mathf.RoundToInt(TotalScore*0.5f*(main.CurrentWorld*0.1f+1));
		int amount = coin/10;
		Debug.Log("BONUS calorie:" + TotalScore + " bonus:" + coin + " amount:" + amount);
		
		for(int i = 0; i < 10; ++i){
			// The coins are split into ten flights, and the last one also carries the remainder.
			// For example, 125 coins give nine flights of 12 and a last one of 17.
			CreateCoin(amount + (i == 9 ? coin % 10 : 0),transform.FindChild("TotalScore/CoinPos").position,"FlyingCoin");
			yield return new WaitForSeconds(0.2f);
		}
		
		for(int i = 0; i < DropAmountTable.Length; ++i){
			if(DropAmountTable[i] > 0){
				Debug.Log("DropBonus " + DropAmountResName[i] + " :" + DropAmountTable[i]);
				Vector3 pos;
				// Candy starts at the slot icon, pushed just in front of the Clear object. Other
				// resources start at the slot's DropPos.
				if(DropAmountResName[i] == "FlyingCandy"){
					pos = transform.FindChild("Treasure/" + i + "/Icon").position;
					pos.z = transform.FindChild("Clear").position.z - 0.2f;
				}else{
					pos = transform.FindChild("Treasure/" + i + "/DropPos").position;
				}
				StartCoroutine(GenerateDropItemBonus(pos,DropAmountResName[i],DropAmountTable[i]));
				yield return new WaitForSeconds(0.73f);
			}
		}
		
		//wait for exit
		StartCoroutine(WaitForExit());
	}
	
	private IEnumerator GenerateDropItemBonus(Vector3 pos, string ResName, int totalAmount)
	{
		int total = 10;
		if(ResName == "FlyingCandy"){
			total = 1;
		}
		// For example, 23 split into 10 flights gives nine of 2 and a last one of 5. Candy always
		// uses a single flight carrying the whole amount.
		int amount = totalAmount/total;
		for(int i = 0; i < total; ++i){
			CreateCoin(amount + (i == total - 1 ? totalAmount % total : 0),pos,ResName);
			yield return new WaitForSeconds(0.23f);
		}
	}
	
	/// <summary>
	/// The slot must be 0 to 3 to fit the arrays. A later call for the same slot overwrites the
	/// earlier one.
	/// </summary>
	public void SetDropItemBonus(int slot, string resname, int amount)
	{
		DropAmountTable[slot] = amount;
		DropAmountResName[slot] = resname;
	}

	private void CreateCoin(int amount, Vector3 start, string ResName)
	{
		Transform parent = transform.root.FindChild("UICameraPos/UI/Game/Effect");

		GameObject obj;
		// A child named ResName plus "(idle)" is reused if there is one. Otherwise a new copy is
		// loaded from Resources. Renaming the object to ResName means the lookup no longer finds
		// it while it is in use.
		if(parent.FindChild(ResName + "(idle)")){
			obj = parent.FindChild(ResName + "(idle)").gameObject;
			obj.SetActive(true);
		}else{
			obj = (GameObject)Instantiate(Resources.Load("Game/Puzzle/" + ResName));
			obj.transform.parent = parent;
		}
		obj.name = ResName;
		
		Vector3 pos;
		if(ResName == "FlyingCandy"){
			pos = start;
			obj.transform.FindChild("1").SendMessage("StartFlying",new FlyingData(pos,0,0,0,amount));
		}else{
			// The start point is given in UI-camera space, so it is passed through screen
			// coordinates to get the matching point in the puzzle camera's world.
			Camera cam = transform.root.FindChild("UICameraPos/UICamera").camera;
			pos = cam.WorldToScreenPoint(start);
			cam = transform.root.FindChild("PuzzleCameraPos/PuzzleCamera").camera;
			pos = cam.ScreenToWorldPoint(pos);
			obj.SendMessage("StartFlying",new FlyingData(pos,0,0,0,amount));
		}
	}
	
	private IEnumerator WaitForExit()
	{
		yield return new WaitForSeconds(2.0f);
		transform.FindChild("Exit").gameObject.SetActive(true);
		while(!(input.isTap && input.FirstHit && input.FirstHit.collider.name == "Exit")){
			yield return null;
		}
		transform.FindChild("Exit").GetComponent<Animation>().Play("ButtonPushLegacy");
		transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>().StartFade(new Color(0,0,0,0),0.5f,FADE_TYPE.PUZZLE_FG);
		const float WaitFade = 1.0f;
		// The wait below matches this fade's duration, so the screen is black before teardown.
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0,0,0,1),WaitFade,FADE_TYPE.FOREGROUND);
		yield return new WaitForSeconds(WaitFade);
		
		// Destroy is deferred to the end of the frame, so the save and map transition below still
		// run.
		EndPuzzleResult();
		transform.root.GetComponent<save>().SaveData();
		transform.root.FindChild("Game").GetComponent<Game>().EndGameToMap();
	}
	
	public void EndPuzzleResult()
	{
		if(transform.root.FindChild("Game/Battle/MyChar/Jijo")){
			Destroy(transform.root.FindChild("Game/Battle/MyChar/Jijo").gameObject);
		}
		Destroy(gameObject);
	}
}

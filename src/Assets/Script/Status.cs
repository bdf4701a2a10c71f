/*
 * Tracks turn-based status effects (poison, heal over time, cruller stacks, the KOERU attack
 * bonus) for the object it sits on, and consumes support items found under the root's "ITEM"
 * hierarchy. Each active effect is shown as an icon child object. SetStatus records step counts
 * and amounts and spawns icons. Each ExecuteStatusAction call starts a coroutine that ticks these
 * counters, fires auto-potions and the life-up countdown, and sends "ReceiveDamage", where a
 * negative amount heals. Start must have run first, because it caches MyChar and the potion items
 * used there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Bundles a status type with its step count and amount; the constructor leaves InfoColl at its
/// default false.
/// </summary>
public class STATUS_ARG{
	public STATUS_TYPE Stat;
	public int Steps;	// interval turn
	public int Amount;	// damage,heal,getDamage
	public bool InfoColl;
	
	public STATUS_ARG(STATUS_TYPE st, int s, int a){
		Stat = st;
		Steps = s;
		Amount = a;
	}
}



public class Status : MonoBehaviour {
	// AttachStatusObj
	[HideInInspector] public int StatusAttackBonus;
	/// <summary>
	/// Receives the heal and poison "ReceiveDamage" messages; when it is null those counters still
	/// tick down without effect.
	/// </summary>
	[HideInInspector] public GameObject ParentObj;

	[HideInInspector] public int CrullerStep;
	[HideInInspector] public int BombTurn;
	[HideInInspector] public int PoisonStep;
	[HideInInspector] public int PoisonDamage;
	[HideInInspector] public int HealStep;
	[HideInInspector] public int HealPoint;
	int KoeruTurn;

	//MyChar
	MyChar scrMyChar;
	GameObject MyCharObj; // Prefabから実体がなくなると参照できないため作っておく

	// Support item
	[HideInInspector] public int HeartPieceUp;
	SupportItem scrHealUp;
	SupportItem[] Potion = new SupportItem[3];
	
	void Start(){
		MyCharObj = transform.root.FindChild("Game/Battle/MyChar").gameObject;
		scrMyChar = MyCharObj.GetComponent<MyChar>();
		// i = 0..2 gives items "1700", "1701" and "1702", so Potion[2] is item 1702, the largest
		// heal.
		for(int i = 0; i < Potion.Length; i++){
			Potion[i] = transform.root.FindChild("ITEM/"+(1700+i).ToString()).GetComponent<SupportItem>();
		}
		scrHealUp = transform.root.FindChild("ITEM/1703").GetComponent<SupportItem>();
	}

	public void SetupStatusMyChar(){
		CheckStatusAtBeginning("1700", "StatPotion1");
		CheckStatusAtBeginning("1701", "StatPotion2");
		CheckStatusAtBeginning("1702", "StatPotion3");
		CheckStatusAtBeginning("1703", "StatLifeUp");
		CheckStatusAtBeginning("1704", "StatCoinUp");
		CheckStatusAtBeginning("1705", "StatExpUp");
		CheckStatusAtBeginning("1706", "StatGift1");
		CheckStatusAtBeginning("1707", "StatGift2");
		CheckStatusAtBeginning("1708", "StatGift3");
	}
	// 使用可能なアイテムをStatusIconに出す
	void CheckStatusAtBeginning(string itemName, string statName){
		// An icon is shown, with its collider on, only while the item's Effects count is positive.
		if( transform.root.FindChild("ITEM/"+itemName).GetComponent<SupportItem>().Effects > 0 ){
			GenerateStatusIcon(statName, true);
		}
	}

	// 消費アイテムの個数とStatusを0にし、初期値(あれば)に戻す
	public void DetachStatus(string itemName, string statName){
		SupportItem item = transform.root.FindChild("ITEM/"+itemName).GetComponent<SupportItem>();
		// The count is cleared only if positive, but the icon is removed in every case.
		if(item.Effects > 0){
			item.Effects = 0;
		}
		DestroyStatusIcon(statName);
	}

	public void SetStatus(STATUS_TYPE stat, bool coll){
		SetStatus(stat, 0, 0, coll);
	}
	
	/// <summary>
	/// Poison and heal replace any earlier step count and amount rather than adding to them; REVIVE
	/// and BOMB change nothing.
	/// </summary>
	public void SetStatus(STATUS_TYPE stat, int steps, int amount, bool coll){
		switch (stat) {
			case STATUS_TYPE.POINSON:
				PoisonStep = steps;
				PoisonDamage = amount;
				GenerateStatusIcon("StatPoison", coll);
				break;
			case STATUS_TYPE.HEAL_STEP:
				HealStep = steps;
				HealPoint = amount;
				GenerateStatusIcon("StatHeal", coll);
				break;
			case STATUS_TYPE.CALORI:
				GenerateStatusIcon("StatCalori", coll);
				break;
			case STATUS_TYPE.CRULLER_UP:
				// Stacks by one per call and is capped at 5, so a sixth call keeps it at 5.
				CrullerStep++;
				if(CrullerStep > 5){
					CrullerStep = 5;
				}
				GenerateStatusIcon("StatCruller",coll);
				AnimateStatusIcon("StatCruller", CrullerStep);
				break;
			case STATUS_TYPE.REVIVE:
				break;
			case STATUS_TYPE.BOMB:
				break;
			case STATUS_TYPE.KOERU:
				// Restarts the countdown at 5 and sets the bonus to 50 rather than adding, so a
				// repeat does not stack.
				KoeruTurn = 5;
				StatusAttackBonus = 50;
				GenerateStatusIcon("StatKoeru",coll);
				AnimateStatusIcon("StatKoeru", KoeruTurn);
				break;
				
			default:
				break;
		}
	}

	public void GenerateStatusIcon(string resName, bool coll){
		
		// i ends as the child count, which places the new icon after the existing ones: with three
		// icons on the player side it lands at x = 0.3.
		bool exist = false;
		int i = 0;
		foreach(Transform t in transform){
			if(t.name == resName){
				exist = true;
			}
			i++;
		}
		// An icon with the same name is not duplicated, except for "StatHeat".
		if(exist && resName != "StatHeat"){
			return;
		}
		GameObject g = (GameObject)Instantiate(Resources.Load("Game/Battle/Status/"+resName));
		// StatusInfo finds descriptions by the hit collider's name, and that name matches this
		// icon name.
		g.name = resName;
		g.transform.parent = transform;
		if(!coll){
			g.GetComponent<BoxCollider2D>().enabled = false;
		}

		if(name == "EnemyStatus"){
			g.transform.localPosition = new Vector3(i * 0.06f, 0,0);
		}else{
			g.transform.localPosition = new Vector3(i * 0.1f, 0,0);
		}
	}

	IEnumerator ReplaceStatusIcon(){
		// Destroy takes effect at the end of the frame, so the wait lets the removed icon leave
		// the hierarchy before the rest are re-packed.
		yield return new WaitForSeconds(Time.deltaTime);
		float positionX = 0.0f;
		foreach(Transform itor in transform){
			itor.localPosition = new Vector3(positionX,0,0);
			if(name == "EnemyStatus"){
				positionX += 0.06f;
			}else{
				positionX += 0.1f;
			}
		}
	}

	public void AllResetStatus(){
		CrullerStep = 1;
		PoisonStep = 0;
		HealStep = 0;
		HeartPieceUp = 0;
	}
	
	public void ExecuteStatusAction(float HPratio, bool isEnemy){
		StartCoroutine( ExecuteStatusActionProcess(HPratio, isEnemy) );
	}
	
	/// <summary>
	/// The steps run in a fixed order: KOERU, heal, potion, poison, life-up, game-over check. Heal
	/// and poison each wait 1 s so their effects play one after another.
	/// </summary>
	IEnumerator ExecuteStatusActionProcess(float HPratio, bool isEnemy){
		
		// KOERU
		if(KoeruTurn > 0 && !isEnemy){
			KoeruTurn--;
			if(KoeruTurn == 0){
				DestroyStatusIcon("StatKoeru");
				StatusAttackBonus -= 50;
			}else{
				AnimateStatusIcon("StatKoeru", KoeruTurn);
			}
		}
		
		// HEALING
		if(HealStep > 0){
			// A negative amount heals: HealPoint 10 sends -10.
			if(ParentObj)ParentObj.SendMessage("ReceiveDamage",-HealPoint);
			HealStep--;
			if(HealStep == 0){
				DestroyStatusIcon("StatHeal");
			}else{
				AnimateStatusIcon("StatHeal");	
			}
			yield return new WaitForSeconds(1.0f);
		}

		bool potionExec = false;

		// POTION3
		if(HPratio <= 0.2f && !isEnemy && Potion[2].Effects > 0){
			Heal("HealPeach", transform.root.FindChild("Game/Battle/MyChar"));
			MyCharObj.SendMessage("ReceiveDamage", -(int)(scrMyChar.HPGauge.MaxValue*0.7f));
			DetachStatus("1702","StatPotion3");
			potionExec = true;
		// POTION2
		}else if(HPratio <= 0.3f && !isEnemy && Potion[1].Effects > 0){
			Heal("HealCherry", transform.root.FindChild("Game/Battle/MyChar"));
			MyCharObj.SendMessage("ReceiveDamage", -(int)(scrMyChar.HPGauge.MaxValue*0.5f));
			DetachStatus("1701","StatPotion2");
			potionExec = true;
		// POTION1
		}else if(HPratio <= 0.4f && !isEnemy && Potion[0].Effects > 0){
			Heal("HealGrape", transform.root.FindChild("Game/Battle/MyChar"));
			MyCharObj.SendMessage("ReceiveDamage", -(int)(scrMyChar.HPGauge.MaxValue*0.3f));
			DetachStatus("1700","StatPotion1");
			potionExec = true;
		}
		

		// POISON
		if(PoisonStep > 0){
			if(ParentObj)ParentObj.SendMessage("ReceiveDamage",+PoisonDamage);
			PoisonStep--;
			if(PoisonStep == 0){
				DestroyStatusIcon("StatPoison");
			}else{
				AnimateStatusIcon("StatPoison");	
			}
			yield return new WaitForSeconds(1.0f);
		}

		// LIFE 5UP
		if(!isEnemy && HPratio < 0.3f && scrHealUp.Effects > 0 && HeartPieceUp <= 0 && !potionExec){ //potion押した等に発生しない
			
			HeartPieceUp = 5;
			AnimateStatusIcon("StatLifeUp",HeartPieceUp);
			
		}else if(!isEnemy && HeartPieceUp > 0){
			
			HeartPieceUp--;
			if(HeartPieceUp <= 0){
				DestroyStatusIcon("StatLifeUp");
				scrHealUp.Effects = 0;
				HeartPieceUp = 0;
			}else{
				AnimateStatusIcon("StatLifeUp",HeartPieceUp);	
			}

		}

		// GAMEOVER
		if(scrMyChar.HPGauge.Value <= 0){
			scrMyChar.GameOver();
		}

	}

	/// <summary>
	/// Returns a percent: 150 while item 1704 is active, otherwise 100.
	/// </summary>
	public int BoostCoinRatio(){
		int bonus = 100;
		if( transform.root.FindChild("ITEM/1704").GetComponent<SupportItem>().Effects > 0){
			bonus += 50; // コインドーピング注射+50％
		}
		return bonus;
	}


	/// <summary>
	/// Returns 160 while item 1705 is active, otherwise 100.
	/// </summary>
	public int BoostExpRatio(){
		int bonus = 100;
		if( transform.root.FindChild("ITEM/1705").GetComponent<SupportItem>().Effects > 0){
			bonus += 60; // ロケット味噌
		}
		return bonus;
	}

	// お宝出現支援 SupportItemクラスが効果を書く権限を持ってないのでこっちで計算
	public void CheckFromDefeatEnemy(){
		DecreaseNumByDefeatEnemy("1704", "StatCoinUp"); // エンジェルスターの残数確認
		DecreaseNumByDefeatEnemy("1705", "StatExpUp"); // デスターカーの残数確認
		DecreaseNumByDefeatEnemy("1706", "StatGift1"); // リボンあめの残数確認
		DecreaseNumByDefeatEnemy("1707", "StatGift2"); // プレゼントキャンディの残数確認
		DecreaseNumByDefeatEnemy("1708", "StatGift3"); // 王室からのギフトの残数確認
	}

	void DecreaseNumByDefeatEnemy(string itemName, string statName){
		SupportItem item = transform.root.FindChild("ITEM/"+itemName).GetComponent<SupportItem>();
		// Items already at 0 drop to -1, are clamped back to 0 and detached again on every defeat.
		item.Effects--;
		if(item.Effects <= 0){
			item.Effects = 0;
			DetachStatus(itemName, statName);
		}
	}

	void DestroyStatusIcon(string resName){
		if( transform.FindChild(resName) ){
			Destroy(transform.FindChild(resName).gameObject);
		}
		// Re-packing runs even when no icon of that name exists.
		StartCoroutine( ReplaceStatusIcon() );
	}
	
	void AnimateStatusIcon(string resName){
		AnimateStatusIcon(resName, 0);
	}
	
	void AnimateStatusIcon(string resName, int num){
		if( transform.FindChild(resName) ){
			transform.FindChild(resName).GetComponent<Animation>().Play();
			// A num of 0 only plays the animation; a positive num also redraws the "Num" child's
			// digits.
			if(num > 0 && transform.FindChild(resName+"/Num")){
				transform.FindChild(resName+"/Num").GetComponent<DrawNumber>().DrawNumSprite(num);
			}
		}
	}

	void Heal(string resName, Transform parent){
		GameObject g = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/"+resName));
		// Keeps the prefab's own local position after reparenting, so the effect sits at that
		// offset from the given parent.
		Vector3 vec = g.transform.localPosition;
		g.transform.parent = parent;
		g.transform.localPosition = vec;
		g.transform.FindChild("particle").SendMessage("SetupEffect");
	}
}

public enum STATUS_TYPE : int {
	BOMB,
	CALORI,
	COIN_UP,
	CRULLER_UP,
	DROP_PLUS1,
	DROP_PLUS2,
	DROP_PLUS3,
	EXP_UP,
	HEAL_STEP,
	KOERU,
	LIFE_PIECE,
	POINSON,
	POTION1,
	POTION2,
	POTION3,
	REVIVE
}

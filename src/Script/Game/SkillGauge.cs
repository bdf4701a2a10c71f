/*
 * Skill button for one equip slot. It fills from 0 to 10000 and becomes tappable when full. A tap
 * queues its slot with MyChar, and ActivateSkill later empties it and adds to the puzzle's
 * CalorieSkill. SetupGauge must run first, because Update ignores input until isSetup is set.
 */
using UnityEngine;

public class SkillGauge : Gauge
{
	public int SlotNo;
	
	private main scrMain;
	private Battle scrBtl;
	private MyChar scrMyChar;
	private GameObject Skill;
	private Animator Anim;
	private Tutorial scrTuto;
	
	private bool isSetup;
	
	/// <summary>
	/// Holds the last amount passed to AddAmount; ActivateSkill divides MaxValue by it, so the
	/// initial 10000 gives 10000/10000 + 1 = 2.
	/// </summary>
	int CalorieAmount = 10000;
	
	public override void SetupGauge()
	{ 
		scrMain = transform.root.GetComponent<main>();
		scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		
		Anim = transform.parent.FindChild(SlotNo.ToString()).GetComponent<Animator>();
		scrTuto = transform.root.FindChild("Game").GetComponent<Tutorial>();
		scrMyChar = transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>();
		
		Value = 0;
		MaxValue = 10000;
		
		// The button stays untappable until StartActionFull enables the collider once the gauge is
		// full.
		GetComponent<BoxCollider2D>().enabled = false;
		
		transform.root.GetComponent<Utility>().SetSkillIcon(transform.parent,SlotNo);
		
		// Only a slot with an equipped skill name also sets up that item's experience gauge.
		if(scrMain.EquipSkill[SlotNo] != string.Empty){
			transform.root.FindChild("ITEM/" + scrMain.EquipSkill[SlotNo] + "/Level/ExpGauge").GetComponent<SkillExpGauge>().SetupGauge();
		}

		base.SetupGauge();
		isSetup = true;
	}
	
	protected override void Update()
	{
		base.Update();
		if(!isSetup){return;}
		// Taps are ignored once all enemies or the player are down, or while the tutorial or
		// MyChar blocks skills.
		if(scrBtl.AliveEnemyNum() <= 0 || scrBtl.MyCharHP.Value <= 0 || scrTuto.stopUseSkill || scrMyChar.SkipMyCharSkill){
			return;
		}
		
		if(input.isTap && input.FirstHit && input.FirstHit.collider.GetInstanceID() == GetComponent<Collider2D>().GetInstanceID()){
			// Disabling the collider at once stops a second tap from queuing the same slot again.
			GetComponent<BoxCollider2D>().enabled = false;
			Anim.SetBool("ButtonOn",true);
			scrMyChar.AddSkillQueue(SlotNo);
			if(!transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>().lockPieceMove){
				StartCoroutine(scrMyChar.ExecuteOnlySkill());
			}
			
		}
	}
	
	protected override void StartActionFull()
	{
		GetComponent<BoxCollider2D>().enabled = true;
		
		if(ChangeSprite){
			FGGauge.GetComponent<SpriteRenderer>().sprite = ChangeSprite;
		}
		
		Anim.SetBool("Activate",true);
	}
	
	public void CallStartActionFull()
	{
		StartActionFull();
	}
	
	public override void AddAmount(int amount)
	{
		CalorieAmount = amount;
		base.AddAmount(amount);
	}
	
	public void ActivateSkill()
	{
		Value = 0;
		DrawGauge();
		// Integer division: after AddAmount(3000), 10000/3000 = 3, plus 1, adds 4.
		transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>().CalorieSkill += MaxValue/CalorieAmount + 1;
		Anim.SetBool("Activate",false);
		Anim.SetBool("ButtonOn",false);
	}
}

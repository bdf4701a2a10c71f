/*
 * Displays a skill item's experience and level, and raises the level when experience fills the
 * gauge. Setup caches the SkillItem two parents up and the root's GrowData. Each level's maximum
 * comes from GrowData, and leveling stops at 100.
 */
using UnityEngine;

public class SkillExpGauge : Gauge
{
	[HideInInspector]
	public Transform skillGauge;
	private SkillItem ParentItem;
	private GrowData grow;
	
	public override void SetupGauge()
	{
		// The references are cached only once, and RedrawGauge calls back here if either is
		// missing.
		if(!ParentItem){
			ParentItem = transform.parent.parent.GetComponent<SkillItem>();
		}
		if(!grow){
			grow = transform.root.GetComponent<GrowData>();
		}
		
		RedrawGauge();
		base.SetupGauge();
	}
	
	public void RedrawGauge()
	{
		if(!ParentItem || !grow){
			SetupGauge();
			return;
		}
		
		MaxValue = grow.SkillNextExp(ParentItem.Level);
		
		if(ParentItem.Level >= 100 && transform.parent.FindChild("Max")){
			transform.parent.FindChild("Max").gameObject.SetActive(true);
		}else if(transform.parent.FindChild("Max")){
			transform.parent.FindChild("Max").gameObject.SetActive(false);
		}
		
		transform.parent.GetComponent<DrawNumber>().DrawNumSprite(ParentItem.Level);
	}
	
	public override void AddAmount(int amount)
	{
		Value += amount;
		
		// At level 100 or above, experience is clamped at the maximum and no level-up runs.
		if(ParentItem.Level >= 100 && Value >= MaxValue){
			Value = MaxValue;
		}else{
			CheckExpInactive();
			DrawGauge();
		}
	}
	
	void CheckExpInactive()
	{
		// One large gain can pass several levels. For example, with Value 250 and MaxValue 100,
		// the first pass leaves 150 against the next level's maximum.
		while(Value >= MaxValue && ParentItem.Level < 100){
			StartActionFull();
		}
	}
	
	protected override void StartActionFull()
	{
		//アイテムレベルUP
		ParentItem.Level++;
		Debug.Log(" --Level UP Skill!-- Lv:" + ParentItem.Level + " val:" + Value + "/" + MaxValue);
		Value -= MaxValue;
		MaxValue = grow.SkillNextExp(ParentItem.Level);
		transform.parent.GetComponent<DrawNumber>().DrawNumSprite(ParentItem.Level);
		DrawGauge();
		
		//エフェクト
		if(main.Scene == SCENE_ID.PUZZLE && !skillGauge.FindChild("LevelUp")){
			GameObject obj = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/LevelUp"));
			obj.name = "LevelUp";
			obj.transform.parent = skillGauge;
			obj.transform.localPosition = new Vector3(0,0,-0.4f);
			obj.transform.localScale = new Vector3(0.4f / skillGauge.localScale.x,0.4f / skillGauge.localScale.y,1);
		}
	}
}

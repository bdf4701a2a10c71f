/*
 * Experience bar bound to the root main component's Exp and Level, with MaxValue taken from
 * GrowData for the current level. A full bar levels up the character and then redraws the level
 * number and the bar.
 */
using UnityEngine;

public class ExpGauge : Gauge {
    private main scrMain;
	private GrowData grow;
	
	public override void SetupGauge() {
		if(!scrMain) {
			scrMain = transform.root.GetComponent<main>();
		}
		if(!grow) {
			grow = transform.root.GetComponent<GrowData>();
		}
		RedrawLevelExp();
		base.SetupGauge();
	}
	public override void AddAmount(int amount) {
		// Experience is added to the shared total first, and the bar then mirrors that total.
		scrMain.Exp += amount;
		Value = scrMain.Exp;
		DrawGauge();
	}
	
	public void RedrawLevelExp() {
		// Missing components are fetched through SetupGauge, which calls back here once they are
		// set.
		if(!scrMain || !grow) {
			SetupGauge();
			return;
		}
        Value = scrMain.Exp;
        MaxValue = grow.NextExp(scrMain.Level);
		transform.parent.GetComponent<DrawNumber>().DrawNumSprite(scrMain.Level);
		DrawGauge();
	}
	protected override void StartActionFull() {
		Debug.Log (" --Level UP MyChar!-- val:"+Value+"/"+MaxValue+" name:"+name + " lv:"+scrMain.Level);
		transform.root.FindChild ("Game/Battle/MyChar").GetComponent<MyChar>().LevelUp();
		// MaxValue and the level number are read again after LevelUp, so they follow whatever
		// level it leaves.
		MaxValue = grow.NextExp(scrMain.Level);
		transform.parent.GetComponent<DrawNumber>().DrawNumSprite(scrMain.Level);
		DrawGauge();
	}
	
	
}

/*
 * Gauge from 0 to 10000 that, each time it fills, raises MyChar's lockAttackMulti by one and shows
 * a matching stock marker under StockAttackMulti.
 */
using UnityEngine;

public class WideGauge : Gauge
{
	private MyChar scrMyChar;
	private Transform StockParent;

	public override void SetupGauge()
	{
		if(!scrMyChar){
			scrMyChar = transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>();
		}
		
		MaxValue = 10000;
		Value = 0;
		
		StockParent = transform.root.FindChild("UICameraPos/UI/Game/StockAttackMulti");
		
		base.SetupGauge();
	}
	
	protected override void StartActionFull()
	{
		scrMyChar.lockAttackMulti++;
		
		// Markers are named by the count, so an existing one is reactivated; otherwise a new one
		// is placed 0.08 units right per step, e.g. count 3 at x 0.16.
		if(StockParent.FindChild(scrMyChar.lockAttackMulti.ToString())){
			StockParent.FindChild(scrMyChar.lockAttackMulti.ToString()).gameObject.SetActive(true);
		}else{
			GameObject obj = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/StockAttackMulti"));
			obj.name = scrMyChar.lockAttackMulti.ToString();
			obj.transform.parent = StockParent;
			obj.transform.localPosition = new Vector3((scrMyChar.lockAttackMulti-1)*0.08f,0,0);
		}
	}
}

/*
 * Turns each fill of the gauge into a stocked single attack. Every time the bar reaches full, a
 * counter on the character is raised, and a numbered marker in the UI stock row is shown again or
 * created.
 */
using UnityEngine;

public class AttackGauge : Gauge {
    private MyChar scrMyChar;
    
    private Transform StockParent;
    
    public override void SetupGauge() {
    	if(!scrMyChar) {
        	scrMyChar = transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>();
        }
        // The bar counts as full only after 10000 points, and it starts empty on every setup.
        MaxValue = 10000;
        Value = 0;
        
        
        StockParent = transform.root.FindChild("UICameraPos/UI/Game/StockAttackSingle");
        base.SetupGauge();
        
	}
    protected override void StartActionFull() {
		scrMyChar.lockAttackSingle++;
		
		// Markers are named by the stock count, so a marker with that name that already exists is
		// reactivated. Otherwise a new one is spawned 0.08 units to the right per stock, so the
		// third marker sits at x = 0.16.
		if(StockParent.FindChild(scrMyChar.lockAttackSingle.ToString())) {
			StockParent.FindChild(scrMyChar.lockAttackSingle.ToString()).gameObject.SetActive(true);
		}
		else {
			GameObject g = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/StockAttackSingle"));
            g.name = scrMyChar.lockAttackSingle.ToString();
            g.transform.parent = StockParent;
            g.transform.localPosition = new Vector3((scrMyChar.lockAttackSingle-1)*0.08f, 0, 0);
		}
    }
}

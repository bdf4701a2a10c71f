/*
 * On arrival, scales damage by the percentage BattleUtil gives for the enemy's and the player's
 * levels.
 */
using UnityEngine;
using System.Collections;

public class CreamyWaveShot : SlowShot {
    protected override void SendDamage(){
        if(!GoalObj){
            return;
        }
        int EnemyLv = GoalObj.GetComponent<EnemyBase>().Level;
        int MyCharLv = transform.root.GetComponent<main>().Level;
        int Resist = transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>().DamageRatioByLevelDistance(EnemyLv, MyCharLv, false);

        // Integer math: 50 at 80 gives 40.
        GoalObj.SendMessage("ReceiveDamage", Damage * Resist / 100);
    }
}

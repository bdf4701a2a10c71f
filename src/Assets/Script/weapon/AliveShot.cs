/*
 * Sends the target its damage, scaled by the percentage BattleUtil returns for these two settings.
 */
using UnityEngine;
using System.Collections;

public class AliveShot : ShotBase {
    public bool StrongWithManyEnemy = false;
    public int IncreaseRatio = 20;     // 　何匹増えたらいくつ増えるのかの指標、　デフォルトは20％

    protected override void SendDamage(){
        if(!GoalObj){
            return;
        }
        int Resist = transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>().DamageRatioByAliveEnemy(StrongWithManyEnemy, IncreaseRatio);
        // Integer percent math: damage 30 at 120 gives 36.
        GoalObj.SendMessage("ReceiveDamage", Damage * Resist / 100);
    }
}

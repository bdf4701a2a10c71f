/*
 * Fires one shot at each of up to three enemies in the front positions, each shot carrying a third
 * of the base damage. Which slots count as front depends on AppearEnemyNum, and a slot is skipped
 * when it is empty or its HP is zero or less. The first shot started is flagged FinalShot through
 * finalCheck.
 */
using UnityEngine;

public class CmdFront : CommandBase
{
    
    private bool finalCheck;

    protected override void FireShot(AttackWeaponData atkwpn)
    {
        finalCheck=false;
        
        int splitDamage;
        if(isMyCharCommand){
            splitDamage=BaseDamage*(100+scrStat.StatusAttackBonus)/100/3;
            Debug.Log("Split Damage:" + splitDamage + "*3 :" + BaseDamage + ", status bonus:" + scrStat.StatusAttackBonus);
        }
        else{
            splitDamage=BaseDamage/3;
        }
        
        // With four enemies, slots 1 and 2 are targeted, plus slot 0, or slot 3 if slot 0 is gone.
        // With three, slot 1 plus slot 0, or else slot 2. Otherwise, slots 0 and 1.
        if(scrBtl.AppearEnemyNum==4){
            if(scrBtl.Enemy[1] && scrBtl.EnemyHP[1].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[1],splitDamage,scrBtl.EnemyHP[1].Value);
            }
            if(scrBtl.Enemy[2] && scrBtl.EnemyHP[2].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[2],splitDamage,scrBtl.EnemyHP[2].Value);
            }
            if(scrBtl.Enemy[0] && scrBtl.EnemyHP[0].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[0],splitDamage,scrBtl.EnemyHP[0].Value);
            }
            else if(scrBtl.Enemy[3] && scrBtl.EnemyHP[3].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[3],splitDamage,scrBtl.EnemyHP[3].Value);
            }
        }
        else if(scrBtl.AppearEnemyNum==3){
            if(scrBtl.Enemy[1] && scrBtl.EnemyHP[1].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[1],splitDamage,scrBtl.EnemyHP[1].Value);
            }
            if(scrBtl.Enemy[0] && scrBtl.EnemyHP[0].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[0],splitDamage,scrBtl.EnemyHP[0].Value);
            }
            else if(scrBtl.Enemy[2] && scrBtl.EnemyHP[2].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[2],splitDamage,scrBtl.EnemyHP[2].Value);
            }
        }
        else{
            if(scrBtl.Enemy[0] && scrBtl.EnemyHP[0].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[0],splitDamage,scrBtl.EnemyHP[0].Value);
            }
            if(scrBtl.Enemy[1] && scrBtl.EnemyHP[1].Value>0){
                FireShotProcess(atkwpn,scrBtl.Enemy[1],splitDamage,scrBtl.EnemyHP[1].Value);
            }
        }
        
    }
    
    /// <summary>
    /// Each shot starts at AttackOffset and is aimed at tgt with 90 to 109% of the split damage.
    /// </summary>
    private void FireShotProcess(AttackWeaponData atkwpn, GameObject tgt, int splitDamage, int tgtHP)
    {
        GameObject g=(GameObject)Instantiate(ShotPrefab);
        atkwpn.GoalObj=tgt;
        atkwpn.StartOffset=AttackOffset;
        atkwpn.Damage=splitDamage*Random.Range(90,110)/100;
        // FinalShot goes to the first target that fires, which depends on the layout, for example
        // slot 1 with three or four enemies.
        if(!finalCheck){
            finalCheck=true;
            atkwpn.FinalShot=true;
        }
        else{
            atkwpn.FinalShot=false;
        }
        g.transform.FindChild("1").gameObject.SendMessage("StartShot",atkwpn);
    }
    
}

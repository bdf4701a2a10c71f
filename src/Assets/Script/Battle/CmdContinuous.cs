/*
 * Base volley for continuous commands. FireShot starts a coroutine that fires TotalShotNum shots
 * ShotDelay seconds apart, each with a share of the base damage, an optional random start offset
 * and a random goal point. Subclasses override FireShot or FireShotProcess to change the pattern.
 */
using UnityEngine;
using System.Collections;

public class CmdContinuous : CommandBase
{
    
    public bool RandomShot;
    public bool RandomStart;
    /// <summary>
    /// These rects are used as min/max pairs, x..width for horizontal and y..height for vertical
    /// random ranges, not as position and size.
    /// </summary>
    public Rect RandomStartRange;
    public Rect RandomGoalRange;
    public int TotalShotNum=3;
    public float ShotDelay=0.5f;
    
    protected override void FireShot(AttackWeaponData atkwpn)
    {
        StartCoroutine(FireShotProcess(atkwpn));
    }
    
    protected virtual IEnumerator FireShotProcess(AttackWeaponData atkwpn)
    {
        int splitDamage;
        if(isMyCharCommand){
            splitDamage=BaseDamage*(100+scrStat.StatusAttackBonus)/100/TotalShotNum;
            Debug.Log("Split Damage:" + splitDamage + "*" + TotalShotNum + " :" + BaseDamage + ", status bonus:" + scrStat.StatusAttackBonus);
        }
        else{
            splitDamage=BaseDamage/TotalShotNum;
        }
        
        for(int i=0;i<TotalShotNum;i++){
            GameObject g=(GameObject)Instantiate(ShotPrefab);

            // Only a goal other than the player character is retargeted, so enemy commands aimed
            // at MyChar keep their target.
            if(atkwpn.GoalObj && atkwpn.GoalObj.name!="MyChar" ){
                if(RandomShot){
                    atkwpn.GoalObj=scrBtl.GetRandomTarget();
                }
                else{atkwpn.GoalObj=scrMyChar.TargetEnemy;}
            }
            if(RandomStart)
            {
                AttackOffset.x=Random.Range(RandomStartRange.x,RandomStartRange.width);
                AttackOffset.y=Random.Range(RandomStartRange.y,RandomStartRange.height);
            }
            // Without RandomStart, the offset is whatever AttackOffset currently holds.
            atkwpn.StartOffset=AttackOffset;
            atkwpn.Damage=splitDamage*Random.Range(90,110)/100;
            atkwpn.GoalPos=atkwpn.StartObj.transform.position
                + new Vector3(Random.Range(RandomGoalRange.x,RandomGoalRange.width),Random.Range(RandomGoalRange.y,RandomGoalRange.height),0f);
            
            if(i==TotalShotNum-1){atkwpn.FinalShot=true;}else{atkwpn.FinalShot=false;}
            g.transform.FindChild("1").gameObject.SendMessage("StartShot",atkwpn);
            yield return new WaitForSeconds(ShotDelay);
        }
    }
    
}

/*
 * Runs a volley led by a prefab that slides in from the left, fires its shots, then slides back
 * out and is destroyed. FireShotProcess creates that prefab in Zukin, eases it 0.6 units right to
 * its spawn x, attaches an effect, works out per-shot damage and fires TotalShotNum shots from
 * Zukin's position. EndCommand reverses the slide using the same Zukin field, so it has to run
 * after FireShotProcess has created it. When the target's name starts with "Wolf", damage is
 * multiplied by ten and every shot is aimed at, and flagged for, that target.
 */
using UnityEngine;
using System.Collections;

public class CmdAssassin : CmdContinuous
{
    private GameObject Zukin;
    private GameObject Kataki;
    
    /// <summary>
    /// True when the name begins with "Wolf"; this selects the tenfold damage path in
    /// FireShotProcess.
    /// </summary>
    private bool isKataki(GameObject tgt)
    {
        if(tgt.name.Substring(0,4)=="Wolf"){
            return true;
        }
        return false;
    }
    
    protected override IEnumerator FireShotProcess(AttackWeaponData atkwpn)
    {
        Zukin=(GameObject)Instantiate(Resources.Load("Game/Battle/Shot/RedAssassin"));
        float ZukinX=Zukin.transform.position.x;
        Vector3 pos=Zukin.transform.position; pos.x-=0.6f; Zukin.transform.position=pos;
        Zukin.transform.parent=transform.root.FindChild("Game/Battle/Weapon");
        // Each frame closes 8% of the remaining gap (0.6, then 0.552, then about 0.508), so the
        // loop stops within 0.001 and the snap below lands exactly on the goal.
        while(Mathf.Abs(Zukin.transform.position.x - ZukinX) > 0.001f){
            pos=Zukin.transform.position; pos.x+=(ZukinX-pos.x)*0.08f; Zukin.transform.position=pos;
            yield return null;
        }
        pos.x=ZukinX; Zukin.transform.position=pos;
        yield return new WaitForSeconds(0.5f);
        
        GameObject g=(GameObject)Instantiate(Resources.Load("Game/Battle/MyChar/OkaneEffect"));
        g.transform.parent=Zukin.transform;
        g.transform.localPosition=Vector3.zero;
        
        // Example: BaseDamage 100, StatusAttackBonus 20 and 3 shots give 100*120/100/3 = 40 per
        // shot, with integer truncation at each step.
        int splitDamage=BaseDamage*(100+scrStat.StatusAttackBonus)/100/TotalShotNum;
        
        Kataki=null;
        if(isKataki(scrMyChar.TargetEnemy)){
            Kataki=scrMyChar.TargetEnemy;
            splitDamage*=10;
            yield return StartCoroutine(DrawSkillName(2));
        }
        yield return StartCoroutine(DrawSkillName(1));
        
        for(int i=0;i<TotalShotNum;i++){
            g=(GameObject)Instantiate(ShotPrefab);
            float z=g.transform.localPosition.z;
            g.transform.position=Zukin.transform.position;
            // The shot's own local z is restored after moving it to Zukin's world position, so it
            // keeps its draw depth.
            pos=g.transform.localPosition; pos.z=z; g.transform.localPosition=pos;
            if(Kataki){
                atkwpn.GoalObj=Kataki;
            }
            else{atkwpn.GoalObj=scrMyChar.TargetEnemy;}
            AttackOffset.x=Random.Range(RandomStartRange.x,RandomStartRange.width);
            AttackOffset.y=Random.Range(RandomStartRange.y,RandomStartRange.height);
            atkwpn.StartOffset=atkwpn.StartObj.transform.position+AttackOffset;
            atkwpn.Damage=splitDamage*Random.Range(90,110)/100;
            atkwpn.GoalPos=atkwpn.StartObj.transform.position
                + new Vector3(Random.Range(RandomGoalRange.x,RandomGoalRange.width),Random.Range(RandomGoalRange.y,RandomGoalRange.height),0f);
            if(i==TotalShotNum-1){atkwpn.FinalShot=true;}else{atkwpn.FinalShot=false;}
            g.transform.FindChild("1").gameObject.SendMessage("StartShot",atkwpn);
            if(Kataki){
                g.transform.FindChild("1").gameObject.SendMessage("SetKataki");
            }
            yield return new WaitForSeconds(ShotDelay);
        }
    } 
    
    public override void EndCommand()
    {
        StartCoroutine(EndCommandProcess());
    }
    
    private IEnumerator EndCommandProcess()
    {
        // The exit goal is 0.6 left of the current x, mirroring the entry slide before the object
        // is destroyed.
        float ZukinX=Zukin.transform.position.x-0.6f;
        Vector3 pos=Zukin.transform.position;
        while(Mathf.Abs(Zukin.transform.position.x - ZukinX) > 0.001f){
            pos=Zukin.transform.position; pos.x+=(ZukinX-pos.x)*0.08f; Zukin.transform.position=pos;
            yield return null;
        }
        pos.x=ZukinX; Zukin.transform.position=pos;
        yield return new WaitForSeconds(0.5f);
        Destroy(Zukin);
    }
    
}

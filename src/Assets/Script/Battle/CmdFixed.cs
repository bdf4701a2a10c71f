/*
 * Fires shots from up to four fixed start offsets, then deals damage through the first shot as it
 * sweeps past enemies. The two range rects are reused as the four start points. After the volley,
 * a per-frame loop compares the first shot's x with each living enemy's x and triggers SendDamage
 * once per enemy when the shot reaches or passes it. The coroutine ends once every enemy slot is
 * either hit or dead.
 */
using UnityEngine;
using System.Collections;

public class CmdFixed : CmdContinuous
{
    public int DamageDivide=4;
    
    protected override IEnumerator FireShotProcess(AttackWeaponData atkwpn)
    {
        int splitDamage;
        if(isMyCharCommand){
            splitDamage=BaseDamage*(100+scrStat.StatusAttackBonus)/100/DamageDivide;
            Debug.Log("Split Damage:" + splitDamage + "*4 :" + BaseDamage + ", status bonus:" + scrStat.StatusAttackBonus);
        }
        else{
            splitDamage=BaseDamage/DamageDivide;
        }
        
        // Start offsets are (start.x, start.y), (start.width, start.height), (goal.x, goal.y) and
        // (goal.width, goal.height); shot i uses entry i mod 4, so the fifth shot reuses the
        // first.
        Vector3[] StartList=new Vector3[]{new Vector3(RandomStartRange.x,RandomStartRange.y,0),
                                           new Vector3(RandomStartRange.width,RandomStartRange.height,0),
                                           new Vector3(RandomGoalRange.x,RandomGoalRange.y,0),
                                           new Vector3(RandomGoalRange.width,RandomGoalRange.height,0)};
        GameObject shot=null;
        for(int i=0;i<TotalShotNum;i++){
            GameObject g=(GameObject)Instantiate(ShotPrefab);
            // Only the first shot is kept, for the sweep check below.
            if(!shot){
                shot=g;
                shot.name="wavewave";
            }
            atkwpn.StartOffset=StartList[i%StartList.Length];
            atkwpn.Damage=splitDamage*Random.Range(90,110)/100;
            if(i==TotalShotNum-1){atkwpn.FinalShot=true;}else{atkwpn.FinalShot=false;}
            g.transform.FindChild("1").gameObject.SendMessage("StartShot",atkwpn);
            yield return new WaitForSeconds(ShotDelay);
        }
        
        // One flag per enemy slot, so each enemy takes the sweep damage at most once.
        bool[] SentDamageFlg=new bool[scrBtl.Enemy.Length];
        while(true){
            for(int i=0;i<scrBtl.Enemy.Length;i++){
                if(scrBtl.isAliveEnemy(i)){
                    if(!SentDamageFlg[i]){
                        if(shot.transform.position.x>=scrBtl.Enemy[i].transform.position.x){
                            Debug.Log("sent damage :" + scrBtl.Enemy[i].name);
                            shot.transform.FindChild("1").gameObject.SendMessage("SetGoalObj",scrBtl.Enemy[i]);
                            shot.transform.FindChild("1").gameObject.SendMessage("SendDamage");
                            SentDamageFlg[i]=true;
                        }
                    }
                }
                else{
                    // Dead slots count as done, so they never hold the loop open.
                    SentDamageFlg[i]=true;
                }
            }
            
            bool chk=true;
            for(int i=0;i<SentDamageFlg.Length;i++){
                if(!SentDamageFlg[i]){ 
                    chk=false;
                }
            }
            if(chk){
                Debug.Log("wave finished.");
                break;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        
    }
    
}

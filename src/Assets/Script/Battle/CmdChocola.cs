/*
 * Plays a blade attack in which twelve pooled blades in a 4x3 layout launch one column at a time,
 * 0.4 s apart, while damage is applied to enemies directly. The blades carry zero damage. After
 * the second, third and fourth columns, SendSplitDamage hits the enemies whose slot and enemy
 * count match that step, each hit being a third of base damage scaled by a level-distance ratio.
 * After the last column and a further 1.4 s, the character's attack is ended.
 */
using UnityEngine;
using System.Collections;

public class CmdChocola : CmdContinuous
{
    
    private Transform ParentWeapon;
    
    public override void SetupForMyChar(GameObject callItem)
    {
        base.SetupForMyChar(callItem);
        
        ParentWeapon=transform.root.FindChild("Game/Battle/Weapon");
        
        for(int i=0;i<12;i++){
            InstantiateChocolaBlade(i);
        }
    }
    
    private void InstantiateChocolaBlade(int idx)
    {
        GameObject g=(GameObject)Instantiate(ShotPrefab);
        g.name=ShotPrefab.name+idx.ToString();
        g.transform.parent=ParentWeapon;
        
        // Example: idx 6 gives x=2, y=1 and position (0.22, 0.70, -0.02); each later row shifts
        // right, up and back.
        float x=idx%4;
        float y=idx/4;
        
        g.transform.localPosition=new Vector3(-0.22f+x*0.2f+y*0.04f,0.64f+y*0.06f,-0.04f+y*0.02f);
        g.transform.FindChild("1").gameObject.SendMessage("SetRandomSprite");
        g.SetActive(false);
    }
    
    protected override void FireShot(AttackWeaponData atkwpn)
    {
        
        StartCoroutine(FireShotProcess(atkwpn));

    }
    
    protected override IEnumerator FireShotProcess(AttackWeaponData atkwpn)
    {
        int splitDamage;
        if(isMyCharCommand){
            // Example: BaseDamage 90 with bonus 0 gives 30 per hit.
            splitDamage=BaseDamage*(100+scrStat.StatusAttackBonus)/100/3;
            Debug.Log("Split Damage:" + splitDamage + "*3 :" + BaseDamage + ", status bonus:" + scrStat.StatusAttackBonus);
        }
        else{
            splitDamage=BaseDamage/3;
        }
        
        float delay=0.4f;
        
        // Indices 0, 4 and 8 are the first column of each row, so each step launches one column.
        ExecFireShot(0);
        ExecFireShot(4);
        ExecFireShot(8);
        yield return new WaitForSeconds(delay);
        ExecFireShot(1);
        ExecFireShot(5);
        ExecFireShot(9);
        // Each enemy is hit once, at a step set by the enemy count. With 1 enemy, enemy 0 is hit
        // at the third column. With 2, enemies 0 and 1 are hit at the third and fourth. With 3,
        // enemies 0, 1 and 2 are hit at the second, third and fourth. With 4, enemy 0 is hit at
        // the second, enemies 1 and 2 at the third, and enemy 3 at the fourth.
        if(scrBtl.isAliveEnemy(0)){
            if(scrBtl.AppearEnemyNum==3 || scrBtl.AppearEnemyNum==4){
                SendSplitDamage(scrBtl.Enemy[0],splitDamage);
            }
        }
        yield return new WaitForSeconds(delay);
        ExecFireShot(2);
        ExecFireShot(6);
        ExecFireShot(10);
        if(scrBtl.isAliveEnemy(0)){
            if(scrBtl.AppearEnemyNum==1 || scrBtl.AppearEnemyNum==2){
               SendSplitDamage(scrBtl.Enemy[0],splitDamage);
            }
        }
        if(scrBtl.isAliveEnemy(1)){
            if(scrBtl.AppearEnemyNum==3 || scrBtl.AppearEnemyNum==4){
                SendSplitDamage(scrBtl.Enemy[1],splitDamage);
            }
        }
        if(scrBtl.isAliveEnemy(2)){
            if(scrBtl.AppearEnemyNum==4){
                SendSplitDamage(scrBtl.Enemy[2],splitDamage);
            }
        }
        yield return new WaitForSeconds(delay);
        ExecFireShot(3);
        ExecFireShot(7);
        ExecFireShot(11);
        if(scrBtl.isAliveEnemy(1)){
            if(scrBtl.AppearEnemyNum==2){
                SendSplitDamage(scrBtl.Enemy[1],splitDamage);
            }
        }
        if(scrBtl.isAliveEnemy(2)){
            if(scrBtl.AppearEnemyNum==3){
                SendSplitDamage(scrBtl.Enemy[2],splitDamage);
            }
        }
        if(scrBtl.isAliveEnemy(3)){
            if(scrBtl.AppearEnemyNum==4){
                SendSplitDamage(scrBtl.Enemy[3],splitDamage);
            }
        }
        // Together with the next wait, this gives 1.4 s after the last column before EndAttack.
        yield return new WaitForSeconds(delay);
        
        
        yield return new WaitForSeconds(1f);
        scrMyChar.EndAttack();
    }
    
    private void SendSplitDamage(GameObject target, int splitDamage)
    {
        // Example: split 30, roll 100 and ratio 80 give 30*100*80/100/100 = 24; a result of zero
        // or less becomes 1.
        int ratio=scrBtlUtil.DamageRatioByLevelDistance(target.GetComponent<EnemyBase>().Level,scrMain.Level,true);
        int dmg=splitDamage*Random.Range(90,110)*ratio/100/100;
        if(dmg<=0){dmg=1;}
        Debug.Log("Chocola blade damage:" + dmg + " split:" + splitDamage + " ratio:" + ratio);
        target.SendMessage("ReceiveDamage",dmg);
    }
    
    
    private void ExecFireShot(int no)
    {
        Transform found=ParentWeapon.FindChild(ShotPrefab.name+no.ToString());
        GameObject g=found ? found.gameObject : null;
        if(!g){
            InstantiateChocolaBlade(no);
            // A destroyed blade is recreated under its indexed name and then looked up again.
            g=ParentWeapon.FindChild(ShotPrefab.name+no.ToString()).gameObject;
        }
        g.SetActive(true);
        // A fresh data object with zero damage means launching a blade deals nothing; damage comes
        // only from SendSplitDamage.
        AttackWeaponData atkwpn=new AttackWeaponData(null,null,0,Vector3.zero);
        atkwpn.GoalPos=g.transform.position;
        atkwpn.Damage=0;
        atkwpn.FinalShot=false;
        // The parent's localPosition is saved and restored around StartShot, so the parent ends
        // where it was whatever StartShot does.
        Vector3 backup=transform.parent.localPosition;
        g.transform.FindChild("1").gameObject.SendMessage("StartShot",atkwpn);
        transform.parent.localPosition=backup;
    }
    
}

/*
 * Fires twelve shots at once from a 4x3 grid of pooled shot objects, with each grid row tied to a
 * target that depends on how many enemies are present. SetupForMyChar pre-creates the twelve
 * objects, named ShotPrefab.name plus 0 to 11, inactive under the Weapon transform. ExecFireShot
 * finds a cell's object by that name, recreates it if it is missing, and reactivates it. Damage is
 * split twelve ways, and finalCheck marks only the first shot of a volley as FinalShot.
 */
using UnityEngine;
using System.Collections;

public class CmdCherryMochi : CmdContinuous
{
    
    private bool finalCheck;
    private Transform ParentWeapon;

    public override void SetupForMyChar(GameObject callItem)
    {
        base.SetupForMyChar(callItem);
        
        ParentWeapon=transform.root.FindChild("Game/Battle/Weapon");
        
        
        // Index i matches no = y*4+x in ExecFireShot, so each grid cell reuses the object named
        // for it.
        for(int i=0;i<12;i++){
            GameObject g=(GameObject)Instantiate(ShotPrefab);
            g.name=ShotPrefab.name+i.ToString();
            Vector3 pos=g.transform.localPosition;
            // localPosition is read before parenting and written back after, so the prefab keeps
            // its authored offset under the new parent.
            g.transform.parent=ParentWeapon;
            g.transform.localPosition=pos;
            g.transform.FindChild("1").gameObject.SendMessage("SetRandomSprite");
            g.SetActive(false);
        }
        
        
    }
    
    protected override void FireShot(AttackWeaponData atkwpn)
    {
        StartCoroutine(FireShotProcess(atkwpn));
    }
    
    protected override IEnumerator FireShotProcess(AttackWeaponData atkwpn)
    {
        finalCheck=false;
        
        int splitDamage;
        if(isMyCharCommand){
            // Example: BaseDamage 240 with bonus 0 gives 20 per shot; enemy commands skip the
            // status bonus.
            splitDamage=BaseDamage*(100+scrStat.StatusAttackBonus)/100/12;
            Debug.Log("Split Damage:" + splitDamage + "*12 :" + BaseDamage + ", status bonus:" + scrStat.StatusAttackBonus);
        }
        else{
            splitDamage=BaseDamage/12;
        }
        
        // Rows are y 0 (highest), 1 and 2, and a null target leaves that row's shots without a
        // GoalObj. With four enemies the middle row is split, two shots to enemy 0 and two to
        // enemy 3. Any enemy count outside 1 to 4 fires nothing.
        switch(scrBtl.AppearEnemyNum){
        case 1:
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, null, i, 0 );
            }
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[0], i, 1 );
            }
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, null, i, 2 );
            }
            break;
        case 2:
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, null, i, 0 );
            }
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[0], i, 1 );
            }
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[1], i, 2 );
            }
            break;
        case 3:
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[1], i, 0 );
            }
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[0], i, 1 );
            }
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[2], i, 2 );
            }
            break;
        case 4:
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[2], i, 0 );
            }
            ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[0], 0, 1 );
            ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[0], 1, 1 );
            ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[3], 2, 1 );
            ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[3], 3, 1 );
            for(int i=0;i<4;i++){
                ExecFireShot( atkwpn,splitDamage, scrBtl.Enemy[1], i, 2 );
            }
            break;
        
        }
        // All twelve shots start in the same frame, and this single yield ends the coroutine one
        // frame later.
        yield return null;
    }
    
    
    private void ExecFireShot(AttackWeaponData atkwpn, int splitDamage, GameObject tgt, int x, int y)
    {
        // Cell index from column x (0 to 3) and row y (0 to 2); for example, x=2, y=1 gives 6.
        int no=y*4+x;
        Transform found=ParentWeapon.FindChild(ShotPrefab.name+no.ToString());
        GameObject g=found ? found.gameObject : null;
        if(!g){
            g=(GameObject)Instantiate(ShotPrefab);
            g.name=ShotPrefab.name+no.ToString();
            g.transform.parent=ParentWeapon;
            g.transform.FindChild("1").gameObject.SendMessage("SetRandomSprite");
        }
        else{
            g.SetActive(true);
        }
        
        
        atkwpn.GoalObj=tgt;
        atkwpn.Damage=splitDamage*Random.Range(90,110)/100;
        // Columns start at x offsets -0.26, -0.12, 0.02 and 0.16, and rows at y 0.24, 0 and -0.24.
        // The goal adds the row's y, so each row travels on its own line.
        atkwpn.StartOffset.x=-0.26f+x*0.14f;
        atkwpn.StartOffset.y=0.24f-y*0.24f;
        atkwpn.GoalPos=atkwpn.StartObj.transform.position+new Vector3(RandomGoalRange.x,RandomGoalRange.y+atkwpn.StartOffset.y,0f);
        // The first call after FireShotProcess resets finalCheck receives FinalShot; all later
        // calls do not.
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

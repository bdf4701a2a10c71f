/*
 * Single-shot command whose damage ignores stats and level. Setup for either side sets BaseDamage
 * to DamageRatio, and FireShot sends one FinalShot with exactly that amount at GoalObj's current
 * position.
 */
using UnityEngine;

public class CmdFixedDamage : CommandBase
{

    public override void SetupForMyChar(GameObject callItem)
    {
        base.SetupForMyChar(callItem);
        BaseDamage=DamageRatio;
    }
    
    public override void SetupForEnemy(Transform pr)
    {
        base.SetupForEnemy(pr);
        BaseDamage=DamageRatio;
    }
    
    protected override void FireShot(AttackWeaponData atkwpn)
    {
        GameObject shot=(GameObject)Instantiate(ShotPrefab);
        atkwpn.StartOffset=AttackOffset;
        atkwpn.Damage=BaseDamage;
        atkwpn.GoalPos=atkwpn.GoalObj.transform.position;
        atkwpn.FinalShot=true;
        shot.transform.FindChild("1").gameObject.SendMessage("StartShot",atkwpn);
    }
    
}

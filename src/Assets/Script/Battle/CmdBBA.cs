/*
 * Plays an attack where a prefab slides right 0.3 units at 0.004 per frame, plays its child
 * animation and then runs the inherited shot volley. When the attack animation ends, it drifts up
 * 0.2 units and is destroyed. The bba field links the entry and exit coroutines.
 */
using UnityEngine;
using System.Collections;

public class CmdBBA : CmdContinuous
{
    
    private GameObject bba;
    
    protected override void FireShot(AttackWeaponData atkwpn)
    {
        StartCoroutine(StartBBA(atkwpn));
    }
    
    private IEnumerator StartBBA(AttackWeaponData atkwpn)
    {
        bba=(GameObject)Instantiate(Resources.Load("Game/Battle/Shot/BBA"));
        Vector3 pos=bba.transform.localPosition;
        bba.transform.parent=transform.root.FindChild("Game/Battle/Effect");
        
        float goalX=pos.x;
        pos.x-=0.3f;
        bba.transform.localPosition=pos;
        
        // 0.3 / 0.004 takes about 75 frames, and the loop stops once x reaches or passes goalX.
        while(pos.x<goalX){
            pos=bba.transform.localPosition;
            pos.x+=0.004f;
            bba.transform.localPosition=pos;
            yield return null;
        }
        bba.transform.FindChild("1").GetComponent<Animation>().Play();
        StartCoroutine(FireShotProcess(atkwpn));
    }
    
    
    public override void EndAttackAnim()
    {
        StartCoroutine(DisappearBBA());
        base.EndAttackAnim();
    }
    
    
    private IEnumerator DisappearBBA()
    {
        Vector3 pos=bba.transform.localPosition;
        float goalY=pos.y+0.2f;
        while(pos.y<goalY){
            pos=bba.transform.localPosition;
            pos.y+=0.004f;
            bba.transform.localPosition=pos;
            yield return null;
        }

        Destroy(bba);
    }
    
    
}

/*
 * Picks a random animation, steps toward the goal, then on arrival may halve or raise the damage
 * before sending it.
 */
using UnityEngine;
using System.Collections;

public class FueShot : ShotBase {
    protected override void StartShot(AttackWeaponData ad){
        if(GetComponent<Animator>()){
            GetComponent<Animator>().SetInteger("Num", Random.Range(0, 4));
        }
        base.StartShot(ad);
    }

    protected override IEnumerator MoveProcess(){
        // Stepping stops once no more than Speed is left; the snap below closes the gap and keeps
        // the parent's own z.
        while(Vector2.Distance(transform.parent.position, GoalPos) > Speed){
            Vector3 v = transform.parent.position;
            v += MoveDelta;
            transform.parent.position = v;
            yield return null;
        }
        Vector3 pos = GoalPos;
        pos.z = transform.parent.position.z;
        transform.parent.position = pos;
        if(GetComponent<Animator>()){
            // Random.Range with ints excludes 3. Offset 0 keeps the damage, 1 halves it and 2
            // multiplies it by 1.5, so 15 becomes 7 or 22.
            int Offset = Random.Range(0, 3);
            GetComponent<Animator>().SetInteger("Num", Offset);
            GetComponent<Animator>().SetBool("Hit", true);
            if(Offset == 1){
                // small
                Damage = Damage / 2;
            }else if(Offset == 2){
                // big
                Damage = Damage * 3 / 2;
            }
        }

        SendDamage();
    }
}

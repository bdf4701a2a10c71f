/*
 * Falls, speeding up, to the goal height, hovers, and when tapped flies to the target's child "1",
 * where its Damage is sent negated. TapProcess sets the shared toMyChar flag, which MoveProcess
 * reads to hand over to MoveGoal.
 */
using UnityEngine;
using System.Collections;

public class HealBase : ShotBase {
    public float DisappearTime = 5.0f;
    public int RandomSpriteNum = 0;     // Healのバリエーション

    bool toMyChar = false;
    Vector3 targetPos;
    float localZ;

    protected override void StartShot(AttackWeaponData ad){
        Vector3 pos = ad.GoalPos;
        // Kept so the goal and the later z fix stay at the parent's starting depth.
        localZ = transform.parent.position.z;
        pos.z = localZ;

        base.StartShot(ad);

        targetPos = ad.GoalObj.transform.FindChild("1").position;
        GoalPos = pos;
        // Per-frame step: distance 2 at Speed 0.5 gives 4 steps of a quarter of the offset each,
        // with z zeroed.
        MoveTime = Vector2.Distance(transform.parent.position, GoalPos) / Speed;
        MoveDelta = (GoalPos - transform.parent.position) / MoveTime;
        MoveDelta.z = 0;
        // Three variants pick 0 to 2; below 2 the animator is left alone.
        if(RandomSpriteNum >= 2 && GetComponent<Animator>()){
            GetComponent<Animator>().SetInteger("Random", Random.Range(0, RandomSpriteNum));
        }
    }

    protected override IEnumerator MoveProcess(){
        toMyChar = false;
        StartCoroutine(TapProcess());
        while(transform.parent.position.y > GoalPos.y){
            Vector3 v = transform.parent.position;
            v += MoveDelta;
            transform.parent.position = v;
            // Each step is 5% longer than the last.
            MoveDelta *= 1.05f;
            if(toMyChar){
                // A tap during the fall: 7 becomes 10.
                Damage = Damage * 150 / 100;
                StartCoroutine(MoveGoal());
                yield break;
            }
            yield return null;
        }
        transform.parent.position = GoalPos;

        // Zを固定
        Vector3 pos = transform.parent.localPosition;
        pos.z = localZ;
        transform.parent.localPosition = pos;

        // 滞空~消失
        float elapseTime = 0.0f;
        GameObject tap = transform.FindChild("tap").gameObject;
        // Only a tap ends the hover. "tap" appears 3 seconds before DisappearTime, and Hit is set
        // after it, but waiting goes on.
        while(!toMyChar){
            elapseTime += Time.deltaTime;
            if(elapseTime > DisappearTime - 3.0f && !tap.activeSelf){
                tap.SetActive(true);
            }
            if(elapseTime > DisappearTime && GetComponent<Animator>()){
                GetComponent<Animator>().SetBool("Hit", true);
            }
            yield return null;
        }
        StartCoroutine(MoveGoal());
    }
    IEnumerator MoveGoal(){
        GameObject tap = transform.FindChild("tap").gameObject;
        if(tap.activeSelf){
            tap.SetActive(false);
        }

        while (Vector2.Distance(transform.parent.position, targetPos) > 0.003f){
            // Closes 30% of the remaining gap each frame until it is within 0.003.
            transform.parent.position += (targetPos - transform.parent.position) * 0.3f;
            yield return null;
        }

        if(GetComponent<Animator>()){
            GetComponent<Animator>().SetBool("Hit", true);
        }

        Damage = -Damage;
        SendDamage();
    }

    IEnumerator TapProcess(){
        while(true){
            // Counts only a tap whose first game hit is this object's own BoxCollider2D.
            if(input.isTap && input.FirstHitGame && input.FirstHitGame.collider.GetInstanceID() == GetComponent<BoxCollider2D>().GetInstanceID()){
                toMyChar = true;
                yield break;
            }
            yield return null;
        }
    }
}

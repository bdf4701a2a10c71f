using UnityEngine;
using System.Collections;

public class AliveShot : ShotBase {
    public bool StrongWithManyEnemy = false;
    public int IncreaseRatio = 20;     // 　何匹増えたらいくつ増えるのかの指標、　デフォルトは20％

    protected override void SendDamage(){
        if(!GoalObj){
            return;
        }
        int Resist = transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>().DamageRatioByAliveEnemy(StrongWithManyEnemy, IncreaseRatio);
        GoalObj.SendMessage("ReceiveDamage", Damage * Resist / 100);
    }
}

public class CreamyWaveShot : SlowShot {
    protected override void SendDamage(){
        if(!GoalObj){
            return;
        }
        int EnemyLv = GoalObj.GetComponent<EnemyBase>().Level;
        int MyCharLv = transform.root.GetComponent<main>().Level;
        int Resist = transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>().DamageRatioByLevelDistance(EnemyLv, MyCharLv, false);

        GoalObj.SendMessage("ReceiveDamage", Damage * Resist / 100);
    }
}

public class FueShot : ShotBase {
    protected override void StartShot(AttackWeaponData ad){
        if(GetComponent<Animator>()){
            GetComponent<Animator>().SetInteger("Num", Random.Range(0, 4));
        }
        base.StartShot(ad);
    }

    protected override IEnumerator MoveProcess(){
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

public class HealBase : ShotBase {
    public float DisappearTime = 5.0f;
    public int RandomSpriteNum = 0;     // Healのバリエーション

    bool toMyChar = false;
    Vector3 targetPos;
    float localZ;

    protected override void StartShot(AttackWeaponData ad){
        Vector3 pos = ad.GoalPos;
        localZ = transform.parent.position.z;
        pos.z = localZ;

        base.StartShot(ad);

        targetPos = ad.GoalObj.transform.FindChild("1").position;
        GoalPos = pos;
        MoveTime = Vector2.Distance(transform.parent.position, GoalPos) / Speed;
        MoveDelta = (GoalPos - transform.parent.position) / MoveTime;
        MoveDelta.z = 0;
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
            MoveDelta *= 1.05f;
            if(toMyChar){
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
            if(input.isTap && input.FirstHitGame && input.FirstHitGame.collider.GetInstanceID() == GetComponent<BoxCollider2D>().GetInstanceID()){
                toMyChar = true;
                yield break;
            }
            yield return null;
        }
    }
}

public class IchigoShot : ShotBase {
    protected override IEnumerator MoveProcess(){
        GameObject Smoke = (GameObject)Instantiate(Resources.Load("Game/Battle/Shot/ShotSmoke"));
        Vector3 pos = Smoke.transform.localPosition;

        Smoke.transform.parent = transform;
        Smoke.transform.localPosition = pos;
        Smoke.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

        float StartX = transform.position.x;

        while(transform.parent.position.x < GoalPos.x){
            pos = transform.parent.position;
            pos += MoveDelta;
            transform.parent.position = pos;
            MoveDelta *= 1.05f;

            pos = Smoke.transform.position;
            pos.x = (transform.position.x + StartX) * 0.5f;
            pos.y = transform.position.y;
            Smoke.transform.position = pos;

            float deltaDistance = Mathf.Abs(transform.position.x - StartX);

            pos = Smoke.transform.localScale;
            pos.x = deltaDistance / 0.6f;
            pos.y = 1.0f / pos.x;

            if(pos.y > 1.2f){
                pos.y = 1.2f;
            }
            if(pos.y < 0.0f){
                pos.y = 0.0f;
            }
            Smoke.transform.localScale = pos;

            yield return null;
        }
        transform.parent.position = GoalPos;
        Destroy(Smoke);

        // 当たった
        if(GetComponent<Animator>()){
            GetComponent<Animator>().SetBool("Hit", true);
        }

        SendDamage();
    }
}

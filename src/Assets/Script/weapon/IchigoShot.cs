/*
 * Moves the shot right, faster each frame, while a smoke trail stretches from the start to the
 * shot. The trail is removed on arrival, then Hit is set and the damage is sent.
 */
using UnityEngine;
using System.Collections;

public class IchigoShot : ShotBase {
    protected override IEnumerator MoveProcess(){
        GameObject Smoke = (GameObject)Instantiate(Resources.Load("Game/Battle/Shot/ShotSmoke"));
        Vector3 pos = Smoke.transform.localPosition;

        Smoke.transform.parent = transform;
        Smoke.transform.localPosition = pos;
        // The trail starts with zero width.
        Smoke.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

        float StartX = transform.position.x;

        // Runs until the parent passes the goal's x; each step is 5% longer.
        while(transform.parent.position.x < GoalPos.x){
            pos = transform.parent.position;
            pos += MoveDelta;
            transform.parent.position = pos;
            MoveDelta *= 1.05f;

            pos = Smoke.transform.position;
            // The trail's centre sits midway between the start and the shot.
            pos.x = (transform.position.x + StartX) * 0.5f;
            pos.y = transform.position.y;
            Smoke.transform.position = pos;

            float deltaDistance = Mathf.Abs(transform.position.x - StartX);

            pos = Smoke.transform.localScale;
            pos.x = deltaDistance / 0.6f;
            // Width is the distance over 0.6, and height is its inverse, capped at 1.2: 0.3 gives
            // 0.5 by 1.2 (not 2), 1.2 gives 2 by 0.5, and a zero distance's infinite height is
            // capped too.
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

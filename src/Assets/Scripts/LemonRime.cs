/*
 * Drifts the parent object across to the opposite side at a random per-frame speed, sinking
 * slightly, and destroys it on arrival.
 */
using System.Collections;
using UnityEngine;

public class LemonRime : MonoBehaviour {
    Vector3 MoveDelta;
    float GoalX;
    void Start() {
        StartCoroutine(MoveProcess());
    }
    IEnumerator MoveProcess() {
        Vector3 pos = transform.parent.localPosition;
        // Starting right of zero, e.g. x = 0.5, it moves left toward -1.8.
        if(pos.x > 0) {
            MoveDelta.x = Random.Range(-0.004f, -0.001f);
            GoalX = -1.8f;
        } else {
            MoveDelta.x = Random.Range(0.001f, 0.004f);
            GoalX = 1.8f;
        }
        MoveDelta.y = Random.Range(-0.0001f, -0.0006f);
        MoveDelta.z = 0.0f;
        while(true) {
            pos = transform.parent.localPosition;
            pos += MoveDelta;
            // close to Goal Position
            if(MoveDelta.x > 0.0f && pos.x > GoalX) break;
            if(MoveDelta.x < 0.0f && pos.x < GoalX) break;

            transform.parent.localPosition = pos;
            yield return null;
        }
        // Reached only once the next step would pass GoalX; that step is never applied.
        Destroy(transform.parent.gameObject);
    }
}

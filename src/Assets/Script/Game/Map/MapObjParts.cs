/*
 * Reacts to trigger hits on map parts. Two path segments from different paths that touch ask
 * WorldBase to place a "MileStone" where they cross; Path0 and Path3 are excluded. Any other part
 * destroys itself when it touches mission, hit-check or path colliders.
 */
using UnityEngine;

public class MapObjParts : MonoBehaviour
{
	// Event.

	void OnTriggerEnter2D(Collider2D c)
	{
		if(gameObject.tag == "PathHitCheck") {
			// Path on Path-parts.
			if(c.tag == "PathHitCheck"	// hit point 
			&& (gameObject.name != "Path0")	// exclude
			&& (gameObject.name != "Path3")	// exclude
			&& (transform.parent.gameObject.GetInstanceID() != c.transform.parent.gameObject.GetInstanceID())	// not same parts.
			) {
				// The midpoint of (1,0) and (3,2) is (2,1).
				float x = (transform.position.x + c.transform.position.x) * 0.5f;
				float y = (transform.position.y + c.transform.position.y) * 0.5f;
				transform.parent.parent.parent.GetComponent<WorldBase>().GenerateMapObj("MileStone", x, y, 0.4f, 0.4f);
			}

		} else {
			// Other hit collider.
			if(c.tag == "Mission" || c.tag == "HitCheck" || c.tag == "PathHitCheck") {
				Destroy(transform.gameObject);
			}
		}
	}

	void OnCollisionEnter2D(Collision2D c)
	{

	}

}

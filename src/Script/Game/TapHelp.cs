/*
 * Destroys its own object once a tap or press hits the collider registered by SetupTapHelp, using
 * the game-camera hit or the current hit as checkGameCamera selects.
 */
using UnityEngine;

public class TapHelp : MonoBehaviour
{
	public bool checkGameCamera = false;
	
	private int insID;
	
	public void SetupTapHelp(GameObject g)
	{
		insID = g.GetComponent<BoxCollider2D>().GetInstanceID();
	}
	
	private void Update()
	{
		if(input.isTap || input.isPress){
			if(checkGameCamera && input.FirstHitGame        && input.FirstHitGame.collider.GetInstanceID() == insID
			 || !checkGameCamera && input.CurrentHit        && input.CurrentHit.collider.GetInstanceID() == insID
			){
				
				Destroy(gameObject);
				return;
			}
		}
	}
}

/*
 * Flies a piece from a puzzle-camera position to a named UI target, then credits it. StartFlying
 * maps the start point into UI space, finds the goal and direction, and starts MoveProcess.
 * MoveProcess eases the piece in with a curving drift, snaps its y, calls the AddAmount hook that
 * subclasses override, and sets the Animator's arrival flag. Some piece names then stop; others
 * keep drifting.
 */
using UnityEngine;
using System.Collections;

public class FlyingPiece : MonoBehaviour
{
		public string Destination = null;
		private Vector3 MoveDelta;
		protected Vector3 GoalPos;
		protected FlyingData Fdata;
		protected float moveSign = 1;
		
		public virtual void StartFlying(FlyingData fd)
		{
				//move to ui camera position
				GetComponent<Animator>().SetBool("isArrived", false);
			
				Fdata = fd;
			
				Vector3 target;
				// Projecting through the puzzle camera to screen space and back through the UI
				// camera keeps the piece at the same spot on screen. Local z is then zeroed.
				Camera cam = transform.root.FindChild("PuzzleCameraPos/PuzzleCamera").camera;
				target = cam.WorldToScreenPoint(Fdata.StartPos);
				cam = transform.root.FindChild("UICameraPos/UICamera").camera;
				target = cam.ScreenToWorldPoint(target);
				transform.position = target;
				target = transform.localPosition;
				target.z = 0;
				transform.localPosition = target;
				
				GoalPos = transform.root.FindChild(Destination).position;
				GoalPos.z = transform.position.z;
				
				// moveSign is -1 when the goal lies below the start; it sets the kick and the pull
				// direction.
				if (GoalPos.y < Fdata.StartPos.y) {
					moveSign = -1;
				} else {
					moveSign = 1;
				}
		 		StartCoroutine(MoveProcess());
		}
		
		protected IEnumerator MoveProcess()
		{
				// The kick points away from the goal, and each frame adds 0.004 toward it. With
				// the goal above, y starts between -0.12 and -0.08, so the piece dips first and
				// then arcs up.
				MoveDelta.x = Random.Range(-0.01f, 0.01f);
				MoveDelta.y = Random.Range(0.08f, 0.12f )*-moveSign;
				
				MoveDelta.z = 0;

				while(true)
				{
						MoveDelta.y += 0.004f*moveSign;
					// After passing the goal's height the drift is cleared, and only the 8% easing
					// toward GoalPos remains.
					if ((moveSign<0 && transform.position.y < GoalPos.y)||
						(moveSign>0 && transform.position.y > GoalPos.y))
							MoveDelta = Vector3.zero;
						transform.position += (GoalPos - transform.position)*0.08f + MoveDelta;
					// Only x and y count, so a z offset cannot stop arrival.
					if (Vector2.Distance(transform.position, GoalPos) < 0.1f)
						break;
						yield return 0;
				}
				Vector3 pos = transform.position;
				pos.y = GoalPos.y;
				transform.position = pos;
			
				AddAmount();
				
				GetComponent<Animator>().SetBool("isArrived", true);
				
				//init MoveDelta
						//y:up<->down, x:right<->left
				if (transform.name == "FlyingCoin" || transform.name == "FlyingExp")
				{
						//multi piece go up
						MoveDelta.x = Random.Range(-0.02f, 0.02f);
						MoveDelta.y = Random.Range(0.04f, 0.08f )*-moveSign;
				} 
			else 
			{
						MoveDelta.x = Random.Range(-0.01f, 0.01f);
						MoveDelta.y = 0;
				}
				
				// These names stop at arrival. Others drift forever, and FlyingLife gets a tenth
				// of the pull.
				if (transform.name == "FlyingAttack" || transform.name == "FlyingWide" || transform.name == "FlyingSkill" || transform.name == "FlyingChange")
					yield break;
				
				while(true)
				{
						transform.position += MoveDelta;
				if (transform.name == "FlyingLife")	
					MoveDelta.y += 0.0004f*moveSign;
				else
						MoveDelta.y += 0.004f*moveSign;
			
				yield return 0;
				}
		}
		
		protected virtual void AddAmount()
		{
		}
		
		protected virtual void AddAmountDirect()
		{
		}
		
		private void DestroySelf()
		{
				Destroy(gameObject);
		}
		private void DestroyAnim()
		{
			// The object is renamed and deactivated rather than destroyed.
			gameObject.name += "(idle)";
			gameObject.SetActive(false);
		}
		
		private void DestroyParentAnim()
		{
			transform.parent.gameObject.name += "(idle)";
			transform.parent.gameObject.SetActive(false);
		}

}

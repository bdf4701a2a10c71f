/*
 * Base projectile: StartShot places the parent root at the shooter's child "1" plus offset, moves
 * it under Game/Battle/Weapon keeping its z, and computes a fixed per-frame step toward the goal.
 * It then runs the MoveProcess coroutine, which on arrival plays Hit and calls SendDamage.
 * Subclasses override MoveProcess, SendDamage or StartShot. DestroyParent or InActiveParent ends
 * the shot, and on the final shot tells the shooter EndAttack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShotBase : MonoBehaviour {

	// common parameter (you set on prefab editor)
	public float Speed = 0.008f;
	public float SpeedRandom;
	public int SpriteRandom;

	protected GameObject StartObj;
	protected GameObject GoalObj;
	protected bool FinalShot; // "attack complete" notice on weapon Destroy();

	protected Vector3 MoveDelta;
	protected Vector3 GoalPos;
	protected int Damage; // weapon spec (if you use collider for affect damage, you don't needs this) 
	protected float MoveTime;

	protected virtual void StartShot(AttackWeaponData ad){
		// WeaponObj Root position
		float axis = transform.parent.localPosition.z;
		transform.parent.position = ad.StartObj.transform.FindChild("1").position + ad.StartOffset;
		
		// speed random
		if(SpeedRandom != 0.0f){
			// For example, Speed 0.008 with SpeedRandom 0.002 gives a speed between 0.006 and
			// 0.010.
			Speed = Random.Range(Speed-SpeedRandom, Speed+SpeedRandom);
		}
		
		// setup move parameter
		StartObj = ad.StartObj;
		if(ad.GoalObj){
			GoalObj = ad.GoalObj;
			GoalPos = ad.GoalObj.transform.FindChild("1").position;
		}else{
			GoalPos = ad.GoalPos;
		}
		
		// weapon root
		transform.parent.parent = GameObject.Find("Main").transform.FindChild("Game/Battle/Weapon");
		Vector3 vec = transform.parent.localPosition;
		vec.z = axis;
		transform.parent.localPosition = vec;
		
		// The goal gets the same z as the shot, so only x and y drive the motion.
		GoalPos.z = axis; // Fix destination as same distance
		
		// setup data
		Damage = ad.Damage;
		// MoveTime counts frames: a distance of 0.8 at Speed 0.008 is 100 frames, and MoveDelta is
		// one hundredth of the offset.
		MoveTime = Vector2.Distance(transform.parent.position, GoalPos) / Speed;
		MoveDelta = (GoalPos - transform.parent.position) / MoveTime;
		MoveDelta.z = 0.0f;

		FinalShot = ad.FinalShot;
		
		// sprite random
		SetRandomSprite();
		
		StartCoroutine(MoveProcess());
	}

	protected void SetRandomSprite(){
		// Animators only get a variant when at least two exist; the pick is 0 to SpriteRandom-1.
		if(SpriteRandom >= 2){
			int rand = Random.Range(0, SpriteRandom);
			gameObject.transform.GetComponent<Animator>().SetInteger("Random", rand);
		}	
	}
	
	protected virtual IEnumerator MoveProcess(){
		
		Vector3 pos;
		// Stops once within one step of the goal, then snaps exactly onto it, so the last partial
		// step is never overshot.
		while( Vector2.Distance(transform.parent.position, GoalPos) > Speed ){
			pos = transform.parent.position;
			pos += MoveDelta;
			transform.parent.position = pos;
			yield return null;
		}
		
		pos = GoalPos;
		pos.z = transform.parent.position.z;
		transform.parent.position = pos;
		
		if(GetComponent<Animator>()){
			GetComponent<Animator>().SetBool("Hit",true);
		}

		SendDamage();
		
	}

	protected virtual void SendDamage(){

		if(GoalObj){	
			GoalObj.SendMessage("ReceiveDamage",Damage);
		}

	}
	
	void SetGoalObj(GameObject g){
		GoalObj = g;
	}
	
	protected void DestroyParent(){
		if(FinalShot)StartObj.SendMessage("EndAttack");
		Destroy(transform.parent.gameObject);
	}
	
	/// <summary>
	/// Like DestroyParent, but the root is deactivated rather than destroyed.
	/// </summary>
	void InActiveParent(){

		if(FinalShot){
			Debug.Log("Tarminate from DestroyParent():"+transform.parent.name);
			StartObj.SendMessage("EndAttack");
		}

		transform.parent.gameObject.SetActive(false);
	}

}

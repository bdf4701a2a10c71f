/*
 * Flies a needle projectile in two phases by moving its parent. It first eases toward the spread
 * point given in StartOffset, then waits until SetFireFlag is called before flying straight at the
 * goal. On arrival it snaps to the goal, sets the Hit animation, optionally spawns a Slash effect
 * and calls SendDamage. SetFireFlag and SetKataki are private, so outside code can reach them only
 * through Unity messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Needle : ShotBase {

	Vector3 SpreadGoal;
	bool isFire;
	bool isKataki;

	protected override void StartShot(AttackWeaponData ad){
		// speed random
		if(SpeedRandom != 0.0f){
			// Picks a speed anywhere in Speed ± SpeedRandom, for example 0.15 to 0.25 for 0.2 ±
			// 0.05.
			Speed = Random.Range(Speed-SpeedRandom, Speed+SpeedRandom);
		}

		StartObj = ad.StartObj;
		SpreadGoal = ad.StartOffset;
		if(ad.GoalObj){
			GoalObj = ad.GoalObj;
			// Aims at the goal's child "1" rather than at the goal's origin.
			GoalPos = ad.GoalObj.transform.FindChild("1").position;
		}else{
			GoalPos = ad.GoalPos;
		}

		// weapon root
		float axis = transform.parent.localPosition.z;
		transform.parent.parent = GameObject.Find("Main").transform.FindChild("Game/Battle/Weapon");
		Vector3 vec = transform.parent.localPosition;
		vec.z = axis;
		transform.parent.localPosition = vec;

		// setup data
		Damage = ad.Damage;
		FinalShot = ad.FinalShot;
		
		// sprite random
		SetRandomSprite();
		
		StartCoroutine(MoveProcess());
	}

	protected override IEnumerator MoveProcess(){

		// catch frame
		Vector3 pos = transform.parent.position;
		while( Vector2.Distance(transform.parent.position, SpreadGoal) > 0.01f ){
			pos = transform.parent.position;
			float axisZ = pos.z;
			// Covers 5% of the remaining distance each frame with z held fixed, until it is within
			// 0.01 in the XY plane.
			pos += (SpreadGoal - pos) * 0.05f;
			pos.z = axisZ;
			transform.parent.position = pos;
			yield return null;
		}
		while(!isFire){
			yield return null;
		}
		
		int dir = Mathf.RoundToInt( Mathf.Atan2(GoalPos.y - pos.y, GoalPos.x - pos.x) * Mathf.Rad2Deg);
		transform.parent.rotation = Quaternion.AngleAxis(dir, Vector3.forward);
		// MoveTime is counted in frames, so each frame's step has length Speed. For a distance of
		// 2 at Speed 0.25 that is 8 frames of 0.25.
		MoveTime = Vector2.Distance(transform.parent.position, GoalPos) / Speed;
		MoveDelta = (GoalPos - transform.parent.position) / MoveTime;
		MoveDelta.z = 0.0f;
		
		// Stops once within one step of the goal, then snaps onto it below.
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

		if(isKataki){
			GameObject g = (GameObject)Instantiate( Resources.Load("Game/Battle/Effect/Slash"));
			g.transform.parent = transform.root.FindChild("Game/Battle/Effect");
			g.transform.position = transform.position;
			pos = g.transform.localPosition;
			pos.z = 0.0f;
			g.transform.localPosition = pos;
		}

		SendDamage();

	}

	void SetKataki(){
		isKataki = true;	
	}

	void SetFireFlag(){
		isFire = true;
	}

}

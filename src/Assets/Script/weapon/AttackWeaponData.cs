/*
 * Carries a shot's start and target objects, damage and start offset; callers set GoalPos and
 * FinalShot themselves.
 */
using UnityEngine;

public class AttackWeaponData {

	public GameObject StartObj;
	public GameObject GoalObj;
	public Vector3 GoalPos;
	public int Damage;
	public Vector3 StartOffset;
	public bool FinalShot;
	
	// for GoalObj
	public AttackWeaponData(GameObject start, GameObject goal, int dmg, Vector3 ofs){
		StartObj = start;
		GoalObj = goal;
		Damage = dmg;
		StartOffset = ofs;

	}

}

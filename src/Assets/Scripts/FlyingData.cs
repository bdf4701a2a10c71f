/*
 * Carries a flying piece's start position, combo, disappeared-piece count, code and enemy bonus,
 * assigned in constructor order.
 */
using UnityEngine;

public class FlyingData {

	public Vector3 StartPos;
	public int Combo;
	public int TotalDissappearPiece;
	public int Code;
	public int EnemyBonus;
	
	public FlyingData(Vector3 p, int c, int t, int d, int e){
		StartPos = p;
		Combo = c;
		TotalDissappearPiece = t;
		Code = d;
		EnemyBonus = e;
	}
}

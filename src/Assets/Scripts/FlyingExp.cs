/*
 * Grants experience when a flying piece arrives. Pieces with an enemy bonus skip the base launch:
 * their start point is projected from the game camera into UI space, and Update drifts them until
 * the upward step decays.
 */
using UnityEngine;

public class FlyingExp : FlyingPiece {
	
	private Vector2 Delta;
	protected override void AddAmount()
	{
		int baseAmount;
		if(Fdata.EnemyBonus > 0){
			baseAmount = Fdata.EnemyBonus;
		}else{
			main Main = transform.root.GetComponent<main>();
			GrowData scrGrowData = transform.root.GetComponent<GrowData>();
			// Combo scales in tenths: with combo 5, 20 exp becomes 20*15/10 = 30.
			baseAmount = scrGrowData.PieceExp(Main.Level) * (10+Fdata.Combo) / 10;
		}
		baseAmount = baseAmount * transform.root.FindChild("Game/Battle/Status").GetComponent<Status>().BoostExpRatio() / 100;
		// The integer upper bound is exclusive, so the multiplier is 100 to 119 percent.
		baseAmount = baseAmount * UnityEngine.Random.Range(100, 120)/100;
		transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>().AddExp(baseAmount);
	}
	
	void Update()
	{
		// Each frame removes 0.004 from the step, so a start of 0.1 drifts for about 25 frames.
		if(Delta.y > 0){

			Vector3 p = transform.position;
			p += (Vector3)Delta;
			transform.position = p;
			Delta.y -= 0.004f;
		}
	}	
	
	public override void StartFlying(FlyingData fd){
		if(fd.EnemyBonus > 0){

			StartExpFlying(fd);
		}else{
			base.StartFlying(fd);
		}
	}
	
	private void StartExpFlying(FlyingData fd){
		Fdata = fd;
		
		
		Delta.x = UnityEngine.Random.Range(-0.02f, 0.02f);
		Delta.y = UnityEngine.Random.Range(0.1f, 0.2f);
		
		Vector3 p;
		// Passing through screen space places the UI piece over the point in the game world.
		Camera cam = transform.root.FindChild("GameCameraPos/GameCamera").camera;
		p = cam.WorldToScreenPoint(Fdata.StartPos);
		cam = transform.root.FindChild("UICameraPos/UICamera").camera;
		p = cam.ScreenToWorldPoint(p);
		
		transform.position = p;
		p = transform.localPosition; p.z = 0;
		transform.localPosition = p;
		
		
		GoalPos =transform.root.FindChild(Destination).position;
		GoalPos.z = transform.position.z;
		
		if(GoalPos.y < Fdata.StartPos.y)moveSign = -1;
		else moveSign = 1;
		StartCoroutine(MoveProcess());		
	}

}

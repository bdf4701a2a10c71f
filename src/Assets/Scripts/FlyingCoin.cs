/*
 * A coin piece whose AddAmount works out a payout and adds it to Coin and TotalCoin, then redraws
 * the coin display. The payout is an enemy bonus or the world's per-piece coin scaled by combo,
 * then scaled by the boost ratio and a random 100–119%. Enemy-bonus coins launch on their own
 * path: they are placed in UI space and given a random upward hop before the inherited move
 * coroutine runs.
 */
using UnityEngine;

public class FlyingCoin : FlyingPiece {
	
	private Vector2 Delta;
	
	protected override void AddAmount(){
		main Main = transform.root.GetComponent<main>();
		int baseBonus;
		GrowData scrGrowData = transform.root.GetComponent<GrowData>();		
		if(Fdata.EnemyBonus > 0){
			baseBonus = Fdata.EnemyBonus;
		}else{
			// Combo adds 10% per step using integer division; PieceCoin 50 with Combo 5 gives
			// 50*15/10 = 75.
			baseBonus = scrGrowData.PieceCoin(main.CurrentWorld) * (10+Fdata.Combo) / 10;
		}
		baseBonus = baseBonus * transform.root.FindChild("Game/Battle/Status").GetComponent<Status>().BoostCoinRatio() / 100;
		// The int Random.Range excludes 120, so the factor is 1.00 to 1.19; 75 at 110 gives 82
		// after truncation.
		baseBonus = baseBonus * UnityEngine.Random.Range(100, 120)/100; 
		Main.Coin += baseBonus;
		Main.TotalCoin += baseBonus;
		if(Fdata.EnemyBonus > 0){
			transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchieveTotalCoin();
		}
		
		transform.root.FindChild("UICameraPos/UI/Coin").GetComponent<DrawNumber>().DrawNumSprite(Main.Coin);
					
	}
	
	void Update()
	{
		// The hop is frame-based: Delta.y drops 0.004 per frame, so a start of 0.1–0.2 rises for
		// about 25–50 frames, with a constant sideways drift.
		if(Delta.y > 0){

			Vector3 p = transform.position;
			p += (Vector3)Delta;
			transform.position = p;
			Delta.y -= 0.004f;
		}
	}
	
	public override void StartFlying(FlyingData fd){
		if(fd.EnemyBonus > 0){
			
			StartCoinFlying(fd);
		}else{
			base.StartFlying(fd);
		}
	}
	
	private void StartCoinFlying(FlyingData fd){

		Fdata = fd;
		
		
		Delta.x = UnityEngine.Random.Range(-0.02f, 0.02f);
		Delta.y = UnityEngine.Random.Range(0.1f, 0.2f);
		
		
		Vector3 p;
		Camera cam = transform.root.FindChild("GameCameraPos/GameCamera").camera;
		p = cam.WorldToScreenPoint(Fdata.StartPos);
		cam = transform.root.FindChild("UICameraPos/UICamera").camera;
		p = cam.ScreenToWorldPoint(p);
		
		transform.position = p;
		p = transform.localPosition; p.z = 0;
		transform.localPosition = p;
		
		
		// Keeps the goal on the coin's own z so the move stays in one plane.
		GoalPos =transform.root.FindChild(Destination).position;
		GoalPos.z = transform.position.z;
		
		// Records whether the flight goes down or up, for the move coroutine.
		if(GoalPos.y < Fdata.StartPos.y)moveSign = -1;
		else moveSign = 1;
		StartCoroutine(MoveProcess());
		
	}
}

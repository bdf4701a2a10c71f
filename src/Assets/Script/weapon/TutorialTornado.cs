/*
 * Tutorial hit that deals 9999 damage, resets the game data, redraws the coin, candy and level UI,
 * and marks the tutorial's enemy as dead.
 */
using UnityEngine;

public class TutorialTornado : TargetWarpShot {

	protected override void SendDamage(){
		
		if(GoalObj){
			
			GoalObj.SendMessage("ReceiveDamage", 9999);

			main main = transform.root.GetComponent<main>();
			// The language flag is saved across NewData and restored afterwards.
			bool jp = main.Japanese;
			main.NewData();
			main.RedrawCoinCandyLevel( transform.root.FindChild("UICameraPos/UI/Game") );
			main.Japanese = jp;
			
			transform.root.FindChild("Game").GetComponent<Tutorial>().TutorialEventDead = true;
		}
	}
	
	void SendDamageForAnime(){ // from animation
			SendDamage();
	}
	
}

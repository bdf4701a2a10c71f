/*
 * Shows the current combo as sprite digits under the child "Num/Num" and picks one of four tiers
 * (2–5, 6–14, 15–19, 20 and up), which sets both the Animator "Combo" integer and the digit
 * material. StartRating spawns a rating prefab at the same tiers and then hides the counter after
 * two seconds. A later DrawNum stops that pending hide.
 */
using UnityEngine;
using System.Collections;

public class ComboCounter : MonoBehaviour {

	
	
	public Material[] ComboColor;
	
	private DrawNumber Counter;	
	private Animator Anim;

	/// <summary>
	/// Finds the digit drawer and Animator on first use, since the fields start null.
	/// </summary>
	void SetupComboCounter() {
		gameObject.SetActive(true);
		Counter = transform.FindChild("Num/Num").GetComponent<DrawNumber>();
		Anim = transform.FindChild("Num/Num").GetComponent<Animator>();
	}
	
	
	public void DrawNum(int ComboNum)
	{
		if(!Counter){
			SetupComboCounter();
		}
		
		// Setup still runs for counts below 2, but nothing is drawn for them.
		if(ComboNum < 2){
			return;
		}
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		// Cancels a pending EndComboCounter, so a new combo within the two seconds keeps the
		// counter visible.
		StopAllCoroutines();
		
		Anim.SetTrigger("Add");
		
		if(ComboNum >= 20){
			Anim.SetInteger("Combo", 4);
			SetColor(3);
		}else if(ComboNum >= 15){
			Anim.SetInteger("Combo", 3);
			SetColor(2);
		}else if(ComboNum >= 6){
			Anim.SetInteger("Combo", 2);
			SetColor(1);
		}else{
			Anim.SetInteger("Combo", 1);
			SetColor(0);
		}
		
		Transform comboNum = transform.FindChild("Num");
		Vector3 p = comboNum.localPosition;
		// Shifts the number left by half a digit (0.08 wide) per extra digit to keep it centred;
		// for 123 with scale 1, x = -(3-1)*0.08*0.5 = -0.08.
		p.x = -(ComboNum.ToString().Length-1)*0.08f*0.5f * comboNum.FindChild("Num").localScale.x;
		comboNum.localPosition = p;

		Counter.DrawNumSprite(ComboNum);
	}
	private void SetColor(int matNum)
	{
		// Indexes ComboColor with 0 to 3, so the array needs four materials.
		foreach (Transform child in transform.FindChild("Num/Num")) 
		{
			child.GetComponent<SpriteRenderer>().material = ComboColor[matNum];
		}
	}

	public void StartRating(int ComboNum)
	{
		int Rank = 0;
		if(ComboNum >= 20){
			Rank = 3;
		}else if(ComboNum >= 15){
			Rank = 2;
		}else if(ComboNum >= 6){
			Rank = 1;
		}else if(ComboNum >= 2){
			Rank = 0;
		}else{
			return;
		}
		
		GameObject ratingObj = (GameObject)Instantiate(Resources.Load("Game/Puzzle/ComboRating"));
		// Saves the prefab's local position and restores it after reparenting to the counter's
		// parent.
		Vector3 p = ratingObj.transform.localPosition;
		ratingObj.transform.parent = transform.parent;		
		ratingObj.transform.localPosition = p;
		ratingObj.transform.FindChild("ComboRating").GetComponent<Animator>().SetInteger("Combo", Rank);
		
		// When the counter is hidden, only the Animator tier is reset, because there is nothing to
		// fade out.
		if(gameObject.activeSelf){
			StartCoroutine(EndComboCounter());
		}else{
			Anim.SetInteger("Combo", 0);
		}
	}
	
	private IEnumerator EndComboCounter()
	{
		yield return new WaitForSeconds(2f);
		
		Anim.SetInteger("Combo", 0);
		gameObject.SetActive(false);

	}

}

/*
 * Switches the game between Japanese and English when this object's collider is tapped. The
 * setting is stored on the root main component, a save is flagged, and the setting is copied into
 * Animator parameters.
 */
using UnityEngine;

public class Language : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{
		// NoAnim is true here, so the starting language shows without a transition.
		this.Redraw (true);
	}


	// Update is called once per frame
	void Update () 
	{
		// Taps are ignored while a dialog is open.
		if (main.isDialog)
			return;
		
		if(input.isTap && input.FirstHit && input.FirstHit.collider.GetInstanceID ()==GetComponent <Collider2D>().GetInstanceID ())
		{
			Animator anim = GetComponent <Animator>();
			if(anim.GetBool ("Japanese"))
			{
				transform.root.GetComponent <main>().Japanese = false;
			}
			else
			{
				transform.root.GetComponent <main>().Japanese = true;
			}
			main.ReserveSave = true;	
			this.Redraw(false);
		}	
	}
	public void Redraw(bool NoAnim)
	{
		GetComponent <Animator>().SetBool ("NoAnim",NoAnim);
		if(transform.root.GetComponent <main>().Japanese) 
		{
			GetComponent <Animator>().SetBool ("Japanese",true);	
		}
		else
		{
			GetComponent <Animator>().SetBool ("Japanese",false);
		}	
	}
}

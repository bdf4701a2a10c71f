/*
 * Moves this popup under the given parent at local x and y of 0. It then plays the animation of
 * the JP or EN child that matches the language setting and hides the other child.
 */
using UnityEngine;

public class PopUpInfo : MonoBehaviour 
{
	public void StartPopUpInfo(Transform parent)
	{
		// Setting the parent keeps the world position, so the old local z is saved first and put
		// back afterwards.
		float z = transform.localPosition.z;
		transform.parent = parent;
		Vector3 pos = transform.localPosition;
		pos.x = 0;
		pos.y = 0;
		pos.z = z;
		transform.localPosition = pos;
		if(transform.root.GetComponent <main>().Japanese)
		{
			transform.FindChild("JP").GetComponent <Animation>().Play ();	
			transform.FindChild("EN").gameObject.SetActive (false);
		}
		else
		{
			transform.FindChild("JP").gameObject.SetActive (false);	
			transform.FindChild("EN").GetComponent <Animation>().Play ();
		}
	}

}

/*
 * Shows an info panel while this icon's collider is being pressed and hides it otherwise. The
 * panel's Japanese or English child is chosen by the root main component's flag, and nothing
 * happens while the store is processing.
 */
using UnityEngine;

public class IconInfo : MonoBehaviour {
	private GameObject Info;
	private SoomStoreMain scrShop;

	// Use this for initialization
	private void Start () {
		scrShop = transform.root.FindChild("System").GetComponent<SoomStoreMain>();
		
		Info = transform.FindChild("Info").gameObject;
		Vector3 nextpos = Info.transform.position;
		// Places the panel so that its BG child lines up horizontally with the CenterPos marker,
		// by subtracting BG's local x.
		nextpos.x = transform.root.FindChild("UICameraPos/UI/InfoPos/CenterPos").position.x - Info.transform.FindChild("BG").localPosition.x;
		Info.transform.position = nextpos;
	}
	
	// Update is called once per frame
	private void Update () {
		if(scrShop.isSoomStoreProcessing) return;
		if(input.isPress &&
		  input.FirstHit && input.FirstHit.collider.GetInstanceID () == GetComponent<Collider2D>().GetInstanceID()){
		  	// The language children are set only at the moment the panel opens, not on every frame
		  	// it stays open.
		  	if(!Info.activeSelf) {
		  		Info.SetActive(true);
		  		if(transform.root.GetComponent<main>().Japanese) {
		  			transform.FindChild("Info/JP0").gameObject.SetActive(true);
		  			transform.FindChild("Info/EN0").gameObject.SetActive(false);
		  		}
		  		else {
		  			transform.FindChild("Info/JP0").gameObject.SetActive(false);
		  			transform.FindChild("Info/EN0").gameObject.SetActive(true);
		  		}
		  	}
		}
		else {
			if(Info.activeSelf)
				Info.SetActive(false);
		}
		
		
	}
}

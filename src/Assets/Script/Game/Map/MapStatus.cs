/*
 * Shows the map's status panel. It opens the menu, closes the menu list, redraws coin, candy and
 * level, and draws the world number with its labels shifted left as the number gains digits.
 */
using UnityEngine;
public class MapStatus : MonoBehaviour {
	private Gauge ExpGauge;
	private main scrMain;
	
	public void StartMapStatus(){
		gameObject.SetActive(true);
		if(!scrMain){
			scrMain = transform.root.GetComponent<main>();
		}
		
		transform.FindChild("Menu").gameObject.SetActive(true);
		RedrawWorldName();
		scrMain.RedrawCoinCandyLevel(transform);
		transform.FindChild("MenuList").gameObject.SetActive(false);
	}
	
	private void RedrawWorldName(){
		transform.FindChild("MapInfo/WorldName/Num").GetComponent<DrawNumber>().DrawNumSprite(main.CurrentWorld);
		//trim
		float worldDigit = main.CurrentWorld.ToString().Length;
		Transform word = transform.FindChild("MapInfo/WorldName/World");
		Vector3 pos = word.localPosition;
		
			pos.x = -0.09f - ((worldDigit) * (0.02f));
		word.localPosition = pos;
		word = transform.FindChild("MapInfo/WorldName/Num");
		pos = word.localPosition;
			pos.x = 0.24f - ((worldDigit) * 0.03f);
		word.localPosition = pos;
	}
}

/*
 * Loads an event prefab from Resources by name, instantiates it as a child of this object and
 * keeps it in EventObj. CheckMapEvent later sends that object StartEvent, so an event must be
 * reserved first or nothing starts.
 */
using UnityEngine;

public class MapEvent : MonoBehaviour {
	[HideInInspector] public GameObject EventObj;

	public void ReserveRandomMapEvent(){
		string evName;
		if(main.CurrentWorld <= 2){
			// Integer Range gives 0–99, so values 0–50 (51 of 100) skip the event. Otherwise the
			// pick is evRand0–evRand10, while later worlds draw from evRand0–evRand79.
			if(Random.Range(0, 100) <= 50){
				return; // ration is half in 2, so no event... 
			}else{
				evName = "evRand"+ Random.Range(0, 11).ToString();
			}
		}else{
			evName = "evRand"+ Random.Range(0, 80).ToString();
		}
		ReserveMapEvent(evName, "Game/Event/Random/");
	}

	public bool ReserveMapEvent(string evName){
		return ReserveMapEvent(evName, "Game/Event/");
	}

	public bool ReserveMapEvent(string evName, string path){
		GameObject eventObj = (GameObject)Resources.Load( path + evName);
		// A missing prefab leaves any earlier EventObj in place and returns false.
		if( eventObj ){
			EventObj = (GameObject)Instantiate(eventObj);
			EventObj.transform.parent = transform;
			EventObj.name = evName;
			Debug.Log("Success reserve Event : "+evName);
			return true;
		}else{
			return false;
		}
	}

	public void CheckMapEvent(){
		if(EventObj){
			Debug.Log("Begin event : "+EventObj.name);
			EventObj.SendMessage("StartEvent");
		}else{
			Debug.Log("Begin event not found.");
		}
	}

}

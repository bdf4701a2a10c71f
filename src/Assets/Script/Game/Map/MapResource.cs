/*
 * Maps a climate to five decoration names for map objects, with an empty string where a climate
 * has nothing in that slot. A climate with no case here gets a one-element array holding null.
 */
using UnityEngine;

public class MapResource : MonoBehaviour {
	public string[] GetMapObjName(CLIMATE_TYPE Climate){
		string[] n = new string[1];
		switch(Climate){
		case CLIMATE_TYPE.POLAR:
			n = new string[]{"Tree5", "Tree2", "Tree4","Rock1", "SnowMan"};
			break;
		case CLIMATE_TYPE.SNOW:
			n = new string[]{"Tree5", "Tree2", "Tree4","Rock1", "SnowMan"};
			break;
		case CLIMATE_TYPE.TAIGA:
			n = new string[]{"Tree2","Tree2", "Tree4","Rock1", "Lake1"};
			break;
		case CLIMATE_TYPE.RAINFOREST:
			n = new string[]{"Tree6","Tree1", "Grass1" ,"Lake1", string.Empty};
			break;
		case CLIMATE_TYPE.SAVANNA:
			n = new string[]{string.Empty,"Grass1", "Tree1" ,"Rock1", string.Empty};
			break;
		case CLIMATE_TYPE.SAND:
			n = new string[]{string.Empty, "Tree3" , "Rock1",string.Empty, "Lake1"};
			break;
		case CLIMATE_TYPE.ROCK:
			n = new string[]{"Grass1","Grass1", "Tree6", "Lake1", string.Empty};
			break;
		case CLIMATE_TYPE.SWAMP:
			n = new string[]{"Grass1", "Grass1", "Tree6", "Lake1", string.Empty};
			break;
		case CLIMATE_TYPE.GRASS:
			n = new string[]{"Grass1", "Grass1", "Tree6", "Lake1"
				, string.Empty};
			break;
		case CLIMATE_TYPE.WATER:
			n = new string[]{"Grass1", "Grass1", "Tree6", "Lake1"
				, string.Empty};
			break;
		}
		return n;
	}
}

using UnityEngine;

public class WorldMapBase : MonoBehaviour {
	/// <summary>
	/// Public for other scripts, but HideInInspector keeps it off the Inspector.
	/// </summary>
	[HideInInspector]	public	CLIMATE_TYPE		Climate;
}

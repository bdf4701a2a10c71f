/*
 * Eases the object's local position toward a point set by SetSnapDestination, once per frame,
 * until it arrives or StopSnap is called.
 */
using UnityEngine;

public class EquipSkillIcon : MonoBehaviour
{
	private bool isSnapMove;
	private Vector3 DestPos;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		if( isSnapMove ){
			Snap();
		}
	}
	
	void SetSnapDestination( Vector3 pos )
	{
		DestPos = pos;
		isSnapMove = true;
	}
	
	void Snap()
	{
		Vector3 CurPos = transform.localPosition;
		// Each frame covers 8% of the remaining gap, so a gap of 1.0 becomes 0.92.
		CurPos += (DestPos-CurPos) * 0.08f;
		
		if( Vector2.Distance( CurPos, DestPos ) < 0.003f ){
			CurPos = DestPos;
			isSnapMove = false;
		}
		
		transform.localPosition = CurPos;
	}
	
	void StopSnap()
	{
		isSnapMove = false;
	}
}

/*
 * On arrival, adds a fixed 8000 to the multi gauge.
 */
using UnityEngine;

public class FlyingWide : FlyingPiece
{
		protected override void AddAmount()
		{
			int added = 8000;
			
			transform.root.FindChild("UICameraPos/UI/Game/GaugeMulti").GetComponent<WideGauge>().AddAmount(added);
		}
}

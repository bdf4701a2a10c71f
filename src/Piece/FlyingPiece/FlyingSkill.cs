/*
 * Flies to the gauge slot for the piece's code and adds the equipped item's GaugePoint to that
 * gauge. The gauge gains nothing when the slot holds an empty string.
 */
using UnityEngine;

public class FlyingSkill : FlyingPiece
{
		private int SkillNo;
		private bool isActiveSkill;
		
		public override void StartFlying(FlyingData fd)
		{
			SkillNo = fd.Code;
			// Destination gets the skill number only for the base lookup, then is restored so it
			// does not accumulate.
			string buf = Destination;
			Destination += "/"+SkillNo;
			
			
			//set isActiveSkill
			if (transform.root.GetComponent<main>().EquipSkill[SkillNo] != string.Empty)
			{
				isActiveSkill = true;
			} else {
				isActiveSkill = false;
			}
			
			base.StartFlying(fd);
			Destination = buf;
		}
		
		protected override void AddAmount()
		{
			if (isActiveSkill) {
				string itemId = transform.root.GetComponent<main>().EquipSkill[SkillNo];
				
				int added = transform.root.FindChild("ITEM/"+itemId+"/Command").GetComponent<CommandBase>().GaugePoint;
				transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge"+SkillNo).GetComponent<SkillGauge>().AddAmount(added);
			}
		}
}

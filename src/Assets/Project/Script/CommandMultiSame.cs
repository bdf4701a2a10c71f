/// <summary>
/// Sends one shot at every enemy that exists with HP above zero. Each shot carries a quarter of the
/// damage, whatever the number of targets.
/// </summary>
public class CommandMultiSame : CommandBase
{
	protected override void FireShot(AttackWeaponData atkwpn)
	{
		bool firstFlg = false;
		int splitDamage;
		if (this.isMyCharCommand)
		{
			splitDamage = this.BaseDamage * (100 + this.scrStat.StatusAttackBonus) / 100 / 4;
		}
		else
		{
			splitDamage = this.BaseDamage / 4;
		}
		// Walks down from the last slot, so the highest-index living enemy gets the only
		// FinalShot.
		for (int i = this.scrBtl.Enemy.Length - 1; i >= 0; i--)
		{
			if (this.scrBtl.Enemy[i] && this.scrBtl.EnemyHP[i].Value > 0)
			{
				UnityEngine.GameObject g = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.ShotPrefab);
				atkwpn.GoalObj = this.scrBtl.Enemy[i];
				atkwpn.StartOffset = this.AttackOffset;
				atkwpn.Damage = splitDamage * UnityEngine.Random.Range(90, 110) / 100;
				if (!firstFlg)
				{
					firstFlg = true;
					atkwpn.FinalShot = true;
				}
				else
				{
					atkwpn.FinalShot = false;
				}
				g.transform.FindChild("1").gameObject.SendMessage("StartShot", atkwpn);
			}
		}
	}
}

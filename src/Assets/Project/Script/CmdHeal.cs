/// <summary>
/// Fires TotalShotNum shots, ShotDelay seconds apart, each aimed at a random point near the player
/// character and carrying an equal share of the damage, then ends the player's attack. toMyChar and
/// isRandomEnemy choose whether each shot tracks the player character, a random enemy or the
/// player's current target.
/// </summary>
public class CmdHeal : CommandBase
{
	public int TotalShotNum = 3;

	public float ShotDelay = 0.5f;

	public bool toMyChar = true;

	public UnityEngine.Rect RandomStartRange;

	public bool isRandomEnemy;

	public UnityEngine.Rect RandomGoalRange;

	protected override void FireShot(AttackWeaponData atkwpn)
	{
		this.StartCoroutine(this.FireShotProcess(atkwpn));
	}

	private System.Collections.IEnumerator FireShotProcess(AttackWeaponData atkwpn)
	{
		int splitDamage;
		if (this.isMyCharCommand)
		{
			// The bonus is applied first, then the split: BaseDamage 300, bonus 20 and three shots
			// give 300*120/100/3 = 120 per shot.
			splitDamage = this.BaseDamage * (100 + this.scrStat.StatusAttackBonus) / 100 / this.TotalShotNum;
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"Split Damage:",
				splitDamage,
				"*",
				this.TotalShotNum,
				" :",
				this.BaseDamage,
				", status bonus:",
				this.scrStat.StatusAttackBonus
			}));
		}
		else
		{
			splitDamage = this.BaseDamage / this.TotalShotNum;
		}
		int i = 0;
		while (i < this.TotalShotNum)
		{
			UnityEngine.GameObject g = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.ShotPrefab);
			UnityEngine.Transform myChar = base.transform.root.FindChild("Game/Battle/MyChar");
			// Each Rect is used as two ranges, x to width horizontally and y to height vertically,
			// not as a position plus a size.
			UnityEngine.Vector3 offs = new UnityEngine.Vector3(UnityEngine.Random.Range(this.RandomGoalRange.x, this.RandomGoalRange.width), UnityEngine.Random.Range(this.RandomGoalRange.y, this.RandomGoalRange.height), 0f);
			atkwpn.GoalPos = myChar.position + offs;
			UnityEngine.Debug.Log("1:goal " + atkwpn.GoalPos.x + "," + atkwpn.GoalPos.y);
			if (this.toMyChar)
			{
				atkwpn.GoalObj = myChar.gameObject;
			}
			else if (this.isRandomEnemy)
			{
				atkwpn.GoalObj = this.scrBtl.GetRandomTarget();
			}
			else
			{
				atkwpn.GoalObj = this.scrMyChar.TargetEnemy;
			}
			this.AttackOffset.x = UnityEngine.Random.Range(this.RandomStartRange.x, this.RandomStartRange.width);
			this.AttackOffset.y = UnityEngine.Random.Range(this.RandomStartRange.y, this.RandomStartRange.height);
			atkwpn.StartOffset = this.AttackOffset;
			// Integer Range excludes 110, so a share of 120 becomes 108 to 130.
			atkwpn.Damage = splitDamage * UnityEngine.Random.Range(90, 110) / 100;
			atkwpn.FinalShot = false;
			g.transform.FindChild("1").gameObject.SendMessage("StartShot", atkwpn);
			yield return new UnityEngine.WaitForSeconds(this.ShotDelay);
			i++;
		}
		this.scrMyChar.EndAttack();
	}
}

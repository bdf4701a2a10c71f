/// <summary>
/// On death, each living enemy with an EnemyStatus child gets a heat status icon before the normal
/// boss death runs.
/// </summary>
public class TinyDragon : BossBase
{
	protected override void Dead()
	{
		for (int i = 0; i < this.scrBtl.Enemy.Length; i++)
		{
			if (this.scrBtl.isAliveEnemy(i) && this.scrBtl.Enemy[i].transform.FindChild("EnemyStatus"))
			{
				this.scrBtl.Enemy[i].transform.FindChild("EnemyStatus").GetComponent<Status>().GenerateStatusIcon("StatHeat", false);
			}
		}
		base.Dead();
	}
}

/// <summary>
/// Refills empty enemy slots with the named enemies, one slot per PopEnemy entry, then shows a
/// reinforcement banner and ends the calling enemy's attack.
/// </summary>
public class CmdPopEnemy : CommandBase
{
	public string[] PopEnemy;

	protected override void FireShot(AttackWeaponData atkwpn)
	{
		this.StartCoroutine(this.PopEnemyProcess());
	}

	private System.Collections.IEnumerator PopEnemyProcess()
	{
		int i = 0;
		while (i < this.PopEnemy.Length)
		{
			if (!this.scrBtl.isAliveEnemy(i))
			{
				// Slot i is filled only if its enemy is gone. The same Length + 1 value picks the
				// stand group below, so with two entries the enemy is placed at EnemyStand/3/i.
				UnityEngine.GameObject g = this.scrBtlUtil.CreateEnemy(this.PopEnemy[i], MISSION_STAGE.CAVE, false, this.PopEnemy.Length + 1);
				// Adds 0, 1 or 2 to the new enemy's turn counter.
				g.GetComponent<EnemyBase>().Turn += UnityEngine.Random.Range(0, 3);
				g.transform.position = base.transform.root.FindChild(string.Concat(new string[]
				{
					"Game/Battle/EnemyStand/",
					(this.PopEnemy.Length + 1).ToString(),
					"/",
					i.ToString()
				})).position;
				g.SendMessage("StartEnemy", i);
				this.scrBtl.Enemy[i] = g;
				this.scrBtl.MemoryEnemyGauge(i);
			}
			i++;
		}
		yield return new UnityEngine.WaitForSeconds(0.5f);
		yield return base.StartCoroutine(this.DrawSkillName(-1, "援軍があらわれた！", "Enemy appeared!", 0f, 0f));
		this.Parent.GetComponent<EnemyBase>().EndAttack();
	}
}

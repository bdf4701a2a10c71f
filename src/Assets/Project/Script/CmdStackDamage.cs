/// <summary>
/// Each completed use raises BaseDamage by StackDamage percent of its value at enemy setup and
/// shows a heat icon on the owner's status.
/// </summary>
public class CmdStackDamage : CommandBase
{
	private int InitialDamage;

	public int StackDamage = 20;

	public override void SetupForEnemy(UnityEngine.Transform pr)
	{
		base.SetupForEnemy(pr);
		this.InitialDamage = this.BaseDamage;
	}

	public override void EndCommand()
	{
		// With InitialDamage 100 and StackDamage 20 the growth is linear: 120, 140, 160.
		this.BaseDamage += this.InitialDamage * this.StackDamage / 100;
		if (this.scrStat)
		{
			this.scrStat.GenerateStatusIcon("StatHeat", false);
		}
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"Stack damage :",
			this.BaseDamage,
			" initial:",
			this.InitialDamage
		}));
	}
}

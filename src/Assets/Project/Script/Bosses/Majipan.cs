/// <summary>
/// Extends the shared boss entrance: when it finishes and five more seconds pass, the boss's fixed
/// line is shown through its command's name banner for four seconds, followed by another
/// four-second wait.
/// </summary>
public class Majipan : BossBase
{
	protected override System.Collections.IEnumerator StartAppear()
	{
		yield return this.StartCoroutine(base.StartAppear());
		yield return new UnityEngine.WaitForSeconds(5f);
		yield return this.StartCoroutine(this.ShowBossMessage());
	}

	private System.Collections.IEnumerator ShowBossMessage()
	{
		yield return this.StartCoroutine(this.Command.GetComponent<CommandBase>().DrawSkillName(-1, "我はすべてのカタチを作り出す", "Every form is created from me.", -0.1357656f, -0.1836828f, 4f));
		yield return new UnityEngine.WaitForSeconds(4f);
	}
}

/// <summary>
/// Ignores the weapon data. It attaches a KiraUp effect to the player character and turns on the
/// KOERU status after one frame. It then waits for the player's animator to reach MyCharAttack7End
/// before ending the attack and removing the effect.
/// </summary>
public class CmdKoeru : CommandBase
{
	protected override void FireShot(AttackWeaponData atkwpn)
	{
		this.StartCoroutine(this.KoeruProcess());
	}

	private System.Collections.IEnumerator KoeruProcess()
	{
		UnityEngine.GameObject g = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Game/Battle/Effect/KiraUp"));
		g.name = "KiraUp";
		g.transform.parent = base.transform.root.FindChild("Game/Battle/MyChar");
		g.transform.localPosition = UnityEngine.Vector3.zero;
		base.transform.root.GetComponent<resource>().SetParticleTexture(g, 6);
		yield return new UnityEngine.WaitForSeconds(UnityEngine.Time.deltaTime);
		base.transform.root.FindChild("Game/Battle/Status").GetComponent<Status>().SetStatus(STATUS_TYPE.KOERU, true);
		UnityEngine.Animator anim = base.transform.root.FindChild("Game/Battle/MyChar/1").GetComponent<UnityEngine.Animator>();
		// Checked once per frame on layer 0; if that state is never entered, the attack never
		// ends.
		while (!anim.GetCurrentAnimatorStateInfo(0).IsName("MyCharAttack7End"))
		{
			yield return null;
		}
		this.scrMyChar.EndAttack();
		UnityEngine.Object.Destroy(g);
	}
}

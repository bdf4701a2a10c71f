using UnityEngine;

public class AnimSetting : MonoBehaviour
{
	[HideInInspector]
	public string ActivateEffectName;
	[HideInInspector]
	public int EnemyID;

	private void DestroyMySelf()
	{
		Destroy(gameObject);
	}

	private void DestroyParent()
	{
		Destroy(transform.parent.gameObject);
	}

	private void InactiveMySelf()
	{
		gameObject.SetActive(false);
	}

	private void SendDestroyMessageToBattle()
	{
		// Reports EnemyID to the Battle component found at the root's Game/Battle child, then
		// destroys the parent object.
		transform.root.FindChild("Game/Battle").GetComponent<Battle>().EnemyDead(EnemyID);
		DestroyParent();
	}

	private void SendFire()
	{
		// Calls FireShot on every component of the parent object that defines it.
		transform.parent.gameObject.SendMessage("FireShot");
	}

	private void SetActiveateEffectName(string resName)
	{
		ActivateEffectName = resName;
	}
}

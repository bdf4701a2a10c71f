/// <summary>
/// Applies particle texture SpriteNo to this object through the root's resource component, then
/// destroys this object's parent two seconds later.
/// </summary>
public class SimpleEffect : UnityEngine.MonoBehaviour
{
	public int SpriteNo = 7;

	public void SetupEffect()
	{
		base.transform.root.GetComponent<resource>().SetParticleTexture(base.gameObject, this.SpriteNo);
		this.StartCoroutine(this.DestroyParent());
	}

	private System.Collections.IEnumerator DestroyParent()
	{
		yield return new UnityEngine.WaitForSeconds(2f);
		UnityEngine.Object.Destroy(base.transform.parent.gameObject);
	}
}

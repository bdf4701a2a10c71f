/// <summary>
/// Spawns eight copies of a prefab in a small ring under this object, shows them after a short
/// wait, then spins the ring 3 degrees per frame. About one second in, the ring starts growing each
/// frame and every copy's "1" child is told to play its Disappear animation; once no copy has a "1"
/// child left, the whole object is destroyed. isForward picks either a flat ring in the XY plane
/// turning about Z or a tilted ring turning about Y.
/// </summary>
public class ActivateEffect : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject EffectPrefab;

	private float angle;

	public bool isForward = true;

	private UnityEngine.GameObject[] effectObj = new UnityEngine.GameObject[8];

	private void Start()
	{
		// With eight slots the step is 45 degrees, so slot 2 sits at 90 degrees.
		float ANGLE_WIDTH = 360f / this.effectObj.Length;
		float RADIUS = 0.16f;
		for (int i = 0; i < this.effectObj.Length; i++)
		{
			this.effectObj[i] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.EffectPrefab);
			// The prefab's own z offset is read before reparenting and kept as the ring's depth in
			// the flat layout.
			float z = this.effectObj[i].transform.localPosition.z;
			this.effectObj[i].transform.parent = base.transform;
			if (this.isForward)
			{
				this.effectObj[i].transform.localPosition = new UnityEngine.Vector3(RADIUS * UnityEngine.Mathf.Cos(ANGLE_WIDTH * i * UnityEngine.Mathf.Deg2Rad), RADIUS * UnityEngine.Mathf.Sin(ANGLE_WIDTH * i * UnityEngine.Mathf.Deg2Rad), z);
			}
			else
			{
				// Tilted layout: slot 2 at 90 degrees lands at (0, 0.048, 0.16), with y squashed
				// to 30% and z taking the full sine.
				this.effectObj[i].transform.localPosition = new UnityEngine.Vector3(RADIUS * UnityEngine.Mathf.Cos(ANGLE_WIDTH * i * UnityEngine.Mathf.Deg2Rad), RADIUS * UnityEngine.Mathf.Sin(ANGLE_WIDTH * i * UnityEngine.Mathf.Deg2Rad) * 0.3f, RADIUS * UnityEngine.Mathf.Sin(ANGLE_WIDTH * i * UnityEngine.Mathf.Deg2Rad));
			}
			// Copies stay hidden until RotateSelf enables them.
			this.effectObj[i].SetActive(false);
		}
		this.StartCoroutine(this.RotateSelf());
	}

	private System.Collections.IEnumerator RotateSelf()
	{
		float count = 1f;
		bool endFlg = false;
		float scl = 1f;
		base.transform.localScale = UnityEngine.Vector3.one * scl;
		yield return new UnityEngine.WaitForSeconds(UnityEngine.Time.deltaTime);
		int i = 0;
		while (i < this.effectObj.Length)
		{
			this.effectObj[i].SetActive(true);
			i++;
		}
		yield return new UnityEngine.WaitForSeconds(UnityEngine.Time.deltaTime);
		for (;;)
		{
			if (this.isForward)
			{
				base.transform.rotation = UnityEngine.Quaternion.AngleAxis(this.angle, UnityEngine.Vector3.forward);
			}
			else
			{
				base.transform.rotation = UnityEngine.Quaternion.AngleAxis(this.angle, UnityEngine.Vector3.up);
			}
			i = 0;
			while (i < this.effectObj.Length)
			{
				if (this.effectObj[i])
				{
					// Resetting each copy's world rotation every frame keeps it upright while the
					// parent spins.
					this.effectObj[i].transform.rotation = UnityEngine.Quaternion.AngleAxis(0f, UnityEngine.Vector3.forward);
				}
				i++;
			}
			this.angle += 3f;
			count -= UnityEngine.Time.deltaTime;
			// count starts at 1 and loses the frame time, so this branch begins roughly one second
			// in; endFlg starts the disappear routine once, while scaling continues every frame.
			if (count < 0f)
			{
				if (!endFlg)
				{
					this.StartCoroutine(this.StartDisappear());
					endFlg = true;
				}
				scl += 0.03f;
				base.transform.localScale = UnityEngine.Vector3.one * scl;
			}
			yield return null;
		}
	}

	private System.Collections.IEnumerator StartDisappear()
	{
		this.SetDisappear();
		bool disappearFlg = false;
		// Polls every half second and ends only once no direct child still has a child named "1".
		while (!disappearFlg)
		{
			disappearFlg = true;
			foreach (UnityEngine.Transform child in base.transform)
			{
				if (child.FindChild("1"))
				{
					disappearFlg = false;
				}
			}
			yield return new UnityEngine.WaitForSeconds(0.5f);
		}
		this.DestroySelf();
	}

	private void SetDisappear()
	{
		foreach (UnityEngine.Transform child in base.transform)
		{
			if (child.FindChild("1"))
			{
				child.FindChild("1").GetComponent<UnityEngine.Animator>().SetBool("Disappear", true);
			}
		}
	}

	private void DestroySelf()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}

/// <summary>
/// Runs a two-phase transformation skill. In the first phase the other skill gauges are locked, the
/// character transforms, a dragon slides in, and puzzle pieces coded 0 and 1 become 6 and 7; the
/// following EndAttackAnim only flips DragonPhase. In the second phase the alternate name is shown,
/// damage is scaled by the code-6 combo count, and CmdContinuous's FireShotProcess fires. The next
/// EndAttackAnim slides the dragon out, reverses the piece codes and returns to the first phase.
/// </summary>
public class CmdTrans : CmdContinuous
{
	public float JP1CenteringX;

	public float EN1CenteringX;

	private UnityEngine.GameObject dragon;

	private AttackWeaponData AtkWpn;

	private int slotNo;

	private bool DragonPhase;

	public override void StartAttackAnim()
	{
		if (!this.DragonPhase)
		{
			// Records which equip slot holds this skill; every other slot's gauge loses its
			// collider and shows its Stop marker until ExecCommandFirst undoes it.
			for (int i = 0; i < this.scrMain.EquipSkill.Length; i++)
			{
				if (this.scrMain.EquipSkill[i] == this.ItemObj.name)
				{
					this.slotNo = i;
				}
				else
				{
					UnityEngine.Transform SKgauge = base.transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge" + i.ToString());
					if (SKgauge.GetComponent<UnityEngine.BoxCollider2D>().enabled)
					{
						SKgauge.GetComponent<UnityEngine.BoxCollider2D>().enabled = false;
					}
					SKgauge.FindChild("Stop").gameObject.SetActive(true);
				}
			}
			// The skip flags and ExecReserveObj hold off other skills while the transformation is
			// pending; ExecCommandFirst clears them.
			this.scrMyChar.SkipMyCharSkill = true;
			this.scrPzl.SkipEnemySkill = true;
			this.scrMyChar.ExecReserveObj = base.gameObject;
			base.StartAttackAnim();
		}
		else
		{
			this.StartCoroutine(this.StartMegaFly());
		}
	}

	protected override void ExecCommandFirst()
	{
		this.scrMyChar.SkipMyCharSkill = false;
		this.scrPzl.SkipEnemySkill = false;
		this.scrMyChar.ExecReserveObj = null;
		// Queues the slot recorded by StartAttackAnim, so that method must run first.
		this.scrMyChar.StackSkillQueue(this.slotNo);
		for (int i = 0; i < this.scrMain.EquipSkill.Length; i++)
		{
			if (this.scrMain.EquipSkill[i] != this.ItemObj.name)
			{
				UnityEngine.Transform SKgauge = base.transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge" + i.ToString());
				SkillGauge SKG = SKgauge.GetComponent<SkillGauge>();
				// A gauge that is already full has its full action started as the lock lifts.
				if (SKG.Value >= SKG.MaxValue)
				{
					SKG.CallStartActionFull();
				}
				SKgauge.FindChild("Stop").gameObject.SetActive(false);
			}
		}
	}

	protected override void FireShot(AttackWeaponData awd)
	{
		this.AtkWpn = awd;
		this.StartCoroutine(this.StartTrans());
	}

	private System.Collections.IEnumerator StartTrans()
	{
		// Calls the base version directly, so DragonPhase is not changed here.
		base.EndAttackAnim();
		yield return new UnityEngine.WaitForSeconds(0.8f);
		this.Parent.FindChild("1").GetComponent<UnityEngine.Animator>().SetBool("Trans", true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.dragon = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Game/Battle/Shot/Dragon"));
		UnityEngine.Vector3 pos = this.dragon.transform.localPosition;
		this.dragon.transform.parent = base.transform.root.FindChild("Game/Battle/MyChar");
		float goalX = pos.x;
		// The dragon starts 0.6 left of its prefab position and slides back to it.
		pos.x -= 0.6f;
		this.dragon.transform.localPosition = pos;
		float dt = 0.0002f;
		while (pos.x < goalX)
		{
			pos = this.dragon.transform.localPosition;
			pos.x += dt;
			// The step grows by 0.0006 per frame from 0.0002, so covering 0.6 takes 45 frames and
			// overshoots by about 0.003.
			dt += 0.0006f;
			this.dragon.transform.localPosition = pos;
			yield return null;
		}
		base.transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>().StartFade(new UnityEngine.Color(0f, 0f, 0f, 0f), 0.5f, FADE_TYPE.PUZZLE_FG);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		foreach (UnityEngine.Transform piece in base.transform.root.FindChild("Game/Puzzle/Pieces"))
		{
			if (piece.GetComponent<Piece>())
			{
				Piece scr = piece.GetComponent<Piece>();
				// Only codes 0 and 1 are shifted by 6; DisappearDragon maps 6 and 7 back.
				if (scr.Code == 0 || scr.Code == 1)
				{
					scr.ReplacePiece(scr.Code + 6);
				}
			}
		}
		yield return new UnityEngine.WaitForSeconds(1f);
		this.scrMyChar.EndAttack();
	}

	private System.Collections.IEnumerator StartMegaFly()
	{
		// The displayed name and its x offsets are swapped to the JP1/EN1 texts for the banner and
		// restored after 1.5 seconds.
		string bkJP = this.ItemObj.transform.FindChild("Name/JP0").GetComponent<UnityEngine.TextMesh>().text;
		string bkEN = this.ItemObj.transform.FindChild("Name/EN0").GetComponent<UnityEngine.TextMesh>().text;
		float bkJPX = this.JPNameX;
		float bkENX = this.ENNameX;
		this.ItemObj.transform.FindChild("Name/JP0").GetComponent<UnityEngine.TextMesh>().text = this.ItemObj.transform.FindChild("Name/JP1").GetComponent<UnityEngine.TextMesh>().text;
		this.ItemObj.transform.FindChild("Name/EN0").GetComponent<UnityEngine.TextMesh>().text = this.ItemObj.transform.FindChild("Name/EN1").GetComponent<UnityEngine.TextMesh>().text;
		this.JPNameX = this.JP1CenteringX;
		this.ENNameX = this.EN1CenteringX;
		this.StartCoroutine(this.DrawSkillName(-1, this.ItemObj.transform.FindChild("Name/JP0").GetComponent<UnityEngine.TextMesh>().text, this.ItemObj.transform.FindChild("Name/EN0").GetComponent<UnityEngine.TextMesh>().text, this.JPNameX, this.ENNameX));
		// Attached to the dragon's parent, the player character; it is not destroyed here.
		UnityEngine.GameObject g = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Game/Battle/MyChar/IceCreamEffect"));
		g.transform.parent = this.dragon.transform.parent;
		g.transform.localPosition = UnityEngine.Vector3.zero;
		yield return new UnityEngine.WaitForSeconds(1.5f);
		this.ItemObj.transform.FindChild("Name/JP0").GetComponent<UnityEngine.TextMesh>().text = bkJP;
		this.ItemObj.transform.FindChild("Name/EN0").GetComponent<UnityEngine.TextMesh>().text = bkEN;
		this.JPNameX = bkJPX;
		this.ENNameX = bkENX;
		// Multiplies the current BaseDamage: 500 with a code-6 combo count of 10 gives 600, and
		// the result is kept for later uses.
		this.BaseDamage = this.BaseDamage * (100 + this.scrPzl.ComboPiece[6] * 2) / 100;
		this.StartCoroutine(this.FireShotProcess(this.AtkWpn));
	}

	public override void EndAttackAnim()
	{
		if (this.DragonPhase)
		{
			this.StartCoroutine(this.DisappearDragon());
		}
		else
		{
			// The first call only arms the second phase.
			this.DragonPhase = true;
		}
	}

	private System.Collections.IEnumerator DisappearDragon()
	{
		UnityEngine.Vector3 pos = this.dragon.transform.localPosition;
		float goalX = pos.x - 0.6f;
		float dt = 0.0002f;
		while (pos.x > goalX)
		{
			pos = this.dragon.transform.localPosition;
			pos.x -= dt;
			dt += 0.0006f;
			this.dragon.transform.localPosition = pos;
			yield return null;
		}
		UnityEngine.Object.Destroy(this.dragon);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Parent.FindChild("1").GetComponent<UnityEngine.Animator>().SetBool("Trans", false);
		yield return new UnityEngine.WaitForSeconds(1f);
		foreach (UnityEngine.Transform piece in base.transform.root.FindChild("Game/Puzzle/Pieces"))
		{
			if (piece.GetComponent<Piece>())
			{
				Piece scr = piece.GetComponent<Piece>();
				if (scr.Code == 6 || scr.Code == 7)
				{
					scr.ReplacePiece(scr.Code - 6);
				}
			}
		}
		yield return new UnityEngine.WaitForSeconds(1f);
		// Reset only after the pieces revert and a final second passes.
		this.DragonPhase = false;
	}
}

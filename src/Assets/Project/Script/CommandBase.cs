/// <summary>
/// Base for battle skills used by both the player character and enemies. A Setup method runs first;
/// it binds the owner, status and battle objects and computes BaseDamage. StartAttackAnim then
/// starts the owner's attack animation and name banner. FireShot spawns ShotPrefab and sends it a
/// StartShot message carrying the damage, and EndAttackAnim sets the attack animation back to 0.
/// Subclasses override these virtual steps to change targeting, timing or damage.
/// </summary>
public class CommandBase : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject ShotPrefab;

	public int AttackAnim;

	public string ActivateEffectName;

	public UnityEngine.Vector3 AttackOffset;

	public float JPNameX;

	public float ENNameX;

	protected UnityEngine.GameObject ItemObj;

	protected GrowData Grow;

	protected UnityEngine.Transform Parent;

	/// <summary>
	/// Set by the Setup methods; subclasses may change it between uses.
	/// </summary>
	protected int BaseDamage;

	protected int CharLevel;

	protected int SkillLevel;

	protected Battle scrBtl;

	protected MyChar scrMyChar;

	protected main scrMain;

	protected Puzzle scrPzl;

	protected Status scrStat;

	protected BattleUtil scrBtlUtil;

	/// <summary>
	/// Percentage applied to the computed base damage.
	/// </summary>
	public int DamageRatio = 100;

	public int GaugePoint = 1000;

	/// <summary>
	/// Decides whether damage includes the owner's status attack bonus.
	/// </summary>
	protected bool isMyCharCommand = true;

	/// <summary>
	/// Looks up only the player character, main, puzzle and battle utility; the owner-dependent
	/// references come from the Setup methods.
	/// </summary>
	private void Start()
	{
		this.scrMyChar = base.transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>();
		this.scrMain = base.transform.root.GetComponent<main>();
		this.scrPzl = base.transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
		this.scrBtlUtil = base.transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>();
	}

	public virtual void SetupForMyChar(UnityEngine.GameObject callItem)
	{
		this.isMyCharCommand = true;
		this.Parent = base.transform.root.FindChild("Game/Battle/MyChar");
		this.ItemObj = callItem;
		this.SkillLevel = this.ItemObj.GetComponent<SkillItem>().Level;
		this.CharLevel = base.transform.root.GetComponent<main>().Level;
		this.Grow = base.transform.root.GetComponent<GrowData>();
		this.scrBtl = base.transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		this.scrStat = base.transform.root.FindChild("Game/Battle/Status").GetComponent<Status>();
		// Multiplies before dividing: base attack 200, skill ratio 150 and DamageRatio 100 give
		// 200*150*100/100/100 = 300.
		this.BaseDamage = this.Grow.SkillBaseAttack(this.CharLevel) * this.Grow.SkillAttackRatio(this.SkillLevel) * this.DamageRatio / 100 / 100;
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"MyChar skill : ",
			callItem.name,
			" Base damage : ",
			this.BaseDamage,
			" CharLv:",
			this.CharLevel,
			" grow:",
			this.Grow.SkillBaseAttack(this.CharLevel),
			" skillLv:",
			this.SkillLevel,
			" grow:",
			this.Grow.SkillAttackRatio(this.SkillLevel),
			" ratio:",
			this.DamageRatio
		}));
	}

	public virtual void SetupForEnemy(UnityEngine.Transform pr)
	{
		// ItemObj is not set on this path, so enemy commands show names with idx -1 and explicit
		// strings.
		this.isMyCharCommand = false;
		this.Parent = pr;
		EnemyBase enemy = this.Parent.GetComponent<EnemyBase>();
		this.CharLevel = enemy.Level;
		this.Grow = base.transform.root.GetComponent<GrowData>();
		this.scrBtl = base.transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		this.scrStat = pr.FindChild("EnemyStatus").GetComponent<Status>();
		// Same pattern, with the enemy's BaseAttack in place of the skill ratio.
		this.BaseDamage = this.Grow.EnemyAttack(this.CharLevel) * enemy.BaseAttack * this.DamageRatio / 100 / 100;
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"Enemy : ",
			pr.name,
			" Base damage : ",
			this.BaseDamage,
			" Lv:",
			this.CharLevel,
			" grow:",
			this.Grow.SkillBaseAttack(this.CharLevel),
			" base:",
			enemy.BaseAttack,
			" ratio:",
			this.DamageRatio
		}));
	}

	protected virtual void ExecCommandFirst()
	{
	}

	public virtual void StartAttackAnim()
	{
		// The owner's child "1" holds its Animator; the Attack integer selects the animation, and
		// the activate effect name is passed on by message.
		if (this.Parent.FindChild("1").GetComponent<UnityEngine.Animator>())
		{
			this.Parent.FindChild("1").GetComponent<UnityEngine.Animator>().SetInteger("Attack", this.AttackAnim);
			this.Parent.FindChild("1").gameObject.SendMessage("SetActiveateEffectName", this.ActivateEffectName);
		}
		// The banner is shown only for items whose SkillItem type is SKILL, using name index 0.
		if (this.ItemObj.GetComponent<SkillItem>() && this.ItemObj.GetComponent<SkillItem>().ItemType == ITEM_TYPE.SKILL)
		{
			this.StartCoroutine(this.DrawSkillName());
		}
	}

	public virtual void EndAttackAnim()
	{
		if (this.Parent.FindChild("1").GetComponent<UnityEngine.Animator>())
		{
			this.Parent.FindChild("1").GetComponent<UnityEngine.Animator>().SetInteger("Attack", 0);
		}
	}

	public virtual void EndCommand()
	{
	}

	private void StartFire()
	{
		if (this.Parent.FindChild("1").GetComponent<UnityEngine.Animator>())
		{
			this.Parent.FindChild("1").GetComponent<UnityEngine.Animator>().SetTrigger("Fire");
		}
	}

	protected virtual void FireShot(AttackWeaponData atkwpn)
	{
		UnityEngine.GameObject g = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.ShotPrefab);
		atkwpn.StartOffset = this.AttackOffset;
		if (this.isMyCharCommand)
		{
			// The random factor runs from 90 to 109 percent, so BaseDamage 300 with bonus 20 gives
			// 324 to 392.
			atkwpn.Damage = this.BaseDamage * UnityEngine.Random.Range(90, 110) * (100 + this.scrStat.StatusAttackBonus) / 100 / 100;
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"Damage:",
				atkwpn.Damage,
				" :",
				this.BaseDamage,
				", status bonus:",
				this.scrStat.StatusAttackBonus
			}));
		}
		else
		{
			atkwpn.Damage = this.BaseDamage * UnityEngine.Random.Range(90, 110) / 100;
		}
		// GoalObj must already be set by the caller; the goal is its current position.
		atkwpn.GoalPos = atkwpn.GoalObj.transform.position;
		// A lone shot is always the final one.
		atkwpn.FinalShot = true;
		g.transform.FindChild("1").gameObject.SendMessage("StartShot", atkwpn);
	}

	public System.Collections.IEnumerator DrawSkillName()
	{
		// Defaults to name index 0 from the item.
		yield return this.StartCoroutine(this.DrawSkillName(0, string.Empty, string.Empty, 0f, 0f));
	}

	public System.Collections.IEnumerator DrawSkillName(int idx)
	{
		yield return this.StartCoroutine(this.DrawSkillName(idx, string.Empty, string.Empty, 0f, 0f));
	}

	public System.Collections.IEnumerator DrawSkillName(int idx, string JPname, string ENname, float jpX, float enX)
	{
		// Default display time is 1.5 seconds.
		yield return this.StartCoroutine(this.DrawSkillName(idx, JPname, ENname, jpX, enX, 1.5f));
	}

	public System.Collections.IEnumerator DrawSkillName(int idx, string JPname, string ENname, float jpX, float enX, float waitTime)
	{
		// Shows the SpecialInfo panel with the icon and red message hidden and puts the name in
		// Message at the chosen x. After waitTime it restores the position and hides the panel.
		UnityEngine.GameObject info = base.transform.root.FindChild("UICameraPos/SpecialInfo").gameObject;
		info.SetActive(true);
		info.transform.FindChild("Icon").gameObject.SetActive(false);
		UnityEngine.Transform message = info.transform.FindChild("Message");
		UnityEngine.Vector3 messagePos = message.localPosition;
		UnityEngine.Vector3 orgPos = messagePos;
		string comName = string.Empty;
		string skillName = string.Empty;
		UnityEngine.Transform child;
		if (base.transform.root.GetComponent<main>().Japanese)
		{
			// A non-negative idx reads the text and x offset from the item's Name/JP<idx> or
			// EN<idx> child; a negative idx uses the passed name and x.
			if (idx >= 0)
			{
				child = this.ItemObj.transform.FindChild("Name/JP" + idx.ToString());
				skillName = child.GetComponent<UnityEngine.TextMesh>().text;
				messagePos.x = child.localPosition.x;
			}
			else
			{
				skillName = JPname;
				messagePos.x = jpX;
			}
			comName += skillName;
		}
		else
		{
			if (idx >= 0)
			{
				child = this.ItemObj.transform.FindChild("Name/EN" + idx.ToString());
				skillName = child.GetComponent<UnityEngine.TextMesh>().text;
				messagePos.x = child.localPosition.x;
			}
			else
			{
				skillName = ENname;
				messagePos.x = enX;
			}
			comName += skillName;
		}
		message.localPosition = messagePos;
		message.GetComponent<UnityEngine.TextMesh>().text = comName;
		info.transform.FindChild("MessageRed").gameObject.SetActive(false);
		yield return new UnityEngine.WaitForSeconds(waitTime);
		message.localPosition = orgPos;
		info.SetActive(false);
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Battle enemy. StartEnemy sets it up. Turn counts down once per enemy turn, and an attack fires
/// when it reaches zero.
/// </summary>
public class EnemyBase : MonoBehaviour {

	public bool isBoss = false;					// boss portrait flag
    public string FixedDropItemName;			// name of an item that is to be dropped instead of a random item
	[HideInInspector] public bool isRare = false;		// rare flag
	[HideInInspector] public int Level;					// enemy level
	public int BaseHP = 100;					// for HP
	public int BaseAttack = 100;				// for attack power
	public int BaseTurn = 5;					// for enemy turn
	public int BaseExp = 100;					// base exp. multiplier
	public int BaseCoin = 100;					// base coin multiplier
	public string AttackAnim = "Attack0";		// name of attack anim


/* privates */
	protected GameObject Command;				// command prefab
	[HideInInspector] public int Turn;					// remaining turn
	protected int Damage = 0;					// defense ignored
	private LifeGauge HPGauge;					// current and max HP
	protected Battle scrBtl;
	private int ColliderInstanceID;				// instance ID of the bottom collider in tappable parts
	protected Animator Anim;					// animator
	private MyChar scrMyChar;					// character script for this battle
	private bool isDead = false;				// expired flag
	protected bool isAttackProcess;				// attack flag
	[HideInInspector] public GameObject DropItem;		// drop item instance that is to be passed to the gain process
	private Status scrStat;						// status
	[HideInInspector] public float HPratio;		// current HP ratio


	// called from EnemyGen when generated
	// <param name="no">enemy no</param>
	public void StartEnemy(int no) {
		GameObject obj;
		// Half of the width and height, in world units.
		Vector2 SpriteSize = GetSpriteSize() * 0.5f;					// half size
		Transform bodyObj = transform.FindChild("1");
		scrMyChar = transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>();
		if(bodyObj.GetComponent<BoxCollider2D>())
		{
			ColliderInstanceID = bodyObj.GetComponent<BoxCollider2D>().GetInstanceID();
		}
		else if(bodyObj.GetComponent<CircleCollider2D>())
		{
			ColliderInstanceID = bodyObj.GetComponent<CircleCollider2D>().GetInstanceID();
		}
		// This is a separate if, so a polygon collider wins over a box or circle collider.
		if(bodyObj.GetComponent<PolygonCollider2D>())
		{
			ColliderInstanceID = bodyObj.GetComponent<PolygonCollider2D>().GetInstanceID();
		}
		if(!Anim)
		{
			Anim = bodyObj.GetComponent<Animator>();							// pull anim component
		}
		bodyObj.GetComponent<AnimSetting>().EnemyID = no;					// enemy id
		if(!scrBtl)
		{
			scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		}
		Vector3 pos = transform.position;
		// The given position becomes the bottom edge of the sprite.
		pos.y += SpriteSize.y;												// move up pivot to bottom
		transform.position = pos;											// apply
		// The gauge is built only once. Max HP is EnemyMaxHP(Level) scaled by BaseHP as a
		// percentage, so 400 at 150 gives 600.
		if(!HPGauge)
		{
			obj = (GameObject)Instantiate(Resources.Load("Game/LifeGauge"));// instantiate shared object
			obj.name = "HPGauge";											// apply name
			obj.transform.parent = transform;								// assign child
			HPGauge = obj.GetComponent<LifeGauge>();						// pull component
			float depth = obj.transform.localPosition.z;
			obj.transform.localPosition = new Vector3(0, -SpriteSize.y - 0.025f, depth);
																			// set center bottom
			HPGauge.MaxValue = transform.root.GetComponent<GrowData>().EnemyMaxHP(Level) * BaseHP / 100;
			HPGauge.Value = HPGauge.MaxValue;								// apply HP
			HPGauge.SetupGauge();											// gauge value to sprite position
			HPratio = 1;
		}

		// Level
		if(!transform.FindChild("EnemyLevel"))
		{
			obj = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/EnemyLevel"));
			obj.name = "EnemyLevel";										// apply name
			Vector3 levelpos = obj.transform.localPosition;
			levelpos.y = -SpriteSize.y;
			obj.transform.parent = transform;								// assign child
			obj.transform.localPosition = levelpos;																// set center bottom
			obj.GetComponent<DrawNumber>().DrawNumSprite(Level);			// draw level
			foreach(Transform levelparts in transform.FindChild("EnemyLevel"))
			{
				levelparts.gameObject.layer = LayerMask.NameToLayer("Game");
			}
			if(isRare)
			{
				obj.transform.FindChild("Rare").gameObject.SetActive(true);
			}
		}
		// turn gauge
		obj = (GameObject)Instantiate(Resources.Load("Game/TurnGauge"));	// instantiate shared object
		obj.name = "TurnGauge";												// apply name
		obj.transform.parent = transform;									// assign child
		// This centers a row of BaseTurn pips spaced 0.04 apart. With BaseTurn 5 the row runs from
		// -0.08 to +0.08.
		obj.transform.localPosition = new Vector3(
						-(BaseTurn - 1) * 0.5f * 0.040f,
						 -SpriteSize.y - 0.055f,
						 obj.transform.localPosition.z
						 );
						 
		DrawTurnGauge();													// draw turn gauge
		// status
		obj = (GameObject)Instantiate(Resources.Load("Game/Battle/Status/EnemyStatus"));
																			// instantiate shared object
		obj.name = "EnemyStatus";											// apply name
		Vector3 stat_pos = obj.transform.localPosition;
		stat_pos.y = -SpriteSize.y - 0.095f;
		obj.transform.parent = transform;									// assign child
		obj.transform.localPosition = stat_pos;							// set center bottom
		// The lookup must follow the reparent above, or the child is not found.
		scrStat = transform.FindChild("EnemyStatus").GetComponent<Status>();// pull component
		scrStat.ParentObj = gameObject;
		addedTurn = false;

		Command = transform.FindChild("Command").gameObject;					// pull command object
		Command.SendMessage("SetupForEnemy", transform);					// set target
		StartCoroutine(StartAppear());										// start appear from off screen
	}

	// called from each frame
	void Update () {
		if(input.isTap)
		{
			// Retargeting happens only on a live enemy that is not already the target, and only
			// via the body collider. That collider's parent is this enemy.
			if(main.isGameOver == false &&
			   input.FirstHitGame.collider != null &&
			   input.FirstHitGame.collider.GetInstanceID() == ColliderInstanceID &&
			   input.FirstHitGame.collider.gameObject.transform.parent.gameObject != scrMyChar.TargetEnemy &&
			   HPGauge.Value > 0)
			{
				SetTarget();													// change to this enemy
				scrBtl.userTappedTarget = true;
				transform.root.FindChild("Menu/Achieve/AchieveList/220").GetComponent<AchiList>().Achieved();
			}
		}
	}
	
	// change target for this enemy from user tap
	private void SetTarget() {
		GameObject obj;														// for shared object
		obj = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/TargetMarker"));
																			// instantiate shared object
		obj.name = "TargetMarker";											// apply name
		float depth = obj.transform.localPosition.z;
		obj.transform.parent = transform;									// set child
		obj.transform.localPosition = new Vector3(0, 0, depth);				// localize
		scrMyChar.TargetEnemy = gameObject;									// save to battle script
	}
	
	// add turn as the max turn
	private void AddTurnMax() {
		// Turns are refilled only below BaseTurn. With BaseTurn 5, 0 becomes 5 and 6 stays 6.
		if(Turn < BaseTurn)
		{
			Turn += BaseTurn;
			DrawTurnGauge();
		}
	}

	private bool addedTurn;
	// add turn
	// <param name="num">adding turn</param>
	private void AddTurn(int num) {
		// This takes effect once per enemy turn. EnemyTurn and StartEnemy reset the flag.
		if(addedTurn == false)
		{
			addedTurn = true;
				Turn += num;
				DrawTurnGauge();
		}
	}

	// called from each enemy
	private void DrawTurnGauge() {
		// Pip "1" is the template and is switched on again before any copy is made. A Turn of 0 or
		// less shows no pips.
		transform.root.GetComponent<Utility>().SetActiveInChildren(transform.FindChild("TurnGauge"), null, false);
																			// temporary turn off
		for(int i = 1; i <= Turn; i++)
		{
			if(i <= Turn)
			{
				string objname = "TurnGauge/" + i.ToString();
				if(!transform.FindChild(objname))							// not exist the object
				{
					GameObject gauge = transform.FindChild("TurnGauge/1").gameObject;	// pull the object for copy
					GameObject obj = (GameObject)Instantiate(gauge);		// instantiate copied
					obj.name = i.ToString();								// name with i
					obj.transform.parent = gauge.transform.parent;			// assign parent
					obj.transform.localPosition = new Vector3((i - 1) * 0.040f, 0, 0);
																			// apply position
				}
				else
				{
					transform.FindChild(objname).gameObject.SetActive(true);// turn on existed object
				}
			}
		}
	}
	// enemy turn. called after my turn
	// if turn is 0, end your turn. if turn remains, we can use that action again.
	private void EnemyTurn() {
		addedTurn = false;
		Turn--;																// reduce turn
		DrawTurnGauge();													// draw turn gauge
		// With turns left, clearing isEnemyAttack ends the enemy phase without an attack.
		if(Turn <= 0)															// enemy attack
		{
			StartCoroutine(Attack());
		}
		else
		{
			scrBtl.isEnemyAttack = false;								// remaining turn and end enemy attack
		}
	}
	
	// ready for shot
	protected virtual IEnumerator Attack() {
		scrBtl.PuzzleFade.StartFade(new Color(0, 0, 0, 0.6f), 0.5f, FADE_TYPE.PUZZLE_FG);	// darken puzzle
		isAttackProcess = true;												// fire flag
		Anim.SetTrigger(AttackAnim);										// play attack anim
		// This waits for EndAttack to clear the flag, then FinishedAttack refills the turns.
		while(isAttackProcess)
			yield return null;
		FinishedAttack();
	}
	
	// finish attack after intermission
	protected void FinishedAttack() {
		AddTurnMax();														// add turn
		scrBtl.isEnemyAttack = false;										// finished enemy attack
	}

	// fire shot
	public virtual void FireShot() {
		Command.SendMessage("FireShot", new AttackWeaponData(			// init with data
									gameObject,
									this.transform.root.FindChild("Game/Battle/MyChar").gameObject,
									0,
									Vector3.zero
									));
	}

	// end action
	public virtual void EndAttack() {
		// Clearing this ends the wait loop in Attack.
		isAttackProcess = false;											// end anim flag
		if(Command){
			Command.GetComponent<CommandBase>().EndCommand();
		}
	}

	// receive parameter from the barrage
	private void ReceiveDamage(int damage) {
		// Shots reach this by SendMessage("ReceiveDamage"). Zero or negative damage skips the hit
		// effect and the Damage trigger, and negative damage raises HP. HP floors at 0, and the
		// ratio is taken after the floor.
		GameObject dam;
		// if it receive damage, the object generated.
		if(damage > 0)
		{
			dam = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/Damaged"));
																			// instantiate shared object
			float depth = dam.transform.localPosition.z;
			dam.transform.parent = transform;								// assign parent
			dam.transform.localPosition = new Vector3(0, 0, depth);			//  set center
		}
		// draw number form the center of bottom
		dam = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/PopupNum"));
																			// instantiate shared object
		dam.GetComponent<PopupNum>().SetupPopupNum(gameObject, damage, 0);	// init with damage num

		// check null before apply to LifeGauge
		if(!HPGauge)
			return;															// return immediately
		// if you receive minus damage, gauge value increase.
		// reduce gauge
		HPGauge.Value -= damage;
		if(HPGauge.Value < 0)
		{
			HPGauge.Value = 0;
			HPratio = 0;
		}
		HPratio = (float)HPGauge.Value / (float)HPGauge.MaxValue;
		HPGauge.DrawGauge();
		if(damage > 0)
		{
			Anim.SetTrigger("Damage");
		}
	}

	// set status
	// <param name="arg">data</param>
	private void SetStatus(STATUS_ARG arg) {
		scrStat.SetStatus(arg.Stat, arg.Steps, arg.Amount, false);			// set
	}

	// when dead
	protected virtual void Dead() {
		if(isDead) return;													// do not duplicate
		// This runs only once per enemy. The HPGauge, TurnGauge, EnemyStatus and EnemyLevel
		// children made by StartEnemy must exist for the destroys below.
		isDead = true;
		Achieve scrAchi;													// script
		scrAchi = transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>();
																			// pull achieve component
		transform.root.GetComponent<main>().Defeat++;						// count it
		scrAchi.CheckAchieveDefeatEnemy();									// check master defeat achieve
		scrAchi.CheckAchieveDefeatBossEnemy(name);							// check boss defeat achieve

		// delete components
		Destroy(transform.FindChild("HPGauge").gameObject);
		Destroy(transform.FindChild("TurnGauge").gameObject);
		Destroy(transform.FindChild("EnemyStatus").gameObject);
		Destroy(transform.FindChild("EnemyLevel").gameObject);

		Status scrStatus = transform.root.FindChild("Game/Battle/Status").GetComponent<Status>();
																			// pull component
		
		// instantiate
		string objName = "Defeat";
		if(isBoss == true)
		{
			objName = "DefeatLarge";
		}
		Anim.SetBool("Dead", true);
		GameObject obj = (GameObject)Instantiate(
						Resources.Load("Game/Battle/Effect/" + objName));	// instantiate shared object
		obj.GetComponent<DefeatEffect>().Setup(transform);
		// EXP gauge
		Transform objTop = transform.root.FindChild("UICameraPos/UI/Game/Effect");
																			// for parent
		if(objTop.FindChild("FlyingExp(idle)"))
		{
			// An idle pooled object is reused. Renaming it drops "(idle)" from its name, so it is
			// not picked up again.
			obj = objTop.FindChild("FlyingExp(idle)").gameObject;
			obj.SetActive(true);
		}
		else
		{
			obj = (GameObject)Instantiate(
						Resources.Load("Game/Puzzle/FlyingExp"));			// instantiate shared object
			obj.transform.parent = objTop;									// parent for select cursor
		}
		obj.name = "FlyingExp";												// apply name
		GrowData growdata = transform.root.GetComponent<GrowData>();
		// BaseExp is a percentage and the result is at least 1, so 1 * 50 / 100 = 0 becomes 1.
		int exp = growdata.DropExp(Level) * BaseExp / 100;
		if(exp <= 0) exp = 1;
		FlyingData data = new FlyingData(transform.position, 0, 0, 0, exp);

		obj.SendMessage("StartFlying", data);								// init with exp data
		// coin
		if(objTop.FindChild("FlyingCoin(idle)"))
		{
			obj = objTop.FindChild("FlyingCoin(idle)").gameObject;
			obj.SetActive(true);
		}
		else
		{
			obj = (GameObject)Instantiate(
						Resources.Load("Game/Puzzle/FlyingCoin"));			// instantiate shared object
			obj.transform.parent = objTop;									// parent for select cursor
		}
		obj.name = "FlyingCoin";

		int coin = growdata.DropCoin(Level) * BaseCoin / 100;
		if(coin <= 0) coin = 1;
		data = new FlyingData(transform.position, 0, 0, 0, coin);
		
		obj.SendMessage("StartFlying", data);								// init with adding coin

		// drop
		if(scrBtl.canDropKey())
		{
			GameObject key = (GameObject)Instantiate(Resources.Load("Game/Puzzle/DropKey"));
			key.transform.parent = objTop;
			key.transform.position = transform.position;
			key.name = "DropKey";
			key.transform.FindChild("1").SendMessage("StartDropItem");
		}
		if(this.DropItem)
		{
			GameObject item = (GameObject)Instantiate(Resources.Load("Game/Puzzle/DropItem"));
			Debug.Log("drop item : " + this.DropItem.name);
			this.DropItem.SetActive(true);
			this.DropItem.SendMessage("SetDropItemSprite", item);
			scrBtl.AddDropItem(this.DropItem);
			item.transform.parent = objTop;
			item.transform.position = transform.position;
			item.name = "DropItem";
			item.transform.FindChild("1").SendMessage("StartDropItem");
		}
		
		// check achievements
		scrStatus.CheckFromDefeatEnemy();

		// Pick a new target if this enemy was the target, or if the user never chose one.
		if(scrMyChar.TargetEnemy == gameObject || scrBtl.userTappedTarget == false)
		{
			scrBtl.userTappedTarget = false;
			scrBtl.SetTarget();
		}
	}

	// get current sprite size for setup position
	private Vector2 GetSpriteSize() {
		Transform body = transform.FindChild("1");
		Sprite sp = body.gameObject.GetComponent<SpriteRenderer>().sprite;
		// Size is pixels at 100 per unit, times local scale, so 200 px at scale 0.5 gives 1.0
		// unit. This is the full size; callers halve it.
		return new Vector2(sp.rect.width * 0.01f * body.localScale.x,
						   sp.rect.height * 0.01f * body.localScale.y);
	}

	// start appear game object
	protected virtual IEnumerator StartAppear() {
		Vector3 pos = transform.position;
		float startX = pos.x;
		Camera cam = transform.root.FindChild("GameCameraPos/GameCamera").camera;
		// The enemy starts half a screen width to the right and slides 0.02 left per frame until
		// it is clamped at its start. An offset of 1.5 takes 75 frames.
		float ofs = transform.root.GetComponent<Utility>().GetWorldScreenSize(cam).x * 0.5f;
		pos.x += ofs;
		transform.position = pos;
		while(pos.x > startX)
		{
			pos = transform.position;
			pos.x -= 0.02f;
			if(pos.x < startX)
			{
				pos.x = startX;
			}
			transform.position = pos;
			yield return null;
		}
	}
}

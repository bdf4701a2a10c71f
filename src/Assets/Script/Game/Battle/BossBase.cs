/*
 * Boss version of EnemyBase that adds a special attack on a fixed schedule and a name banner when
 * it appears. StartAppear finds the optional SpecialCommand child, sets it up and shows the banner
 * while the base appearance runs. Attack counts attacks, picks normal or special, and sets the
 * special flag that FireShot follows. It then waits for isAttackProcess to clear before calling
 * FinishedAttack.
 */
using UnityEngine;
using System.Collections;

public class BossBase : EnemyBase {

	public string NameJP = "Boss";
	public string NameEN = "Boss";
	public int Grade = 0;		// 0, Silver, 1:Gold

	public string SpecialNameJP = "command";
	public string SpecialNameEN = "command";
	public float SpecialNameJPposX;
	public float SpecialNameENposX;


	public string SpecialAttackAnim = "Attack1";
	/// <summary>
	/// FirstAttack is the attack number that first uses the special, and AttackCycle is the gap
	/// between later specials.
	/// </summary>
	public int FirstAttack = 2;
	public int AttackCycle = 3;
	public string ActivateEffectName = "IceCreamEffect";
	GameObject SpecialCommand;

	int counter = 0;
	bool special = false;
	GameObject SpecialInfo;
	main scrMain;

	protected override IEnumerator Attack(){
		// Each attack begins by fading the puzzle foreground toward 60% black over 0.5 seconds.
		scrBtl.PuzzleFade.StartFade(new Color(0,0,0,0.6f), 0.5f, FADE_TYPE.PUZZLE_FG);

		isAttackProcess = true;
		counter++;
		if( SpecialCommand ){
			// With FirstAttack 2 and AttackCycle 3, attacks 2, 5, 8 and so on are special; without
			// a SpecialCommand child every attack is normal.
			if( counter == FirstAttack || (counter > FirstAttack && ((counter - FirstAttack) % AttackCycle) == 0) ){
				special = true;
				if( ActivateEffectName != null ){
					GameObject activateObj = (GameObject)Instantiate(Resources.Load("Game/Battle/MyChar/" + ActivateEffectName));
					activateObj.transform.parent = transform;
					activateObj.transform.localPosition = new Vector3(0, 0, -0.1f);
				}
				// The skill name finishes drawing before the special animation is triggered.
				yield return StartCoroutine(SpecialCommand.GetComponent<CommandBase>().DrawSkillName(-1, SpecialNameJP, SpecialNameEN, SpecialNameJPposX, SpecialNameENposX));
				Anim.SetTrigger(SpecialAttackAnim);
			}
			else {
				special = false;
				Anim.SetTrigger(AttackAnim);
			}
		}
		else {
			special = false;
			Anim.SetTrigger(AttackAnim);
		}

		// ここ以降はAnimatorのコール
		while( isAttackProcess ){
			yield return null;
		}

		FinishedAttack();
	}
	public override void FireShot() {
		// special keeps the value chosen by the latest Attack, so the shot goes through the
		// command that matches the animation being played; the target is always
		// Game/Battle/MyChar.
		if( special ){
			SpecialCommand.SendMessage("FireShot", new AttackWeaponData(gameObject, transform.root.FindChild("Game/Battle/MyChar").gameObject, 0, Vector3.zero ));

		}
		else {
			Command.SendMessage("FireShot", new AttackWeaponData( gameObject, transform.root.FindChild("Game/Battle/MyChar").gameObject, 0, Vector3.zero ));
		}
	}
	public override void EndAttack() {
		base.EndAttack();

		// After the base cleanup, also ends the special command if the boss has one.
		if( SpecialCommand ){
			SpecialCommand.GetComponent<CommandBase>().EndCommand();
		}
	}

	protected override IEnumerator StartAppear(){
		scrMain = transform.root.GetComponent<main>();
		if( transform.FindChild("SpecialCommand") ){
			SpecialCommand = transform.FindChild("SpecialCommand").gameObject;
			SpecialCommand.SendMessage("SetupForEnemy", transform);
		}
		// The banner runs in parallel; only the base appearance is waited on.
		StartCoroutine(DrawBossName(3.0f));
		yield return StartCoroutine(base.StartAppear());
	}

	IEnumerator DrawBossName(float displayTime) {
		SpecialInfo = transform.root.FindChild("UICameraPos/SpecialInfo").gameObject;
		SpecialInfo.SetActive(true);
		SpecialInfo.transform.FindChild("Icon").gameObject.SetActive(true);
		// Grade 0 shows the silver icon, 1 shows gold, and any other value shows neither.
		if( Grade == 0 ){
			SpecialInfo.transform.FindChild("Icon/Silver").gameObject.SetActive(true);
			SpecialInfo.transform.FindChild("Icon/Gold").gameObject.SetActive(false);
		}
		else if( Grade == 1 ){
			SpecialInfo.transform.FindChild("Icon/Silver").gameObject.SetActive(false);
			SpecialInfo.transform.FindChild("Icon/Gold").gameObject.SetActive(true);
		}
		else {
			SpecialInfo.transform.FindChild("Icon/Silver").gameObject.SetActive(false);
			SpecialInfo.transform.FindChild("Icon/Gold").gameObject.SetActive(false);
		}
		SpecialInfo.transform.FindChild("MessageRed").gameObject.SetActive(true);
		SpecialInfo.transform.FindChild("Message").gameObject.SetActive(false);
		string defaultText;
		if( scrMain.Japanese ){
			defaultText = "　　[" + NameJP + "]だーっ！";
		}
		else {
			defaultText = "　　[" + NameEN + "] appeared!";
		}
		SpecialInfo.transform.FindChild("MessageRed").GetComponent<TextMesh>().text = defaultText;
		yield return new WaitForSeconds( displayTime );
		// Message is switched back on before SpecialInfo is hidden, so the panel is left with
		// Message on and MessageRed off.
		SpecialInfo.transform.FindChild("Icon").gameObject.SetActive(false);
		SpecialInfo.transform.FindChild("MessageRed").gameObject.SetActive(false);
		SpecialInfo.transform.FindChild("Message").gameObject.SetActive(true);
		SpecialInfo.SetActive(false);
		yield return new WaitForSeconds(Time.deltaTime);
	}


}

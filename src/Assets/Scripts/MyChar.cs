/*
 * Drives the player character in battle: it looks up scene objects by fixed paths, builds the HP
 * gauge, collects purchased attack items, and runs attacks as coroutines. Attack runs queued
 * skills, then stocked single attacks, then skills again, then stocked multi attacks, then skills
 * once more. Each AttackLoop sends messages to the chosen item's Command child and waits each
 * frame until EndAttack clears isAttackProcess. SkillQueue holds up to three equipped-skill slot
 * numbers and is mirrored as stock icons by RedrawSkillStock. Awake must run before InitMyChar,
 * and InitMyChar sets scrMain, which SetupSkill reads.
 */
using UnityEngine;
using System.Collections;

public class MyChar : MonoBehaviour {

    /// <summary>
    /// Recorded in Awake; StartAppear slides the character in from 1 unit to the left of this
    /// point.
    /// </summary>
    private Vector3 StartPos;

    [HideInInspector] public LifeGauge HPGauge;
    private main scrMain;
    GrowData grow;
    Puzzle scrPzl;
    Battle scrBtl;

    /// <summary>
    /// Number of stocked single attacks. AttackLoop fires one per pass and decrements it, and the
    /// stock icon to hide is the child named by the current count.
    /// </summary>
    [HideInInspector] public int lockAttackSingle = 0;
    [HideInInspector] public int lockAttackMulti = 0;
    /// <summary>
    /// Equip slot numbers (0 to 2) waiting to fire, front first; -1 marks an empty slot.
    /// GetSkillQueue takes from the front, AddSkillQueue fills the first gap, and StackSkillQueue
    /// pushes to the front.
    /// </summary>
    [HideInInspector] public int[] SkillQueue = new int[]{-1, -1, -1};
    /// <summary>
    /// FireShot passes this object as the target in the AttackWeaponData it builds.
    /// </summary>
    [HideInInspector] public GameObject TargetEnemy;
    private GameObject[] AttackSingle;
    private GameObject[] AttackMulti;
    private GameObject CurrentAttack;
    /// <summary>
    /// One entry per equip slot, null when that slot has no skill name in scrMain.EquipSkill.
    /// </summary>
    private GameObject[] Skill = new GameObject[3];
    /// <summary>
    /// Set true before each StartFire. AttackLoop waits frame by frame until EndAttack sets it
    /// false, so without that call the loop does not continue.
    /// </summary>
    private bool isAttackProcess;
    private Animator MyCharAnim;
    Transform StockGaugeSingle;
    Transform StockGaugeMulti;
    Transform StockGaugeSkill;
    /// <summary>
    /// Same path as StockGaugeSkill, but set in Awake so RedrawSkillStock can use it before
    /// InitMyChar runs.
    /// </summary>
    Transform StockParent;

    private fade Fade;
    [HideInInspector] public bool SkipMyCharSkill = false;

    /// <summary>
    /// When set, it receives ExecCommandFirst at the start of every Attack run.
    /// </summary>
    [HideInInspector] public GameObject ExecReserveObj = null;

    Status scrStat;
	/// <summary>
	/// Current HP over max HP, from 0 to 1. CreateHPGauge resets it to 1 and ReceiveDamage
	/// recomputes it.
	/// </summary>
	[HideInInspector] public float HPratio;
	GameObject PopupNumParent;

    /// <summary>
    /// Only caches objects here; the parts that depend on main, GrowData and Puzzle are resolved
    /// lazily in InitMyChar.
    /// </summary>
    void Awake(){
        StartPos = transform.position;

        StockParent = transform.root.FindChild("UICameraPos/UI/Game/StockAttackSkill");
        Fade = transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>();
        scrBtl = transform.parent.GetComponent<Battle>();
        scrStat = transform.parent.FindChild("Status").GetComponent<Status>();
        scrStat.ParentObj = gameObject;

		PopupNumParent = transform.FindChild("PopUpNum").gameObject;

    }

    /// <summary>
    /// Caches references only once, then rebuilds the per-battle state: skills, attack lists, a
    /// full HP gauge, status, an empty skill queue, and the entrance motion.
    /// </summary>
    public void InitMyChar()
    {
        if(!scrMain){
            scrMain = transform.root.GetComponent<main>();
        }
        if(!grow){
            grow = transform.root.GetComponent<GrowData>();
        }
        if(!scrPzl){
            scrPzl = transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
        }

        for(int i = 0 ; i < Skill.Length ; i++){
            SetupSkill(i);
        }

        if(!MyCharAnim){
            MyCharAnim = transform.FindChild("1").GetComponent<Animator>();
        }

        MyCharAnim.SetBool("Dead", false);

        if(!StockGaugeSingle){
            StockGaugeSingle = transform.root.FindChild("UICameraPos/UI/Game/StockAttackSingle");
        }
        if(!StockGaugeMulti){
            StockGaugeMulti = transform.root.FindChild("UICameraPos/UI/Game/StockAttackMulti");
        }
        if(!StockGaugeSkill){
            StockGaugeSkill = transform.root.FindChild("UICameraPos/UI/Game/StockAttackSkill");
        }

        // Rebuilt on every init, so items purchased since the last battle are included.
        AttackSingle = LoadAttackDeta(ITEM_TYPE.ATTACK_SINGLE);
        AttackMulti = LoadAttackDeta(ITEM_TYPE.ATTACK_MULTI);

        CreateHPGauge();

        scrStat.SetupStatusMyChar();
        // Cleared before the redraw so that icons left over from a previous battle are hidden.
        SkillQueue = new int[]{-1, -1, -1};
        RedrawSkillStock();

        main.isGameOver = false;
        StartCoroutine(StartAppear());

    }

    /// <summary>
    /// An empty skill name means the slot is unused. The slot's gauge is set up in both cases so it
    /// matches the new state.
    /// </summary>
    public void SetupSkill(int slot){
        Transform gauge = transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge" + slot.ToString());

        if(scrMain.EquipSkill[slot] == string.Empty){
            Skill[slot] = null;
            gauge.GetComponent<SkillGauge>().SetupGauge();
            return;
        }

        Skill[slot] = transform.root.FindChild("ITEM/" + scrMain.EquipSkill[slot]).gameObject;
        SetupCommand(Skill[slot], gauge);
        gauge.GetComponent<SkillGauge>().SetupGauge();

    }

    /// <summary>
    /// Creates the gauge prefab once and reactivates it on later calls. After WaitForDead destroys
    /// it, the stored reference tests false and a new one is instantiated. In every case HP is
    /// refilled to GrowData's MaxHP for the current level.
    /// </summary>
    private void CreateHPGauge()
    {
        if(!HPGauge){
            GameObject LifeGauge = (GameObject)Instantiate(Resources.Load("Game/LifeGauge"));
            LifeGauge.name = "LifeGauge";
            LifeGauge.transform.parent = transform;
            HPGauge = LifeGauge.GetComponent<LifeGauge>();
            float LocalZ = LifeGauge.transform.localPosition.z;
            // Places the gauge 0.2 below the character and keeps the prefab's own z.
            LifeGauge.transform.localPosition = new Vector3(0f, -0.2f, LocalZ);
        }else{
            transform.FindChild("LifeGauge").gameObject.SetActive(true);
        }

        HPGauge.MaxValue = grow.MaxHP(scrMain.Level);
        HPGauge.Value = HPGauge.MaxValue;
        HPGauge.SetupGauge();

        HPratio = 1;

    }
    
    /// <summary>
    /// Starts 1 unit left of StartPos and moves 0.02 per frame, so the slide takes about 50 frames.
    /// The clamp stops any overshoot before the Appear trigger fires.
    /// </summary>
    IEnumerator StartAppear(){
        //　出現
        Vector3 pos = StartPos;
        pos.x -= 1.0f;
        transform.position = pos;
        while(pos.x < StartPos.x){
            pos = transform.position;
            pos.x += 0.02f;
            if(pos.x > StartPos.x){
                pos.x = StartPos.x;
            }
            transform.position = pos;
            yield return null;
        }
        MyCharAnim.SetTrigger("Appear");
    }

    public void StartArea(){
    }

    public void ResetStockAttackGauge(){
        lockAttackSingle = 0;
        lockAttackMulti = 0;
        ResetStockAttackFolder(StockGaugeSingle);
        ResetStockAttackFolder(StockGaugeMulti);
    }
    /// <summary>
    /// Hides every active child, which clears all the stock icons under the given gauge.
    /// </summary>
    private void ResetStockAttackFolder(Transform parent){
        foreach(Transform childStock in parent){
            if(childStock.gameObject.activeSelf){
                childStock.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Works in two passes over the ITEM children: the first counts purchased items of the
    /// requested type, the second fills an array of exactly that size. Each matched item is also
    /// wired up through SetupCommand. If there are no matches, the array is empty.
    /// </summary>
    public GameObject[] LoadAttackDeta(ITEM_TYPE itemType){
        int Amount = 0;
        foreach(Transform child in transform.root.FindChild("ITEM")){
            if(child.GetComponent<SkillItem>()){
                SkillItem item = child.GetComponent<SkillItem>();
                if(item.Purchased && item.ItemType == itemType){
                    Amount ++;
                }
            }
        }

        GameObject[] Attack = new GameObject[Amount];

        int n = 0;
        foreach(Transform child in transform.root.FindChild("ITEM")){
            if(child.GetComponent<SkillItem>()){
                SkillItem item = child.GetComponent<SkillItem>();
                if(item.Purchased && item.ItemType == itemType){
                    Attack[n] = child.gameObject;
                    n ++;
                    SetupCommand(child.gameObject, itemType);
                }
            }
        }
        return Attack;
    }
    /// <summary>
    /// Routes single and multi items to their own level-up gauge; any other type is left untouched.
    /// </summary>
    private void SetupCommand(GameObject itemObj, ITEM_TYPE itemType){
        if(itemType == ITEM_TYPE.ATTACK_SINGLE){
            SetupCommand(itemObj, transform.root.FindChild("UICameraPos/UI/Game/GaugeSingle"));
        }else if(itemType == ITEM_TYPE.ATTACK_MULTI){
      		SetupCommand(itemObj, transform.root.FindChild("UICameraPos/UI/Game/GaugeMulti"));
        }
    }
    /// <summary>
    /// Items without a Command child are skipped. Otherwise the item is switched to the battle
    /// format, its Command receives SetupForMyChar with the item, and its exp gauge is linked to
    /// levelupParent.
    /// </summary>
    private void SetupCommand(GameObject itemObj, Transform levelupParent){
        if(!itemObj.transform.FindChild("Command")){
            return;
        }
        itemObj.GetComponent<SkillItem>().SetFormat(LIST_TYPE.BATTLE);
        itemObj.transform.FindChild("Command").gameObject.SendMessage("SetupForMyChar", itemObj);

        SkillExpGauge gauge =  itemObj.transform.FindChild("Level/ExpGauge").GetComponent<SkillExpGauge>();
        gauge.SetupGauge();
        gauge.skillGauge = levelupParent;
    }

    public IEnumerator Attack(){
        yield return StartCoroutine(Attack(false));
    }
    /// <summary>
    /// Each stage runs only while SkipMyCharSkill is false and at least one enemy is alive. Queued
    /// skills are drained before and after each stocked attack type. When isInitialAttack is true,
    /// the puzzle is told that the connection and attack process has ended. The parameterless
    /// overload passes false.
    /// </summary>
    public IEnumerator Attack(bool isInitialAttack){
        if(ExecReserveObj){
            ExecReserveObj.SendMessage("ExecCommandFirst");
        }

        while(true){
            if(SkillQueue[0] != -1 && !SkipMyCharSkill && scrBtl.AliveEnemyNum() > 0){
                yield return StartCoroutine(AttackLoop(ITEM_TYPE.SKILL));
            }else{
                break;
            }
        }
        if(lockAttackSingle > 0 && !SkipMyCharSkill && scrBtl.AliveEnemyNum() > 0){
            yield return StartCoroutine(AttackLoop(ITEM_TYPE.ATTACK_SINGLE));
        }
        while(true){
            if(SkillQueue[0] != -1 && !SkipMyCharSkill && scrBtl.AliveEnemyNum() > 0){
                yield return StartCoroutine(AttackLoop(ITEM_TYPE.SKILL));
            }else{
                break;
            }
        }
        if(lockAttackMulti > 0 && !SkipMyCharSkill && scrBtl.AliveEnemyNum() > 0){
            yield return StartCoroutine(AttackLoop(ITEM_TYPE.ATTACK_MULTI));
        }
        while(true){
            if(SkillQueue[0] != -1 && !SkipMyCharSkill && scrBtl.AliveEnemyNum() > 0){
                yield return StartCoroutine(AttackLoop(ITEM_TYPE.SKILL));
            }else{
                break;
            }
        }

        if(isInitialAttack){
            scrPzl.EndCheckConnectionAndAttackProcess();
        }
    }
    /// <summary>
    /// Drains the skill queue unless the game is over, then always re-enables piece movement.
    /// </summary>
    public IEnumerator ExecuteOnlySkill(){
        if(!main.isGameOver){
            while(true){
                if(SkillQueue[0] != -1 && !SkipMyCharSkill && scrBtl.AliveEnemyNum() > 0){
                    yield return StartCoroutine(AttackLoop(ITEM_TYPE.SKILL));
                }else{
                    break;
                }
            }
        }

        scrPzl.AllowPieceMove();
    }
    /// <summary>
    /// Locks piece movement and fades the puzzle foreground from clear to 60% black over 0.5
    /// seconds. It then picks a random item for single or multi attacks, or dequeues the next skill
    /// slot.
    /// </summary>
    public IEnumerator AttackLoop(ITEM_TYPE itemType){
        scrPzl.lockPieceMove = true;

        int SkillNo = 0;
        Fade.StartFade(new Color(0f, 0f, 0f, 0f), new Color(0f, 0f, 0f, 0.6f), 0.5f, FADE_TYPE.PUZZLE_FG);

        if(itemType == ITEM_TYPE.ATTACK_SINGLE){
            CurrentAttack = AttackSingle[Random.Range(0, AttackSingle.Length)];
        }else if(itemType == ITEM_TYPE.ATTACK_MULTI){
            CurrentAttack = AttackMulti[Random.Range(0, AttackMulti.Length)];
        }else if(itemType == ITEM_TYPE.SKILL){
            SkillNo = GetSkillQueue();
            CurrentAttack = Skill[SkillNo];
        }

        GameObject command = CurrentAttack.transform.FindChild("Command").gameObject;
        command.SendMessage("StartAttackAnim", transform);
        // Waits about one frame's duration after StartAttackAnim before the first shot.
        yield return new WaitForSeconds(Time.deltaTime);

        // Read once before the loop, so the exp reward keeps the same value even if the item
        // levels up mid-loop.
        int CurrentAttackLevel = CurrentAttack.GetComponent<SkillItem>().Level;
        // One pass per shot; the loop stops early once no enemy is alive.
        while(true){
            if(scrBtl.AliveEnemyNum() == 0){
                break;
            }

            isAttackProcess = true;
            if(itemType == ITEM_TYPE.ATTACK_SINGLE){
                // For example, a count of 3 hides icon "3" and becomes 2. The loop then repeats
                // until the count reaches 0.
                if(StockGaugeSingle.FindChild(lockAttackSingle.ToString())){
                    StockGaugeSingle.FindChild(lockAttackSingle.ToString()).gameObject.SetActive(false);
                }
                lockAttackSingle--;
            }else if(itemType == ITEM_TYPE.ATTACK_MULTI){
                if(StockGaugeMulti.FindChild(lockAttackMulti.ToString())){
                    StockGaugeMulti.FindChild(lockAttackMulti.ToString()).gameObject.SetActive(false);
                }
                lockAttackMulti--;
            }else{
                // A skill fires exactly once per AttackLoop call and activates the gauge of the
                // slot it came from.
                RedrawSkillStock();
                transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge" + SkillNo.ToString()).GetComponent<SkillGauge>().ActivateSkill();
            }

            command.SendMessage("StartFire");
            while(isAttackProcess){
                yield return null;
            }

            // 必殺技以外の場合はMCLv経験値加算
            if(itemType == ITEM_TYPE.ATTACK_SINGLE || itemType == ITEM_TYPE.ATTACK_MULTI){
                // For example, if PieceExp returns 5 for the item's level, the item gains 20 exp.
                // Skills earn no exp here.
                int ExpMyChar = grow.PieceExp(CurrentAttackLevel) * 4;
                CurrentAttack.transform.FindChild("Level/ExpGauge").GetComponent<SkillExpGauge>().AddAmount(ExpMyChar);
            }

            if(itemType == ITEM_TYPE.ATTACK_SINGLE && lockAttackSingle <= 0 ||
                    itemType == ITEM_TYPE.ATTACK_MULTI && lockAttackMulti <= 0 ||
                    itemType == ITEM_TYPE.SKILL){
                break;
            }
        }
        // Sent whether the loop ended by using up the stock or because no enemy was left.
        command.SendMessage("EndAttackAnim");

    }
    /// <summary>
    /// Ends the shot that AttackLoop is waiting on and tells the current item's Command to finish.
    /// </summary>
    public void EndAttack(){
        isAttackProcess = false;
        if(CurrentAttack){
            CurrentAttack.transform.FindChild("Command").gameObject.SendMessage("EndCommand");
        }
    }
    /// <summary>
    /// Builds the attack data with this object as the source and TargetEnemy as the target, then
    /// hands it to the current item's Command.
    /// </summary>
    private void FireShot(){
        AttackWeaponData AttackData = new AttackWeaponData(gameObject, TargetEnemy, 0, Vector3.zero);
        CurrentAttack.transform.FindChild("Command").gameObject.SendMessage("FireShot", AttackData);
    }

    /// <summary>
    /// Pops the front slot and shifts the rest forward. For example, [2,0,-1] returns 2 and leaves
    /// [0,-1,-1]. On an empty queue it returns -1, so callers check SkillQueue[0] first.
    /// </summary>
    private int GetSkillQueue(){
        int val = SkillQueue[0];
        SkillQueue[0] = SkillQueue[1];
        SkillQueue[1] = SkillQueue[2];
        SkillQueue[2] = -1;
        RedrawSkillStock();

        return val;
    }
    /// <summary>
    /// Puts the value in the first empty slot. When all three slots are filled, the value is
    /// dropped.
    /// </summary>
    public void AddSkillQueue(int val){
        for(int i = 0 ; i < SkillQueue.Length ; i ++){
            if(SkillQueue[i] == -1){
                SkillQueue[i] = val;
                RedrawSkillStock();
                return;
            }
        }
    }
    /// <summary>
    /// Pushes to the front and drops whatever was in the last slot. For example, [1,2,-1] with 0
    /// becomes [0,1,2].
    /// </summary>
    public void StackSkillQueue(int val){
        SkillQueue[2] = SkillQueue[1];
        SkillQueue[1] = SkillQueue[0];
        SkillQueue[0] = val;
        RedrawSkillStock();
    }
    /// <summary>
    /// For each skill slot number 0 to 2, finds where it sits in the queue (the last match wins if
    /// it appears twice). It shows the icon named by that number, creating it from its resource on
    /// first use, and spaces icons 0.08 apart by queue position. For example, slot 1 at queue
    /// position 2 sits at x 0.16. Numbers not in the queue have their icons hidden.
    /// </summary>
    private void RedrawSkillStock(){
        for(int No = 0 ; No < 3 ; No++){
            bool StockFlag = false;
            int Position = 0;
            for(int i = 0 ; i < SkillQueue.Length ; i++){
                if(SkillQueue[i] == No){
                    StockFlag = true;
                    Position = i;
                }
            }

            if(StockFlag){
                GameObject CurrentFolder;
                if(StockParent.FindChild(No.ToString())){
                    CurrentFolder = StockParent.FindChild(No.ToString()).gameObject;
                    CurrentFolder.SetActive(true);
                }else{
                    CurrentFolder = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/StockAttackSkill" + No.ToString()));
                    CurrentFolder.name = No.ToString();
                    CurrentFolder.transform.parent = StockParent;
                }

                CurrentFolder.transform.localPosition = new Vector3(Position * 0.08f, 0f, 0f);

            }else{
                if(StockParent.FindChild(No.ToString())){
                    StockParent.FindChild(No.ToString()).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// A negative value heals and positive damage hurts; the popup number is shown either way. HP
    /// below 0 is clamped to 0 and triggers DamageCritical. A hit that lands exactly on 0 triggers
    /// Damaged instead. Healing is capped at the maximum.
    /// </summary>
    private void ReceiveDamage(int damage){
        GameObject popObj;
        if(damage > 0){
            popObj = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/Damaged"));
            float LocalZ = popObj.transform.localPosition.z;
            popObj.transform.parent = transform;
            popObj.transform.localPosition = new Vector3(0, 0, LocalZ);
        }
        popObj = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/PopupNum"));
        popObj.GetComponent<PopupNum>().SetupPopupNum(PopupNumParent, damage, 0);

		HPGauge.Value -= damage;
		if(HPGauge.Value < 0){
            HPGauge.Value = 0;
            HPratio = 0;
            MyCharAnim.SetTrigger("DamageCritical");
		}else if(damage > 0){
            MyCharAnim.SetTrigger("Damaged");
        }else if(HPGauge.Value > HPGauge.MaxValue){
            HPGauge.Value = HPGauge.MaxValue;
		}
        // Recomputed after the clamps, so it stays between 0 and 1.
        HPratio = (float)HPGauge.Value / (float)HPGauge.MaxValue;
		HPGauge.DrawGauge();

        Debug.Log("Damage " + name + " damage:" + damage + " HP:" + HPGauge.Value + "/" + HPGauge.MaxValue);
	}
    /// <summary>
    /// Forwards the status change to Status with the final argument set to true.
    /// </summary>
    private void SetStatus(STATUS_ARG arg){
        scrStat.SetStatus(arg.Stat, arg.Steps, arg.Amount, true);
    }

    /// <summary>
    /// Any HP above 0 counts as alive, including 1.
    /// </summary>
    public bool isAlive(){
        if(HPGauge.Value > 0){
            return true;
        }else{
            return false;
        }
    }
    private void Dead(){
    }
    /// <summary>
    /// ReserveSave is set on every call, but only the first call while not in game over sets the
    /// flag and starts WaitForDead.
    /// </summary>
    public void GameOver(){
        Debug.Log("Game Over.");
        main.ReserveSave = true;
        if(main.isGameOver){
            return;
        }

        main.isGameOver = true;
        StartCoroutine(WaitForDead());
    }
    /// <summary>
    /// After a one-second delay, removes the HP gauge and switches the animator to the dead state.
    /// </summary>
    private IEnumerator WaitForDead(){
        yield return new WaitForSeconds(1.0f);
        if(transform.FindChild("LifeGauge")){
            Destroy(transform.FindChild("LifeGauge").gameObject);
        }
        MyCharAnim.SetBool("Dead", true);
    }

    public void ContinueMyChar(GameObject soul){
        StartCoroutine(ContinueMyCharProcess(soul));
    }
    /// <summary>
    /// Plays the two angel effects and the revive triggers on both the soul and this character. It
    /// waits at least one second and then until the MyCharRevive state ends. After that it restores
    /// full HP, resumes the battle, clears game over, fires any queued skills, and re-enables piece
    /// movement.
    /// </summary>
    IEnumerator ContinueMyCharProcess(GameObject soul){
        GameObject Angel = (GameObject)Instantiate(Resources.Load("Game/Battle/MyChar/Angel0"));
        Angel.transform.parent = transform;
        Angel.transform.localPosition = Vector3.zero;
        Angel = (GameObject)Instantiate(Resources.Load("Game/Battle/MyChar/Angel1"));
        Angel.transform.parent = transform;
        Angel.transform.localPosition = Vector3.zero;
        soul.transform.FindChild("1").GetComponent<Animator>().SetTrigger("Revive");
        MyCharAnim.SetTrigger("Revive");
        yield return new WaitForSeconds(1.0f);
        while(MyCharAnim.GetCurrentAnimatorStateInfo(0).IsName("MyCharRevive")){
            yield return null;
        }
        CreateHPGauge();
        transform.parent.GetComponent<Battle>().ContinueBattle();
        main.isGameOver = false;
        while(true){
            if(SkillQueue[0] != -1 && !SkipMyCharSkill && scrBtl.AliveEnemyNum() > 0){
                yield return StartCoroutine(AttackLoop(ITEM_TYPE.SKILL));
            }else{
                break;
            }
        }
        scrPzl.AllowPieceMove();
    }

    /// <summary>
    /// Raises the level by one, resets exp to 0, and refills HP to the new maximum. The level-up
    /// popup is shown only in the puzzle scene, parented to the game UI with the prefab's z kept.
    /// </summary>
    public void LevelUp(){
        scrMain.Level ++;
        scrMain.Exp = 0;
        scrMain.RedrawCoinCandyLevel(transform.root.FindChild("UICameraPos/UI/Game"));
        HPGauge.MaxValue = grow.MaxHP(scrMain.Level);
        HPGauge.Value = HPGauge.MaxValue;
        HPGauge.DrawGauge();
        transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchieveMyCharLevel();

        if(main.Scene == SCENE_ID.PUZZLE){
            GameObject popObj = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/LevelUp"));
            float LocalZ = popObj.transform.localPosition.z;
            popObj.transform.parent = transform.root.FindChild("UICameraPos/UI/Game");

            Vector3 v = popObj.transform.localPosition;
            v.z = LocalZ;
            popObj.transform.localPosition = v;
        }

    }
    /// <summary>
    /// Gives the same amount to the player's exp gauge and to the exp gauge of every equipped
    /// skill; empty slots are skipped.
    /// </summary>
    public void AddExp(int amount){
        transform.root.FindChild("UICameraPos/UI/Level/ExpGauge").GetComponent<ExpGauge>().AddAmount(amount);
        for(int i = 0 ; i < Skill.Length ; i ++){
            if(Skill[i]){
                Skill[i].transform.FindChild("Level/ExpGauge").GetComponent<SkillExpGauge>().AddAmount(amount);
            }
        }
    }
}

/*
 * Runs the skill-equip screen. The player taps an item in a scrollable item list, or one of three
 * skill slots, to select it; tapping the same item again shows its details, and dragging it onto a
 * slot equips it, or onto the Detach area unequips it. SetSkillProcess is a per-frame coroutine:
 * it calls StartSetSkill to hide the map and HUD, place the list and compute drag limits, then
 * reads the static input state each frame until Back or Android Escape, and finally calls
 * EndSetSkill to restore everything. The selection state (SelectItem, isSelectItem,
 * ItemStartLocalPos, isSkillSlotItem, isSwipeItem, isSnap) is shared across frames, and Awake must
 * have cached the child objects first.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// スキル装備シーン
/// </summary>
public class SetSkill : MonoBehaviour
{
    /// <summary>
    /// Fade colour used when the screen opens; EndSetSkill fades to fully transparent instead.
    /// </summary>
    public Color FadeColor;

    /// <summary>
    /// アイテムリストのTransform
    /// </summary>
    Transform ItemList;

    /// <summary>
    /// Supplies EquipSkill, which holds one item name per slot index with string.Empty for an empty
    /// slot, plus the Japanese language flag read by ShowHowTo.
    /// </summary>
    main scrMain;

    /// <summary>
    /// ユーティリティクラス
    /// </summary>
    Utility scrUtil;

    /// <summary>
    /// スワイプリミット
    /// </summary>
    float LimitLeft;

    /// <summary>
    /// スワイプ リミット
    /// </summary>
    float LimitRight;

    /// <summary>
    /// スワイプ リミット
    /// </summary>
    float LimitTop;

    /// <summary>
    /// スワイプ リミット
    /// </summary>
    float LimitBottom;

    /// <summary>
    /// アイテムスワイプ リミット
    /// </summary>
    float ItemLeft;

    /// <summary>
    /// アイテムスワイプ リミット
    /// </summary>
    float ItemRight;

    /// <summary>
    /// アイテムスワイプ リミット
    /// </summary>
    float ItemTop;

    /// <summary>
    /// アイテムスワイプ リミット
    /// </summary>
    float ItemBottom;

    /// <summary>
    /// アイテムを外すエリア
    /// </summary>
    GameObject Detach;

    /// <summary>
    /// 選択カーソル
    /// </summary>
    GameObject Cursor;

    /// <summary>
    /// ターゲットカーソル
    /// </summary>
    GameObject DestCursor;

    /// <summary>
    /// アイテムを装備するスキル枠
    /// </summary>
    GameObject[] SkillSlot = new GameObject[3];

    /// <summary>
    /// 選択中のアイテム
    /// </summary>
    GameObject SelectItem;

    /// <summary>
    /// アイテム選択中
    /// </summary>
    bool isSelectItem;

    /// <summary>
    /// アイテム選択前のローカル座標
    /// </summary>
    Vector3 ItemStartLocalPos;

    /// <summary>
    /// アイテムスワイプ中
    /// </summary>
    bool isSwipeItem;

    /// <summary>
    /// スキル枠から選択したかどうか
    /// </summary>
    int isSkillSlotItem = -1;

    /// <summary>
    /// アイテムリスト座標
    /// </summary>
    bool isSnap;
    /// <summary>
    /// World position that Snap eases the item list toward while isSnap is set.
    /// </summary>
    Vector3 DestPos;
    /// <summary>
    /// List position recorded in StartSetSkill; StartItemSnap measures item offsets from it.
    /// </summary>
    Vector3 InitITEMListPos;

    /// <summary>
    /// CheckMoveLimit turns each arrow off when the list is within 0.04 units of the matching
    /// limit.
    /// </summary>
    GameObject ArrowUp;
    GameObject ArrowDown;
    GameObject ArrowLeft;
    GameObject ArrowRight;

    /// <summary>
    /// HowTo表示
    /// </summary>
    bool isHowToRunning;
    /// <summary>
    /// Index of the next how-to message. It is shared by both languages, whose arrays both hold
    /// five entries, and it is not reset between openings of the screen.
    /// </summary>
    int HowToNum;
    private string[] HowToJP ={ "まずタップして選んでね", "次にドラッグで装備枠へ！", "２回タップで詳しい情報も！",
                              "装備枠のドラッグで外せるよ", "ややこしい？ごめんねえ～" };

    private string[] HowToEN ={ "First, tap an item.", "Next, drag to slot.", "Tap*2:descriptions.",
                              "Detach:Drag slot to detach.", "How complicate!"};

    /// <summary>
    /// Slots are looked up as children named "0", "1" and "2". The tap handling uses those same
    /// names to tell slot taps from list-item taps.
    /// </summary>
    void Awake()
    {
        scrMain = transform.root.GetComponent<main>();
        scrUtil = transform.root.GetComponent<Utility>();

        ItemList = transform.root.FindChild("ITEM");
        Detach = transform.FindChild("Detach").gameObject;
        Cursor = transform.FindChild("Cursor").gameObject;
        DestCursor = transform.FindChild("DestCursor").gameObject;
        
        for (int i = 0; i < SkillSlot.Length; i++)
        {
            SkillSlot[i] = (transform.FindChild(i.ToString())).gameObject;
        }

        ArrowUp = transform.root.FindChild("UICameraPos/UI/Arrow/Up").gameObject;
        ArrowDown = transform.root.FindChild("UICameraPos/UI/Arrow/Down").gameObject;
        ArrowLeft = transform.root.FindChild("UICameraPos/UI/Arrow/Left").gameObject;
        ArrowRight = transform.root.FindChild("UICameraPos/UI/Arrow/Right").gameObject;
    }



    /// <summary>
    /// スキルセットの処理
    /// </summary>
    public IEnumerator SetSkillProcess()
    {
        // Must run before the loop so the list position, limits and InitITEMListPos are set before
        // any input is handled.
        StartSetSkill();

        // Local copy fetched from the same Utility component as the scrUtil field.
        Utility scrUtil = transform.root.GetComponent<Utility>();

        while (true)
        {
            // The Android back key leaves the loop exactly like the Back button, so EndSetSkill
            // still runs.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    break;
                }
            }

            if (input.isTap)
            {
                // アイテムがタップされた場合
                if (input.FirstHit && input.FirstHit.collider.tag == "Item")
                {
                    // Slot objects and list items both carry the "Item" tag; only their names tell
                    // them apart.
                    GameObject tapObj = input.FirstHit.collider.gameObject;

                    // アイテムタップの場合
                    if (tapObj.name == "0" || tapObj.name == "1" || tapObj.name == "2")
                    {
                        // 詳細表示対象の決定
                        int.TryParse(tapObj.name, out isSkillSlotItem);

                        // スキル枠タップだが、空の場合は詳しく無し
                        if (scrMain.EquipSkill[isSkillSlotItem] == string.Empty)
                        {
                            // Nulling tapObj skips the selection block below, so an empty slot can
                            // never be selected.
                            tapObj = null;
                        }
                        else
                        {
                            // 移動して詳しく
                            GameObject g = transform.root.FindChild("ITEM/" + scrMain.EquipSkill[isSkillSlotItem]).gameObject;
                            Debug.Log("focus " + g.name);
                            // The list scrolls to the equipped item, but the selection below is
                            // still the slot object itself.
                            StartItemSnap(g);
                        }
                    }
                    else
                    {
                        // Marks the selection as coming from the list. This changes drag clamping
                        // depth, Detach eligibility and the equip path.
                        isSkillSlotItem = -1;
                    }


                    // アイテムタップ
                    if (tapObj)
                    {
                        // Three cases: nothing selected selects the tap; a second tap on the
                        // selected object opens the info view; a tap on another object switches
                        // selection, and SelectItemCursor returns the old item home first.
                        if (!isSelectItem)
                        {
                            // 未選択状態ならタップした位置のアイテムを選択
                            SelectItemCursor(tapObj);
                        }
                        else if (isSelectItem && tapObj == SelectItem)
                        {
                            // 詳細表示
                            SetActiveForItemInfo(false);
                            // For a slot, the info shown belongs to the list item named in
                            // EquipSkill for that slot, not to the slot object. Arrows stay hidden
                            // during the info view and are shown again afterwards.
                            if (isSkillSlotItem >= 0)
                            {
                                scrUtil.HideArrow();
                                yield return StartCoroutine(scrUtil.ShowItemInfoProcess(transform.root.FindChild("ITEM/" + scrMain.EquipSkill[isSkillSlotItem]).gameObject));
                                scrUtil.ShowArrow(true,true,true,true);
                            }
                            else
                            {
                                yield return StartCoroutine(scrUtil.ShowItemInfoProcess(tapObj));
                            }
                            // Restores the Back button and slots hidden before the info view.
                            SetActiveForItemInfo(true);
                        }
                        else
                        {
                            SelectItemCursor(tapObj);
                        }
                    }
                }
                else
                {
                    // 選択中は選択解除
                    if (isSelectItem)
                    {
                        // Back puts the item straight back, because the loop breaks below in this
                        // same frame and nothing would drive an animated return.
                        if (input.FirstHit && input.FirstHit.collider.gameObject.name == "Back(SetSkill)")
                        {
                            // すぐに戻る
                            SelectItemCursor(null, true);
                        }
                        else
                        {
                            // ゆっくり選択解除
                            SelectItemCursor(null);
                        }
                    }
                }

                // 戻る
                if (input.FirstHit && input.FirstHit.collider.gameObject.name == "Back(SetSkill)")
                {
                    break;
                }
            }


            // The selected item is dragged only when the swipe began on it. Any other swipe falls
            // to the else branch and scrolls the list instead.
            if (input.isSwipe && input.FirstHit && input.FirstHit.collider.gameObject == SelectItem)
            {
                // アイテム スワイプ
                SwipeItem(SelectItem);
                scrUtil.HideArrow();
                // The Detach area appears only for drags that began on a slot, matching
                // SelectNearestTarget, which considers Detach only in that case.
                if (!Detach.activeSelf && isSkillSlotItem >= 0)
                {
                    Detach.SetActive(true);
                }
                // Called for its side effect of moving DestCursor onto the current drop candidate.
                SelectNearestTarget();
            }
            else
            {
                // 各処理
                if (SelectItem && isSwipeItem)
                {
                    // アイテム リリース
                    isSwipeItem = false;
                    // Runs on the first frame with no swipe after a drag. The item starts easing
                    // home, and the equip path below overrides this by setting its position
                    // directly.
                    SelectItem.SendMessage("SetSnapDestination", ItemStartLocalPos);
                    Detach.SetActive(false);
                    // The drop target is taken from the item's position at release. Null means
                    // nothing was within range, and the item just returns.
                    GameObject nearest = SelectNearestTarget();
                    scrUtil.ShowArrow(true,true,true,true);


                    if (nearest)
                    {
                        if (nearest.name != "Detach")
                        {
                            // ドロップ
                            Debug.Log("dorop " + SelectItem.name);

                            int no;
                            // Slot objects are named by index, so the name parses to the target
                            // slot number.
                            int.TryParse(nearest.name, out no);
                            EquipSkill(no);

                            SelectItemCursor(null);
                        }
                        else
                        {
                            // ドラッグアンドドロップで外す
                            int no;
                            // Detach can only be the nearest target for a drag from a slot, so
                            // SelectItem.name is that slot's index.
                            int.TryParse(SelectItem.name, out no);
                            DetachSkill(no);
                            // DetachSkill has already cleared the cursor and isSelectItem;
                            // clearing SelectItem completes the deselection.
                            SelectItem = null;
                        }
                    }
                    DestCursor.SetActive(false);
                }

                // アイテムリストのスナップ
                if (isSnap)
                {
                    // Snap runs before SwipeList, so a new swipe this frame still cancels it via
                    // isSnap.
                    Snap();
                }


                // アイテムリストのスワイプ
                SwipeList();
                // Clamping after the swipe keeps the list inside the limits computed in
                // StartSetSkill and updates the arrows.
                CheckMoveLimit();
            }

            yield return null;
        }
        EndSetSkill();
    }

    /// <summary>
    /// アイテムを表示
    /// </summary>
    /// <param name="g"></param>
    void StartItemSnap(GameObject g)
    {
        // Subtracts the item's local offset from the starting list position so the item lands
        // where the list origin began. Example: start (1, 2) and item local (0.5, -0.3) give
        // destination (0.5, 2.3).
        Vector3 setPos = InitITEMListPos - g.transform.localPosition;
        // Keeps the list's current depth so only x and y are animated.
        setPos.z = ItemList.position.z;

        StartSnap(setPos);
    }

    /// <summary>
    /// アイテムのスナップ開始
    /// </summary>
    /// <param name="pos"></param>
    void StartSnap(Vector3 pos)
    {
        DestPos = pos;
        isSnap = true;
    }

    /// <summary>
    /// アイテムリストのスナップ
    /// </summary>
    void Snap()
    {
        Vector3 pos = ItemList.position;
        // Covers 8% of the remaining gap each frame, so a gap of 1.0 becomes 0.92 and then 0.8464,
        // easing out.
        pos += (DestPos - pos) * 0.08f;
        // The check is only on x and y. Once the gap is under 0.003 the list jumps exactly to
        // DestPos and snapping stops.
        if (Vector2.Distance(pos, DestPos) < 0.003f)
        {
            Debug.Log("arrived.");
            pos = DestPos;
            isSnap = false;
        }

        ItemList.position = pos;
    }



    /// <summary>
    /// 指定したスキル枠に、指定したアイテムを装備
    /// </summary>
    void EquipSkill(int slotNo)
    {
        // Filled only for a drag from a slot, with the list item that slot held. The swap and
        // equip steps below use it.
        GameObject beforeSetSkillItem = null;
        // Clears the item's old slot. A list item already equipped elsewhere is detached from that
        // slot; a drag from slot i detaches slot i and remembers its item.
        for (int i = 0; i < scrMain.EquipSkill.Length; i++)
        {
            if (scrMain.EquipSkill[i] == SelectItem.name)
            {
                // ドロップしたアイテムはすでに他の枠に装備されている場合
                Debug.Log("same skill another slot exist. slot" + i);
                DetachSkill(i);
            }
            else if (SelectItem.name == i.ToString())
            {
                // あらかじめ装備しているスキル枠からドラッグアンドドロップされた場合
                string beforeSetSkillStr = "ITEM/" + scrMain.EquipSkill[isSkillSlotItem];
                beforeSetSkillItem = transform.root.FindChild(beforeSetSkillStr).gameObject;
                DetachSkill(i);
            }
        }

        // ドロップしたアイテム がもともと装備していて、ドロップ先にも装備されていた場合
        if (scrMain.EquipSkill[slotNo] != string.Empty)
        {
            if (isSkillSlotItem >= 0)
            {
                GameObject dropSkillItem = transform.root.FindChild("ITEM/" + scrMain.EquipSkill[slotNo]).gameObject;
                dropSkillItem.GetComponent<SkillItem>().EquipSkill(isSkillSlotItem);
            }
            else
            {
                transform.root.FindChild("ITEM/" + scrMain.EquipSkill[slotNo]).GetComponent<SkillItem>().DetachSkill(slotNo);
            }
        }

        if (isSkillSlotItem >= 0)
        {
            beforeSetSkillItem.GetComponent<SkillItem>().EquipSkill(slotNo);
        }
        else
        {
            SelectItem.GetComponent<SkillItem>().EquipSkill(slotNo);
        }

        // Starts the delayed icon redraw for the target slot and, for a slot drag, the source slot
        // too.
        StartCoroutine(RedrawSkillSlot(slotNo));

        // Puts the dragged object straight back, overriding the eased return begun at release.
        SelectItem.transform.localPosition = ItemStartLocalPos;
    }


    IEnumerator RedrawSkillSlot(int slotNo)
    {
        // Waits one frame's duration before redrawing slot icons.
        yield return new WaitForSeconds(Time.deltaTime);
        scrUtil.SetSkillIcon(transform, slotNo);

        if (isSkillSlotItem >= 0)
        {
            scrUtil.SetSkillIcon(transform, isSkillSlotItem);
        }
    }

    /// <summary>
    /// 指定したスキル枠から、指定したアイテムを外す
    /// </summary>
    /// <param name="slotNo"></param>
    void DetachSkill(int slotNo)
    {
        // Finds the list item named in EquipSkill for this slot and tells it to unequip that slot.
        transform.root.FindChild("ITEM/" + scrMain.EquipSkill[slotNo]).GetComponent<SkillItem>().DetachSkill(slotNo);
        Cursor.transform.parent = transform;
        Cursor.SetActive(false);
        // Clears the cursor and flag but leaves SelectItem set, since the next line and the
        // callers still use it.
        isSelectItem = false;

        scrUtil.SetSkillIcon(transform, slotNo);

        // SelectItem must be non-null here.
        SelectItem.transform.localPosition = ItemStartLocalPos;
    }



    /// <summary>
    /// アイテムを選択状態にする
    /// </summary>
    /// <param name="g"></param>
    void SelectItemCursor(GameObject g)
    {
        // The default deselection animates the item home rather than placing it at once.
        SelectItemCursor(g, false);
    }

    /// <summary>
    /// アイテムを選択状態にする
    /// </summary>
    /// <param name="g"></param>
    void SelectItemCursor(GameObject g, bool isPutImmediately)
    {
        if (g)
        {
            // もし選択していたら選択解除
            if (SelectItem)
            {
                // The previous item is deselected with an animated return before the new one
                // replaces it.
                SelectItemCursor(null);
            }

            // 引数で指定されたアイテムを選択
            isSelectItem = true;
            SelectItem = g;
            // Remembered so a drop, cancel or deselect can return the item to where it was picked
            // up.
            ItemStartLocalPos = g.transform.localPosition;
            Cursor.SetActive(true);
            // Parenting the cursor to the item makes it follow the item while dragged.
            Cursor.transform.parent = SelectItem.transform;
            Cursor.transform.localPosition = new Vector3(0, 0, 0.1f);

            Debug.Log("select item : " + SelectItem.name);
        }
        else
        {
            // 選択解除
            if (isPutImmediately)
            {
                // Deselection dereferences SelectItem, so callers pass null only while something
                // is selected.
                SelectItem.transform.localPosition = ItemStartLocalPos;
            }
            else
            {
                SelectItem.SendMessage("SetSnapDestination", ItemStartLocalPos);
            }
            SelectItem = null;
            isSelectItem = false;
            // The cursor is reparented back so it no longer moves with the released item.
            Cursor.transform.parent = transform;
            Cursor.SetActive(false);
        }
    }


    /// <summary>
    /// 選択しているアイテムから最も距離が近い対象
    /// </summary>
    /// <returns></returns>
    GameObject SelectNearestTarget()
    {
        // Detach starts as the candidate, but its distance is used only for slot drags. For list
        // drags it starts at float.MaxValue and can never win.
        GameObject result = Detach;
        float dis = isSkillSlotItem >= 0 ? Vector2.Distance(SelectItem.transform.position, Detach.transform.position) : float.MaxValue;
        for (int i = 0; i < SkillSlot.Length; i++)
        {
            // Skips the slot that already holds this item and the slot being dragged from.
            if (SelectItem.name != scrMain.EquipSkill[i] && isSkillSlotItem != i)
            {
                float curDis = Vector2.Distance(SelectItem.transform.position, SkillSlot[i].transform.position);
                if (curDis < dis)
                {
                    result = SkillSlot[i];
                    dis = curDis;
                }
            }
        }

        // Only the closest candidate within 0.4 units in x and y counts. Example: slots at 0.6 and
        // 0.3 with Detach at 0.5 pick the 0.3 slot.
        if (dis < 0.4f)
        {
            DestCursor.SetActive(true);
            DestCursor.transform.parent = result.transform;
            DestCursor.transform.localPosition = new Vector3(0, 0, 0.1f);
            return result;
        }
        else
        {
            DestCursor.transform.parent = transform;
            DestCursor.SetActive(false);
            return null;
        }
    }

    /// <summary>
    /// アイテムリスト移動制御
    /// </summary>
    void CheckMoveLimit()
    {
        // リミットチェック        
        Vector3 pos = ItemList.position;
        // Clamps the list inside the rectangle computed in StartSetSkill.
        if (pos.x < LimitLeft)
        {
            pos.x = LimitLeft;
        }
        if (pos.x > LimitRight)
        {
            pos.x = LimitRight;
        }
        if (pos.y < LimitBottom)
        {
            pos.y = LimitBottom;
        }
        if (pos.y > LimitTop)
        {
            pos.y = LimitTop;
        }
        ItemList.position = pos;

        // 矢印表示
        // 右 左 上 下
        if (pos.x - LimitLeft < 0.04f)
        {
            // The arrow named Right is hidden when the list sits at LimitLeft; each arrow pairs
            // with the opposite-side limit in the same way.
            ArrowRight.SetActive(false);
        }
        else
        {
            ArrowRight.SetActive(true);
        }
        if (LimitRight - pos.x < 0.04f)
        {
            ArrowLeft.SetActive(false);
        }
        else
        {
            ArrowLeft.SetActive(true);
        }
        if (pos.y - LimitBottom < 0.04f)
        {
            ArrowUp.SetActive(false);
        }
        else
        {
            ArrowUp.SetActive(true);
        }
        if (LimitTop - pos.y < 0.04f)
        {
            ArrowDown.SetActive(false);
        }
        else
        {
            ArrowDown.SetActive(true);
        }
    }

    /// <summary>
    /// アイテムリストのスワイプ
    /// </summary>
    void SwipeList()
    {
        if (input.isSwipe)
        {
            // A user swipe cancels any snap started by tapping a slot.
            isSnap = false;
        }

        Vector3 pos = ItemList.position;
        // SwipeDelta is added every frame this method runs, not only when isSwipe is set.
        pos += (Vector3)input.SwipeDelta;
        ItemList.position = pos;
    }

    /// <summary>
    /// 指定したアイテムのスワイプ
    /// </summary>
    /// <param name="g"></param>
    void SwipeItem(GameObject g)
    {
        if (!isSwipeItem)
        {
            // アイテムスワイプ開始
            isSnap = false;
            isSwipeItem = true;
            // On the first drag frame, the item's own return animation is stopped so it follows
            // the finger.
            g.SendMessage("StopSnap");
        }

        g.transform.position += (Vector3)input.SwipeDelta;

        // リミットチェック
        Vector3 pos = g.transform.position;
        // Keeps the item within x between slots 0 and 2, and y between the Detach area and slot 0.
        if (pos.x < ItemLeft)
        {
            pos.x = ItemLeft;
        }
        if (pos.x > ItemRight)
        {
            pos.x = ItemRight;
        }
        if (pos.y < ItemBottom)
        {
            pos.y = ItemBottom;
        }
        if (pos.y > ItemTop)
        {
            pos.y = ItemTop;
        }
        g.transform.position = pos;

        // 前面に持ってくる
        pos = g.transform.localPosition;
        if (isSkillSlotItem >= 0)
        {
            // A dragged slot is pulled forward 0.5 units in local z, and a list item 5.0, both
            // measured from the depth where it was picked up.
            pos.z = ItemStartLocalPos.z - 0.5f;
        }
        else
        {
            pos.z = ItemStartLocalPos.z - 5.0f;
        }
        g.transform.localPosition = pos;
    }

    /// <summary>
    /// Hides or shows the Back button and the three slots around the item info view.
    /// </summary>
    void SetActiveForItemInfo(bool isActive)
    {
        transform.FindChild("Back(SetSkill)").gameObject.SetActive(isActive);
        transform.FindChild("0").gameObject.SetActive(isActive);
        transform.FindChild("1").gameObject.SetActive(isActive);
        transform.FindChild("2").gameObject.SetActive(isActive);
    }

    IEnumerator ShowHowTo()
    {
        TextMesh Tex = transform.FindChild("HowTo/Message").GetComponent<TextMesh>();
        isHowToRunning = true;
        // The flag is checked only after each wait, so the loop can run up to 12 seconds after
        // EndSetSkill clears it.
        while (isHowToRunning)
        {
            // The language is rechecked on every message, so a language change takes effect on the
            // next message.
            if (scrMain.Japanese)
            {
                Tex.text = HowToJP[HowToNum];
                HowToNum++;
                if (HowToJP.Length == HowToNum)
                {
                    HowToNum = 0;
                }
            }
            else
            {
                Tex.text = HowToEN[HowToNum];
                HowToNum++;
                if (HowToEN.Length == HowToNum)
                {
                    HowToNum = 0;
                }
            }



            // HowToNum wraps to 0 right after the last message is shown. That message stays for 4
            // seconds; every other message stays for 12.
            if (HowToNum == 0)
            {
                yield return new WaitForSeconds(4.0f);
            }
            else
            {
                yield return new WaitForSeconds(12.0f);
            }
        }
    }




    /// <summary>
    /// Called by SetSkillProcess before its loop.
    /// </summary>
    public void StartSetSkill()
    {
        Utility scrUtil = transform.root.GetComponent<Utility>();
        gameObject.SetActive(true);
        // The world map and the Coin, Candy and Level displays are hidden while the screen is
        // open, and the Blind object is shown.
        transform.root.FindChild("Game/Map/World").gameObject.SetActive(false);
        transform.parent.FindChild("Blind").gameObject.SetActive(true);
        transform.parent.FindChild("Coin").gameObject.SetActive(false);
        transform.parent.FindChild("Candy").gameObject.SetActive(false);
        transform.parent.FindChild("Level").gameObject.SetActive(false);


        Detach.SetActive(false);
        Cursor.SetActive(false);
        DestCursor.SetActive(false);

        ItemList.gameObject.SetActive(true);
        // The list is placed at the ItemListPos marker, and that position becomes both the snap
        // origin and the lower-right corner of the scroll limits.
        Vector3 itemListPos = transform.parent.FindChild("ItemListPos").position;
        ItemList.position = itemListPos;
        InitITEMListPos = ItemList.position;

        transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(FadeColor, 0.2f, FADE_TYPE.SHOP_BG);
        // アイテムリストを装備中スキルのみにする
        ItemList.GetComponent<ItemManager>().Replace(REPLACE_TYPE.EQUIP_SKILL);

        // スキル枠を表示
        scrUtil.SetSkillIcon(transform, 0);
        scrUtil.SetSkillIcon(transform, 1);
        scrUtil.SetSkillIcon(transform, 2);

        // 矢印表示
        scrUtil.ShowArrow(true, true, true, true);


        // スワイプリミットの決定
        LimitRight = itemListPos.x;
        LimitBottom = itemListPos.y;

        LimitLeft = LimitRight - 1.6f;
        LimitTop = ItemList.GetComponent<ItemManager>().LimitTop;

        // The drag rectangle is taken from slot 0 and slot 2 and the Detach area, which assumes
        // slot 0 is left of slot 2 and above Detach.
        ItemLeft = SkillSlot[0].transform.position.x;
        ItemRight = SkillSlot[2].transform.position.x;
        ItemTop = SkillSlot[0].transform.position.y;
        ItemBottom = Detach.transform.position.y;

        StartCoroutine(ShowHowTo());
    }

    void EndSetSkill()
    {
        // Ends the how-to loop. Deactivating this object at the end also stops coroutines Unity
        // runs on it.
        isHowToRunning = false;

        // Mirrors StartSetSkill: fades out, then restores the map and HUD and hides the list and
        // this screen.
        transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0, 0, 0, 0), 0.2f, FADE_TYPE.SHOP_BG);
        scrUtil.HideArrow();
        transform.parent.FindChild("Blind").gameObject.SetActive(false);
        transform.root.FindChild("Game/Map/World").gameObject.SetActive(true);
        transform.parent.FindChild("Coin").gameObject.SetActive(true);
        transform.parent.FindChild("Candy").gameObject.SetActive(true);
        transform.parent.FindChild("Level").gameObject.SetActive(true);
        ItemList.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}

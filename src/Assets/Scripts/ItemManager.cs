/*
 * Lays out the child item objects of this object as a scrollable info list and saves, loads and
 * resets their progress. Replace walks three groups of children named by a group digit and a
 * three-digit index, and places each displayable item in a two-column grid (or a horizontal row
 * for paintings) using ReplaceIndex as the running slot counter. While placing items it raises
 * LimitTop and LimitTopMiniShop, and it puts a message marker under any group that showed nothing.
 * PackData and UnpackData turn skill, treasure, town and support state into one comma-separated
 * string, and both rely on the same child order. ChooseDropPaintingPiece picks an unpurchased
 * piece from a painting, and NewData resets all state for a new game.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum REPLACE_TYPE : int {
    REPLACE_NONE = 0,
    REPLACE_SHOP = 1,
    EQUIP_SKILL,
    SKILL_LIST,
	TREASURE_LIST,
    MINI_SHOP,
    STOCK_SHOP,
    PAINTING,
    SHOP,
    BATTLE_ICON
}
public enum LIST_TYPE : int {
    NONE = 0,
    SHOP,
    SKILL,
    PAINTING,
    SHOP_INFO,
    ITEM_INFO,
    BATTLE
}
public class ItemManager : MonoBehaviour {
    // Item Info Swipe range
    public const float ItemWidth = 0.8f;
    public Sprite[] ItemBG;
    public Sprite[] ItemIcon;
    /// <summary>
    /// Highest scroll limit over the three groups, rebuilt on every Replace call and starting from
    /// LimitBottom; LimitTopMiniShop takes only group 2 into account.
    /// </summary>
    [HideInInspector] public float LimitTop;
    [HideInInspector] public float LimitTopMiniShop;
    // parameter for Item Info
    [HideInInspector] public bool DisplaySoldOut;
    [HideInInspector] public bool DisplayHatena;
    // Reference
    main scrMain;
    // Info List Replace
    int ReplaceIndex = 0;
    /// <summary>
    /// World Y of the list's anchor, read once in Awake; both scroll limits start from it.
    /// </summary>
    float LimitBottom;
    // Initial Method
    void Awake() {
        scrMain = transform.root.GetComponent<main>();
        // Starts hidden; Replace turns the object back on before laying out items.
        this.gameObject.SetActive(false);
        // calc item info start positon
        LimitBottom = transform.root.FindChild("UICameraPos/UI/ItemListPos").position.y;
    }
    // Replace Item Info List
    public void Replace(REPLACE_TYPE repType) {
        this.gameObject.SetActive(true);
        // Zukin markers from an earlier call are handed to DestroyFolder before new ones are
        // placed.
        transform.root.GetComponent<Utility>().DestroyFolder(transform.root.FindChild("ITEM/Zukin"));
        // Init check flag
        foreach(Transform t in transform) {
            if(t.GetComponent<Item>())
                t.GetComponent<Item>().isCheck = false;
        }
        // Set Zukin and Calc LimitTop
        LimitTop = LimitBottom;
        LimitTopMiniShop = LimitBottom;
        // Groups 0 to 2 each get their own column pair, shifted right by i * ItemWidth * 2 (0,
        // 1.6, 3.2).
        for(int i = 0;i < 3;i++) {
            // Reset ReplaceIndex
            ReplaceIndex = 0;
            for(int j = 0;j < 1000;j++) {
                // Builds keys such as i = 1, j = 5 giving "1005"; keys with no matching child are
                // ignored.
                string key = i.ToString() + j.ToString("D3");
                if(transform.FindChild(key)) {
                    ReplaceItem(transform.FindChild(key).gameObject, repType, i * ItemWidth * 2);
                }
            }
            // With 7 placed items, 7 / 2 = 3 rows below the first gives LimitBottom + 2 * 0.8 =
            // LimitBottom + 1.6. An empty group gives LimitBottom - 0.8, which never raises a
            // limit.
            float limit = LimitBottom + ((ReplaceIndex / 2) - 1) * ItemWidth;
            // If exceeded Limit, Overwrite Limit
            if(limit > LimitTop) {
                LimitTop = limit;
            }
            if(i == 2 && limit > LimitTopMiniShop) {
                LimitTopMiniShop = limit;
            }
            // If no Item, Display Sold Out!!! Zukin
            if(ReplaceIndex != 0) continue;
            if(repType == REPLACE_TYPE.MINI_SHOP || repType == REPLACE_TYPE.REPLACE_NONE) {
                PutZukin(1, i);
            } else if(repType == REPLACE_TYPE.PAINTING) {
                continue;
            } else {
                PutZukin(0, i);
            }
        }
        // display guide
        if(repType == REPLACE_TYPE.PAINTING) {
            transform.FindChild("Guide").gameObject.SetActive(true);
        } else {
            transform.FindChild("Guide").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Places one message marker under group idx, 0.4 right of and 0.4 below the group's left edge.
    /// msg 0 and 1 pick the first two texts and any other value picks the third, each in Japanese
    /// or English by scrMain.Japanese.
    /// </summary>
    void PutZukin(int msg, int idx) {
        float offset = 0.4f;
        GameObject zukin = (GameObject)Instantiate(Resources.Load("Item/BuyShop"));
        zukin.transform.parent = transform.root.FindChild("ITEM/Zukin");
        zukin.transform.localPosition = new Vector3(idx * ItemWidth * 2 + offset, -offset, 0);
        TextMesh tex = zukin.transform.FindChild("Message/Message").GetComponent<TextMesh>();
        if(msg == 0) {
            if(scrMain.Japanese)
                tex.text = "私のお店にレッツゴー！";
            else tex.text = "High calorie sale now!";
        } else if(msg == 1) {
            if(scrMain.Japanese)
                tex.text = "オタカラ入荷待ちなのです！";
            else tex.text = "Don't miss it!";
        } else {
            if(scrMain.Japanese)
                tex.text = "世界を駆けずり回って探そ！";
            else tex.text = "Looking for treasures!";
        }
    }
    // Replace Item Info loop
    void ReplaceItem(GameObject g, REPLACE_TYPE repType, float OffsetX) {
        // Places g if it can be shown for repType, then follows its NextItem chain so that linked
        // items take the slots right after it.
        Item item = g.GetComponent<Item>();
        // Already handled in this pass, so it is neither moved nor counted twice.
        if(item.isCheck) return;
        item.isCheck = true;
        if(item.CanDisplayItem(repType)) {
            g.SetActive(true);
            Vector3 pos = g.transform.localPosition;
            if(repType == REPLACE_TYPE.PAINTING) {
                // display painting horizon
                pos.x = 4.0f + ReplaceIndex * ItemWidth * 2;
                pos.y = 0.0f;
            } else {
                // Two columns, with odd slots shifted right by ItemWidth and down an extra 0.2.
                // Slot 3 in group 0 gives x = 0.8 and y = -(1 * 0.8) - 0.2 = -1.0.
                pos.x = (ReplaceIndex % 2) * (ItemWidth) + OffsetX;
                pos.y = -(ReplaceIndex / 2) * ItemWidth - (ReplaceIndex % 2) * 0.2f;
            }
            pos.z = 0.0f;
            // In the replace-shop list the item is given a snap destination rather than being
            // moved at once.
            if(repType == REPLACE_TYPE.REPLACE_SHOP)
                item.SetSnapDestination(pos);
            else
                g.transform.localPosition = pos;
            ReplaceIndex++;
            SetFormat(g, repType);
            // Recursion continues only while each linked item is displayable; the first hidden one
            // ends the chain.
            if(item.NextItem)      // Display next item recursively
                ReplaceItem(item.NextItem, repType, OffsetX);
        } else {
            g.SetActive(false);
        }
    }
    /// <summary>
    /// Skill and equip-skill lists use the skill format, paintings use the painting format, and
    /// every other type uses the shop format.
    /// </summary>
    void SetFormat(GameObject g, REPLACE_TYPE repType) {
        Item item = g.GetComponent<Item>();
        if(repType == REPLACE_TYPE.EQUIP_SKILL || repType == REPLACE_TYPE.SKILL_LIST)
            item.SetFormat(LIST_TYPE.SKILL);
        else if(repType == REPLACE_TYPE.PAINTING)
            item.SetFormat(LIST_TYPE.PAINTING);
        else
            item.SetFormat(LIST_TYPE.SHOP);
    }
    /// <summary>
    /// Scans every child and returns the last painting in child order that reports it is
    /// collecting, or null if none does.
    /// </summary>
    GameObject GetCollectingPainting() {
        GameObject tmpPainting = null;
        foreach(Transform t in transform) {
            if(t.GetComponent<PaintingItem>()
                && t.GetComponent<PaintingItem>().isCollecting()) {
                tmpPainting = t.gameObject;
            }
        }
        return tmpPainting;
    }
    /// <summary>
    /// Prefers the painting already being collected. Otherwise it follows the NextItem chain from
    /// child "2100" to the first painting that is not finished, and returns null if every painting
    /// is finished.
    /// </summary>
    public GameObject ChooseDropPaintingPiece() {
        GameObject dropPiece = null;
        GameObject painting = GetCollectingPainting();
        if(painting) {
            dropPiece = ChoosePiece(painting);
        } else {
            GameObject p = transform.FindChild("2100").gameObject;
            while(p) {
                // check isFinished painting
                if(!p.GetComponent<PaintingItem>().isFinished()) {
                    dropPiece = ChoosePiece(p);
                    break;
                } else {
                    Debug.Log("painting " + p.name + " is finished!");
                    p = p.GetComponent<PaintingItem>().NextItem;
                    Debug.Log(" so check next painting " + (p ? p.name : "none"));
                }
            }
            Debug.Log("choose new painting piece : " + (dropPiece ? dropPiece.name : "none"));
        }
        return dropPiece;
    }
    /// <summary>
    /// Starts at a random piece index and walks forward with wrap-around until it finds a piece
    /// that is not purchased and is not named "1000". With 5 pieces and a start of 3, the order
    /// checked is 3, 4, 0, 1, 2.
    /// </summary>
    GameObject ChoosePiece(GameObject painting) {
        GameObject dropPiece;
        int pieceCount = painting.GetComponent<PaintingItem>().Pieces.Length;
        int index = UnityEngine.Random.Range(0, pieceCount);
        while(true) {
            dropPiece = painting.GetComponent<PaintingItem>().Pieces[index];
            if(!dropPiece.GetComponent<TreasureItem>().Purchased && dropPiece.name != "1000") {
                break;
            }
            index = (index + 1) % pieceCount;
        }
        return dropPiece;
    }
    /// <summary>
    /// Save Data
    /// </summary>
    public string PackData() {
        // Four sections in child order, each followed by a comma. Each skill adds 11 characters: a
        // purchase flag, a 2-wide level and an 8-wide experience value. Each treasure adds a
        // 1-character flag, each town a 4-wide value and each support item a 2-wide value.
        string ret = string.Empty;
        save scrSave = transform.root.GetComponent<save>();
        foreach(Transform t in transform) {
            if(t.GetComponent<SkillItem>()) {
                SkillItem skill = t.GetComponent<SkillItem>();
                if(skill.Purchased) ret += "1";
                else ret += "0";
                ret += scrSave.NumToFixedWidthString(skill.Level, 2);
                ret += scrSave.NumToFixedWidthString(t.FindChild("Level/ExpGauge").GetComponent<Gauge>().Value, 8);
            }
        }
        // The comma separators are what CutItemSaveData splits on, so no field may contain one.
        ret += ",";
        foreach(Transform t in transform) {
            if(t.GetComponent<TreasureItem>()) {
                TreasureItem treasure = t.GetComponent<TreasureItem>();
                if(treasure.Purchased) ret += "1";
                else ret += "0";
            }
        }
        ret += ",";
        foreach(Transform t in transform) {
            if(t.GetComponent<TownItem>()) {
                TownItem town = t.GetComponent<TownItem>();
                ret += scrSave.NumToFixedWidthString(town.Belong, 4);
            }
        }
        ret += ",";
        foreach(Transform t in transform) {
            if(t.GetComponent<SupportItem>()) {
                SupportItem support = t.GetComponent<SupportItem>();
                ret += scrSave.NumToFixedWidthString(support.Effects, 2);
            }
        }
        ret += ",";
        return ret;
    }
    /// <summary>
    /// Reads the sections in the same order PackData wrote them, parsing every number as base 16.
    /// Each section is split off by CutItemSaveData and its remainder is passed to the next split.
    /// </summary>
    public void UnpackData(string data) {
        int count = 0;
        string[] tmpdata = new string[2] {string.Empty, string.Empty};
        // skill data
        count = 0;
        tmpdata = CutItemSaveData(data);
        foreach(Transform t in transform) {
            if(t.GetComponent<SkillItem>()) {
                // If a section is shorter than the number of matching children, the extra children
                // keep their current values, which allows older saves with fewer items to load.
                if(count >= tmpdata[0].Length)
                    continue;
                SkillItem skill = t.GetComponent<SkillItem>();
                if(tmpdata[0].Substring(count, 1) == "1") skill.Purchased = true;
                else skill.Purchased = false;
                count++;
                // For the skill entry "103" + "0000001A": the flag marks it purchased, "03" gives
                // level 3 and "0000001A" gives experience 26.
                skill.Level = Convert.ToInt32(tmpdata[0].Substring(count, 2), 16);
                count += 2;
                t.FindChild("Level/ExpGauge").GetComponent<Gauge>().Value = Convert.ToInt32(tmpdata[0].Substring(count, 8), 16);
                count += 8;
                // Skills listed in scrMain.EquipSkill get an equip icon for their slot position in
                // that array.
                if(Array.IndexOf(scrMain.EquipSkill, t.name) >= 0)
                    skill.MakeEquipIcon(Array.IndexOf(scrMain.EquipSkill, t.name));
            }
        }
        // treasure data
        count = 0;
        // tmpdata[1] holds everything after the skill section's comma, so this call isolates the
        // treasure section.
        tmpdata = CutItemSaveData(tmpdata[1]);
        foreach(Transform t in transform) {
            if(t.GetComponent<TreasureItem>()) {
                if(count >= tmpdata[0].Length)
                    continue;
                TreasureItem treasure = t.GetComponent<TreasureItem>();
                if(tmpdata[0].Substring(count, 1) == "1") treasure.Purchased = true;
                else treasure.Purchased = false;
                count++;
            }
        }
        // town data
        count = 0;
        tmpdata = CutItemSaveData(tmpdata[1]);
        foreach(Transform t in transform) {
            if(t.GetComponent<TownItem>()) {
                if(count >= tmpdata[0].Length)
                    continue;
                TownItem town = t.GetComponent<TownItem>();
                town.Belong = Convert.ToInt32(tmpdata[0].Substring(count, 4), 16);
                count += 4;
            }
        }
        // support data
        count = 0;
        tmpdata = CutItemSaveData(tmpdata[1]);
        foreach(Transform t in transform) {
            if(t.GetComponent<SupportItem>()) {
                if(count >= tmpdata[0].Length)
                    continue;
                SupportItem support = t.GetComponent<SupportItem>();
                support.Effects = Convert.ToInt32(tmpdata[0].Substring(count, 2), 16);
                count += 2;
            }
        }
    }
    /// <summary>
    /// Returns the text before the first comma and the text after it. data must contain a comma,
    /// because the scan has no length check. A trailing comma leaves an empty remainder.
    /// </summary>
    string[] CutItemSaveData(string data) {
        int count = 0;
        string[] tmpdata = new string[2] {string.Empty, string.Empty};
        // count saveData
        count = 0;
        // Builds the section one character at a time until the comma is reached.
        for(; data[count] != ','; count++) {
            tmpdata[0] += data[count];
        }
        count++;
        tmpdata[1] = data.Substring(count);
        return tmpdata;
    }

    // new game
    public void NewData() {
        // Clears every item's progress for a new game; only the skills named "0000" and "0001"
        // start purchased, and all skills return to level 1 with zero experience.
        foreach(Transform t in transform) {
            if(t.GetComponent<SkillItem>()) {
                SkillItem skill = t.GetComponent<SkillItem>();
                if(t.name == "0000" || t.name == "0001")
                    skill.Purchased = true;
                else skill.Purchased = false;
                skill.Level = 1;
                t.FindChild("Level/ExpGauge").GetComponent<Gauge>().Value = 0;
            }
            if(t.GetComponent<TreasureItem>()) {
                TreasureItem treasure = t.GetComponent<TreasureItem>();
                treasure.Purchased = false;
            }
            if(t.GetComponent<TownItem>()) {
                TownItem town = t.GetComponent<TownItem>();
                town.Belong = 0;
            }
            if(t.GetComponent<SupportItem>()) {
                SupportItem support = t.GetComponent<SupportItem>();
                support.Effects = 0;
            }
        }
    }
}

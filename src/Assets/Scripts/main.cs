/*
 * Holds the game's progress and the saved values, draws coin, candy and level, and packs the state
 * into one fixed-layout string. PackData and UnpackData must keep the same fields in the same
 * order. Candy is packed from the store's balance; after unpacking, CopyCandyCloudToSoomla brings
 * the store to the loaded count.
 */
using UnityEngine;

public enum SCENE_ID : int {
	TITLE = 0,
	MAP,
	PUZZLE,
	ACHIEVE
}

public class main : MonoBehaviour {
	// game state
	[HideInInspector] public static bool isDialog;
	[HideInInspector] public static bool isGameOver;
	[HideInInspector] public static bool ReserveSave;
	[HideInInspector] public static SCENE_ID Scene;

	// map progress
	[HideInInspector] public static int CurrentWorld = 1;
	[HideInInspector] public static int UnlockedWorld = 1;
	public static int FinalWorld = 30;
	/// <summary>
	/// Static, like the world fields; packed as ten '1'/'0' characters.
	/// </summary>
	[HideInInspector] public static bool[] ClearMission = new bool[10];

	// saved data
	[HideInInspector] public bool Japanese;
	[HideInInspector] public bool isTutorialDone;
	[HideInInspector] public int Level;
	[HideInInspector] public int Exp;
	[HideInInspector] public int Coin;
	[HideInInspector] public int TotalCoin;
	[HideInInspector] public int TotalCandy;
	[HideInInspector] public int TotalPieces;
	[HideInInspector] public int MaxCombo;
	[HideInInspector] public int Defeat;
	[HideInInspector] public int ContinueNum;
	[HideInInspector] public int AwaBreak;
	[HideInInspector] public int ForYouNum;
	[HideInInspector] public int GiftStock;
	[HideInInspector] public int GiftSlotNum;
	[HideInInspector] public int InstalledApps;
	[HideInInspector] public int TownDonate;
	[HideInInspector] public int ZukinErrand;
	[HideInInspector] public long InstallCheckTime;
	[HideInInspector] public string[] EquipSkill = new string[3] { string.Empty, string.Empty, string.Empty };
	[HideInInspector] public bool[] SubMissionClear = new bool[10];

	// candy that the loaded save carries (the store keeps the real count)
	int Candy;

	// first step of the game
	void Start() {
		transform.FindChild("Menu/Title").GetComponent<Title>().StartTitle();
	}

	// coin, candy and level on the UI; moved to posParent's CoinPos, CandyPos and LevelPos if it has them
	public void RedrawCoinCandyLevel(Transform posParent = null) {
		Transform ui = transform.FindChild("UICameraPos/UI");
		string[] names = new string[] { "Coin", "Candy", "Level" };
		foreach(string n in names) {
			// Only a UI piece whose Pos child exists is moved; with no posParent, the numbers are
			// only redrawn.
			if(posParent && posParent.FindChild(n + "Pos")) {
				ui.FindChild(n).position = posParent.FindChild(n + "Pos").position;
			}
		}
		ui.FindChild("Coin").GetComponent<DrawNumber>().DrawNumSprite(Coin);
		// The store's balance is shown, not the Candy field.
		ui.FindChild("Candy").GetComponent<DrawNumber>().DrawNumSprite(transform.FindChild("System").GetComponent<SoomStoreMain>().GetCandyCurrency());
		ui.FindChild("Level/ExpGauge").GetComponent<ExpGauge>().RedrawLevelExp();
	}

	/// <summary>
	/// A negative amount lowers TotalCoin as well.
	/// </summary>
	public void AddCoin(int coin) {
		Coin += coin;
		TotalCoin += coin;
		transform.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchieveTotalCoin();
		transform.FindChild("UICameraPos/UI/Coin").GetComponent<DrawNumber>().DrawNumSprite(Coin);
		ReserveSave = true;
	}

	// a new player's start
	public void NewData() {
		isTutorialDone = false;
		Level = 1;
		Exp = 0;
		Coin = 0;
		TotalCoin = 0;
		TotalCandy = 0;
		TotalPieces = 0;
		MaxCombo = 0;
		Defeat = 0;
		ContinueNum = 0;
		AwaBreak = 0;
		ForYouNum = 0;
		GiftStock = 10;
		// -1 survives the round trip through Hex and UnpackData.
		GiftSlotNum = -1;
		InstalledApps = 0;
		TownDonate = 0;
		ZukinErrand = 0;
		InstallCheckTime = 0;
		for(int i = 0; i < EquipSkill.Length; i++) EquipSkill[i] = string.Empty;
		for(int i = 0; i < SubMissionClear.Length; i++) SubMissionClear[i] = false;
		// These are static, so a reset here reaches every main.
		CurrentWorld = 1;
		UnlockedWorld = 1;
		for(int i = 0; i < ClearMission.Length; i++) ClearMission[i] = false;
		Candy = 0;
	}

	// fixed-width hex, as save.cs writes; a negative int keeps its 8 digits
	string Hex(int num) {
		// Casting through uint keeps the bits: -1 becomes 4294967295, eight digits that
		// Convert.ToInt32 with base 16 reads back as -1.
		return GetComponent<save>().NumToFixedWidthString((long)(uint)num, 8);
	}

	string Flags(bool[] flags) {
		string ret = string.Empty;
		foreach(bool f in flags) ret += f ? "1" : "0";
		return ret;
	}

	public string PackData() {
		save scrSave = GetComponent<save>();
		string ret = Flags(new bool[] { Japanese, isTutorialDone });
		// UnpackData assigns nums[0..18] in this order; the last entry, the store's candy, is
		// unpacked into Candy.
		int[] nums = new int[] { Level, Exp, Coin, TotalCoin, TotalCandy, TotalPieces, MaxCombo, Defeat, ContinueNum, AwaBreak,
			ForYouNum, GiftStock, GiftSlotNum, InstalledApps, TownDonate, ZukinErrand, CurrentWorld, UnlockedWorld,
			transform.FindChild("System").GetComponent<SoomStoreMain>().GetCandyCurrency() };
		foreach(int n in nums) ret += Hex(n);
		ret += scrSave.NumToFixedWidthString(InstallCheckTime, 16);
		// Each skill id follows its two-digit length; with all three empty, this adds six
		// characters.
		foreach(string s in EquipSkill) ret += scrSave.NumToFixedWidthString(s.Length, 2) + s;
		// With all skills empty the whole string is 2 + 19×8 + 16 + 6 + 20 = 196 characters.
		ret += Flags(ClearMission) + Flags(SubMissionClear);
		return ret;
	}

	public void UnpackData(string data) {
		int pos = 0;
		// Reads at the running offset pos in PackData's exact order.
		Japanese = data[pos++] == '1';
		isTutorialDone = data[pos++] == '1';
		int[] nums = new int[19];
		for(int i = 0; i < nums.Length; i++, pos += 8) {
			nums[i] = System.Convert.ToInt32(data.Substring(pos, 8), 16);
		}
		Level = nums[0]; Exp = nums[1]; Coin = nums[2]; TotalCoin = nums[3]; TotalCandy = nums[4]; TotalPieces = nums[5];
		MaxCombo = nums[6]; Defeat = nums[7]; ContinueNum = nums[8]; AwaBreak = nums[9]; ForYouNum = nums[10]; GiftStock = nums[11];
		GiftSlotNum = nums[12]; InstalledApps = nums[13]; TownDonate = nums[14]; ZukinErrand = nums[15];
		// Candy is only stored here; CopyCandyCloudToSoomla applies it.
		CurrentWorld = nums[16]; UnlockedWorld = nums[17]; Candy = nums[18];
		InstallCheckTime = System.Convert.ToInt64(data.Substring(pos, 16), 16);
		pos += 16;
		for(int i = 0; i < EquipSkill.Length; i++) {
			int len = System.Convert.ToInt32(data.Substring(pos, 2), 16);
			// The length read first says how many characters belong to this skill.
			EquipSkill[i] = data.Substring(pos + 2, len);
			pos += 2 + len;
		}
		for(int i = 0; i < ClearMission.Length; i++) ClearMission[i] = data[pos++] == '1';
		for(int i = 0; i < SubMissionClear.Length; i++) SubMissionClear[i] = data[pos++] == '1';
	}

	// the store's candy becomes what the save from the cloud carries
	public void CopyCandyCloudToSoomla() {
		SoomStoreMain scrSoom = transform.FindChild("System").GetComponent<SoomStoreMain>();
		int now = scrSoom.GetCandyCurrency();
		// Saved 50 with 30 in the store gifts 20; with 80 in the store, 30 are consumed. Neither
		// call reserves a save, and equal counts change nothing.
		if(Candy > now) {
			scrSoom.GiftCandy(Candy - now, false);
		} else if(Candy < now) {
			scrSoom.ConsumeCandy(now - Candy);
		}
		RedrawCoinCandyLevel();
	}
}

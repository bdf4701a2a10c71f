using System.Text;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

public class SaveTests
{
	// every field that main, Achieve and ItemManager save comes back as it was
	[Fact]
	public void SaveThenLoadGivesBackEveryField()
	{
		// Launched with no Google player, so this round trip stays on the phone's PlayerPrefs
		// only.
		GameObject root = Launch.Title();
		main m = root.GetComponent<main>();
		m.Japanese = true; m.isTutorialDone = true; m.Level = 12; m.Exp = 345; m.Coin = 6789; m.TotalCoin = 99999;
		m.TotalCandy = 7; m.TotalPieces = 4321; m.MaxCombo = 17; m.Defeat = 55; m.ContinueNum = 2; m.AwaBreak = 31;
		// GiftSlotNum is set negative to check that a value below zero also survives packing.
		m.ForYouNum = 4; m.GiftStock = 3; m.GiftSlotNum = -1; m.InstalledApps = 140; m.TownDonate = 9; m.ZukinErrand = 6;
		// The empty middle slot checks that an empty skill id keeps its place, so the slots do not
		// shift left.
		m.InstallCheckTime = 638700000000000000L; m.EquipSkill = new[] { "0000", string.Empty, "1000" };
		m.SubMissionClear[4] = true;
		main.CurrentWorld = 3; main.UnlockedWorld = 4; main.ClearMission[2] = true;
		Launch.Get<AchiList>("Menu/Achieve/AchieveList/410").isAchieve = true;
		Launch.Get<SkillItem>("ITEM/0000").Level = 5;
		Launch.Get<TreasureItem>("ITEM/1000").Purchased = true;
		Launch.Get<TownItem>("ITEM/1500").Belong = 3;
		Launch.Get<SupportItem>("ITEM/1702").Effects = 2;
		save s = root.GetComponent<save>();
		s.SaveData();
		string packed = PlayerPrefs.GetString("data");

		// NewAllData must put Level back to 1 first, so the values checked below can only have
		// come from the load.
		s.NewAllData();
		Assert.Equal(1, m.Level);
		s.LoadData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		s.SaveData();

		// Only the length is compared. A field dropped or changed in width by the load would
		// change the length of the repacked text.
		Assert.Equal(packed.Length, PlayerPrefs.GetString("data").Length);
		Assert.True(m.Japanese && m.isTutorialDone);
		Assert.Equal(new[] { 12, 345, 6789, 99999, 7, 4321, 17, 55, 2, 31, 4, 3, -1, 140, 9, 6 },
			new[] { m.Level, m.Exp, m.Coin, m.TotalCoin, m.TotalCandy, m.TotalPieces, m.MaxCombo, m.Defeat, m.ContinueNum, m.AwaBreak,
				m.ForYouNum, m.GiftStock, m.GiftSlotNum, m.InstalledApps, m.TownDonate, m.ZukinErrand });
		Assert.Equal(638700000000000000L, m.InstallCheckTime);
		Assert.Equal(new[] { "0000", string.Empty, "1000" }, m.EquipSkill);
		Assert.True(m.SubMissionClear[4] && main.ClearMission[2]);
		Assert.Equal(3, main.CurrentWorld);
		Assert.Equal(4, main.UnlockedWorld);
		Assert.True(Launch.Get<AchiList>("Menu/Achieve/AchieveList/410").isAchieve);
		Assert.Equal(5, Launch.Get<SkillItem>("ITEM/0000").Level);
		Assert.True(Launch.Get<TreasureItem>("ITEM/1000").Purchased);
		Assert.Equal(3, Launch.Get<TownItem>("ITEM/1500").Belong);
		Assert.Equal(2, Launch.Get<SupportItem>("ITEM/1702").Effects);
		// Every test ends by checking that nothing logged an error during the run.
		Assert.Empty(Engine.Errors);
	}

	// the other phone of the same Google player: it reads slot 0, then writes data there if given
	static string OtherPhone(string data = null)
	{
		var phone = new DummyClient();
		var cloud = new GoogleCloudSave();
		phone.Authenticate(ok => { });
		// The slot is read before it is written, the same order a phone follows. GetCloudData is
		// null when nothing was ever written to the slot.
		phone.LoadState(0, cloud);
		if (data != null) phone.UpdateState(0, Encoding.UTF8.GetBytes(data), cloud);
		return cloud.GetCloudData();
	}

	// a save as save.cs packs it, with the game's key
	static string Encrypt(GameObject root, string text)
	{
		// This reads the private instance fields sKey and sIV by name, so renaming either field
		// breaks this helper.
		System.Func<string, string> key = n => (string)typeof(save).GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(root.GetComponent<save>());
		return root.GetComponent<crypt>().Encrypt(key("sKey"), key("sIV"), text);
	}

	// job 1: a save goes to the phone and, signed in, to the cloud slot
	[Fact]
	public void SaveDataWritesPhoneAndCloudSlot()
	{
		GameObject root = Launch.Title("alice");
		// ReserveSave is set first, so the assert below shows that SaveData clears it.
		main.ReserveSave = true;
		root.GetComponent<save>().SaveData();
		// The cloud write only finishes once the engine has run, so nothing is checked before
		// this.
		Engine.Run(1);

		Assert.False(main.ReserveSave);
		Assert.True(root.GetComponent<save>().useGoogle);
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("data"));
		Assert.Equal(PlayerPrefs.GetString("data"), OtherPhone());
		Assert.Empty(Engine.Errors);
	}

	// job 1, its error path: sign-in fails at save time; the phone keeps the save, Google is dropped
	[Fact]
	public void SaveWhenSignInFailsKeepsPhoneCopyAndDropsGoogle()
	{
		GameObject root = Launch.Title("alice");
		save s = root.GetComponent<save>();
		// Signing out and clearing the player variable makes sign-in fail when the save reaches
		// the cloud step.
		Launch.Get<GooglePGS>("System").GoogleSignOut();
		System.Environment.SetEnvironmentVariable("GOOGLE_PLAY_GAMES_PLAYER", null);
		s.SaveData();
		Engine.Run(1);

		Assert.False(s.useGoogle);
		Assert.False(s.isSavingStrage);
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("data"));
		// The player is restored only so that OtherPhone can sign in. Its null result shows that
		// nothing reached the slot.
		System.Environment.SetEnvironmentVariable("GOOGLE_PLAY_GAMES_PLAYER", "alice");
		Assert.Null(OtherPhone());
		Assert.Empty(Engine.Errors);
	}

	// job 2: a new phone starts new data and saves it, then takes the cloud copy and its candy,
	// whether the store holds less candy than the copy or more
	[Theory]
	[InlineData(0)]
	[InlineData(30)]
	public void LaunchTakesCloudCopyAndItsCandy(int storeCandy)
	{
		GameObject root = Launch.Title("alice");
		root.GetComponent<main>().Level = 8;
		// The 20 candy go into the cloud copy. The second launch must take that count and ignore
		// the store's own 0 or 30.
		Launch.Get<SoomStoreMain>("System").GiftCandy(20);
		root.GetComponent<save>().SaveData();
		Engine.Run(1);
		string cloudCopy = OtherPhone();

		// The setup runs before the new phone launches, so the slot and the store already hold
		// their values when it loads.
		root = Launch.Title("alice", () => {
			OtherPhone(cloudCopy);
			Soomla.Store.StoreInventory.GiveItem("candy", storeCandy);
		});

		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("data"));
		Assert.Equal(8, root.GetComponent<main>().Level);
		Assert.Equal(20, Launch.Get<SoomStoreMain>("System").GetCandyCurrency());
		Assert.Equal("20", Scene.Number("UICameraPos/UI/Candy"));
		Assert.Empty(Engine.Errors);
	}

	// job 3: when the other phone wrote the slot since, the copy saved later is kept, in the slot and in the game
	[Fact]
	public void CloudConflictKeepsTheLaterSave()
	{
		GameObject root = Launch.Title("alice");
		main m = root.GetComponent<main>();
		save s = root.GetComponent<save>();
		m.Level = 5;
		s.SaveData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		string older = PlayerPrefs.GetString("data");
		// The pause makes each save carry a later time than the one before, so the conflict has a
		// clear winner.
		System.Threading.Thread.Sleep(2);
		m.Level = 9;
		s.SaveData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		string newer = PlayerPrefs.GetString("data");
		System.Threading.Thread.Sleep(2);

		// this phone saves after the other: its own copy wins
		OtherPhone(older);
		s.SaveData();
		Engine.Run(1);
		Assert.Equal(PlayerPrefs.GetString("data"), OtherPhone());
		Assert.Equal(9, m.Level);

		// this phone sends a copy older than the other's: the other's wins and is unpacked
		OtherPhone(newer);
		// Level is set to 1 so that the 9 asserted below can only come from unpacking the newer
		// copy from the slot.
		m.Level = 1;
		new GoogleCloudSave().SaveState(older);
		Assert.Equal(newer, OtherPhone());
		Assert.Equal(9, m.Level);
		Assert.Empty(Engine.Errors);
	}

	// job 4: a save that doesn't decrypt leaves the title up and reserves a save, which the tray's close writes
	[Fact]
	public void DamagedSaveAtLaunchKeepsGameRunningAndSavesAgain()
	{
		// ReserveSave is cleared first, so the true asserted below comes from the damaged save.
		main.ReserveSave = false;
		GameObject root = Launch.Title(null, () => PlayerPrefs.SetString("data", "not a save"));
		save s = root.GetComponent<save>();
		Assert.True(main.ReserveSave);
		Assert.Equal(SCENE_ID.TITLE, main.Scene);
		Assert.True(Launch.Get<Title>("Menu/Title").gameObject.activeSelf);

		// The first tap opens the tray and the second closes it. Closing is what writes the
		// reserved save.
		Scene.Tap("UICameraPos/UI/Tray/TrayButton");
		Scene.Tap("UICameraPos/UI/Tray/TrayButton");
		Assert.False(main.ReserveSave);
		// Unpacking the save that was just written reserves nothing, which shows it decrypts and
		// is complete.
		s.UnpackAllData(PlayerPrefs.GetString("data"));
		Assert.False(main.ReserveSave);
		Assert.Empty(Engine.Errors);
	}

	// job 4, its rules: text that decrypts but is cut short reserves a save; text that decrypts to nothing makes new data
	[Fact]
	public void DecryptedButBrokenSaveReservesSaveAndEmptyMakesNewData()
	{
		GameObject root = Launch.Title();
		save s = root.GetComponent<save>();
		main m = root.GetComponent<main>();
		m.Level = 7;
		main.ReserveSave = false;
		// This text decrypts but is cut short. Level stays 7, so none of it is applied.
		s.UnpackAllData(Encrypt(root, "GMPZQ1000"));
		Assert.True(main.ReserveSave);
		Assert.Equal(7, m.Level);

		main.ReserveSave = false;
		// Text that decrypts to nothing resets the game to new data and still reserves a save.
		s.UnpackAllData(Encrypt(root, string.Empty));
		Assert.Equal(1, m.Level);
		Assert.True(main.ReserveSave);
	}

	// the reset warning up over saved data
	static GameObject LaunchWithWarning()
	{
		GameObject root = Launch.Title("alice");
		main m = root.GetComponent<main>();
		m.Level = 7;
		m.Coin = 500;
		m.Japanese = true;
		Launch.Get<SoomStoreMain>("System").GiftCandy(12);
		root.GetComponent<save>().SaveData();
		Engine.Run(1);
		Scene.Tap("UICameraPos/UI/Tray/TrayButton");
		Scene.Tap("UICameraPos/UI/Tray/ResetAllData");
		// The engine runs for a while so the reset warning is fully up before a test taps it.
		Engine.Run(5);
		return root;
	}

	// job 5: reset in the tray, OK on its warning: new data, no candy, language and Google kept, saved on both
	[Fact]
	public void ResetAllDataMakesNewDataAndSavesBoth()
	{
		GameObject root = LaunchWithWarning();
		main m = root.GetComponent<main>();
		// The first OK brings up charDone. A second OK is needed to carry out the reset.
		Scene.Tap("UICameraPos/UI/WarningReset/OK");
		Engine.Run(3);
		Assert.True(root.transform.FindChild("UICameraPos/UI/WarningReset/charDone").gameObject.activeSelf);
		Scene.Tap("UICameraPos/UI/WarningReset/OK");
		Engine.Run(1);

		Assert.Equal(1, m.Level);
		Assert.Equal(0, m.Coin);
		// Language survives the reset even though the rest of the data is new.
		Assert.True(m.Japanese);
		Assert.True(root.GetComponent<save>().useGoogle);
		Assert.Equal(0, Launch.Get<SoomStoreMain>("System").GetCandyCurrency());
		Assert.Equal("0", Scene.Number("UICameraPos/UI/Candy"));
		Assert.Equal(PlayerPrefs.GetString("data"), OtherPhone());
		Assert.False(main.isDialog);
		Assert.Null(root.transform.FindChild("UICameraPos/UI/WarningReset"));
		Assert.Empty(Engine.Errors);
	}

	// job 5: Cancel on the warning keeps everything
	[Fact]
	public void ResetAllDataCancelKeepsData()
	{
		GameObject root = LaunchWithWarning();
		string saved = PlayerPrefs.GetString("data");
		Scene.Tap("UICameraPos/UI/WarningReset/Cancel");
		Engine.Run(1);

		Assert.Equal(7, root.GetComponent<main>().Level);
		Assert.Equal(12, Launch.Get<SoomStoreMain>("System").GetCandyCurrency());
		Assert.Equal(saved, PlayerPrefs.GetString("data"));
		Assert.False(main.isDialog);
		Assert.Null(root.transform.FindChild("UICameraPos/UI/WarningReset"));
		Assert.Empty(Engine.Errors);
	}
}

using UnityEngine;
using Xunit;

public class SaveTests
{
	// every field that main, Achieve and ItemManager save comes back as it was
	[Fact]
	public void SaveThenLoadGivesBackEveryField()
	{
		GameObject root = Launch.Title(null, () => {
			Scene.AddItem("0000", typeof(SkillItem));
			Scene.Add("ITEM/0000/Level/ExpGauge", typeof(SkillExpGauge));
			Scene.AddItem("1000", typeof(TreasureItem));
			Scene.AddItem("2200", typeof(TownItem));
		});
		main m = root.GetComponent<main>();
		m.Japanese = true; m.isTutorialDone = true; m.Level = 12; m.Exp = 345; m.Coin = 6789; m.TotalCoin = 99999;
		m.TotalCandy = 7; m.TotalPieces = 4321; m.MaxCombo = 17; m.Defeat = 55; m.ContinueNum = 2; m.AwaBreak = 31;
		m.ForYouNum = 4; m.GiftStock = 3; m.GiftSlotNum = -1; m.InstalledApps = 140; m.TownDonate = 9; m.ZukinErrand = 6;
		m.InstallCheckTime = 638700000000000000L; m.EquipSkill = new[] { "0000", string.Empty, "1000" };
		m.SubMissionClear[4] = true;
		main.CurrentWorld = 3; main.UnlockedWorld = 4; main.ClearMission[2] = true;
		Launch.Get<AchiList>("Menu/Achieve/AchieveList/410").isAchieve = true;
		Launch.Get<SkillItem>("ITEM/0000").Level = 5;
		Launch.Get<TreasureItem>("ITEM/1000").Purchased = true;
		Launch.Get<TownItem>("ITEM/2200").Belong = 3;
		Launch.Get<SupportItem>("ITEM/1702").Effects = 2;
		save s = root.GetComponent<save>();
		s.SaveData();
		string packed = PlayerPrefs.GetString("data");

		s.NewAllData();
		Assert.Equal(1, m.Level);
		s.LoadData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		s.SaveData();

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
		Assert.Equal(3, Launch.Get<TownItem>("ITEM/2200").Belong);
		Assert.Equal(2, Launch.Get<SupportItem>("ITEM/1702").Effects);
		Assert.Empty(Engine.Errors);
	}
}

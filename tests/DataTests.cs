/*
 * Checks the game data that the game's own parsers read: the row counts and chosen field values of
 * each table, then the upgrade and costume lookups built on those rows. The constructor gives each
 * fact a fresh engine on this test's own temporary saved-data file, so upgrade levels start from
 * the fresh state until the second fact raises dex.
 */
using System.Linq;
using Melreza;
using UnityEngine;
using Xunit;

/// <summary>The game data in src/Resources, read through the game's own parsers.</summary>
public class DataTests : GameTest
{
	/// <summary>
	/// No game is launched here, so the parsers are reached only through their Instance properties
	/// after this reset with seed 1.
	/// </summary>
	public DataTests()
	{
		Engine.PrefsPath = prefs;
		Engine.Reset(1);
	}

	[Fact]
	public void EveryDataRowReachesItsParser()
	{
		UpgradeInfoParser upgrades = UpgradeInfoParser.Instance;
		// Five rows for each upgrade type, and the dex rows carry levels 0 to 4, so level 4 is the
		// last row; the second fact depends on that.
		Assert.Equal(new[] { 5, 5, 5 }, new[] { upgrades.attackSpeedInfos.Count, upgrades.dexInfos.Count, upgrades.rageInfos.Count });
		Assert.Equal(2.0f, upgrades.rageInfos.Last().affectValue);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, upgrades.dexInfos.Select(i => i.lv));
		IapInfo lastPack = IapInfoParser.Instance.iapInfos.Last();
		Assert.Equal(5, IapInfoParser.Instance.iapInfos.Count);
		// Comparing one tuple checks all five fields of the last pack in a single assert.
		Assert.Equal(("coin_type5", "gem_pack_5", IapInfo.CATEGORY.RUBI, 550, 150), (lastPack.iapUniversialType, lastPack.identifier, lastPack.category, lastPack.reward, lastPack.bonus));
		Assert.Equal(Enumerable.Range(1, 7), AttendanceInfoParser.Instance.infos.Select(i => i.attendaceDay));
		Assert.Equal(1000, AttendanceInfoParser.Instance.infos.Last().typeValue);
		CostumeInfo king = CostumeInfoParser.Instance.infoList.Last();
		Assert.Equal(6, CostumeInfoParser.Instance.infoList.Count);
		// The last of six costumes has index 5, so costume indices count from 0; id 10003 below
		// has index 3.
		Assert.Equal((5, 10005, CostumeInfo.TYPE.ATTENDANCE, 7, 3, "hero_king"), (king.index, king.id, king.type, king.typeValue, king.life, king.prefebsName));
		Assert.Equal(new[] { "en", "ko" }, LanguangeInfoParaser.Instance.languageInfos.Select(l => l.code));
	}

	[Fact]
	public void UpgradeLevelsAndCostumeLookup()
	{
		UpgradeInfoParser upgrades = UpgradeInfoParser.Instance;
		// With fresh saved data the current dex row gives 1.0 and the next row costs 100 gold.
		Assert.Equal(1.0f, upgrades.GetCurrentUpgradeInfoBytype(UpgradeInfo.TYPE.DEX).affectValue);
		Assert.Equal(100, upgrades.GetNextUpgradeInfoBytype(UpgradeInfo.TYPE.DEX).gold);
		// Level 4 is the last of the five dex rows: its value is 1.75, and with no row after it
		// the next-row lookup gives null.
		GameProperty.Instance.SetUpgradeDex(4);
		Assert.Equal(1.75f, upgrades.GetCurrentUpgradeInfoBytype(UpgradeInfo.TYPE.DEX).affectValue);
		Assert.Null(upgrades.GetNextUpgradeInfoBytype(UpgradeInfo.TYPE.DEX));
		// Raising dex leaves rage on its first row.
		Assert.Equal(1.0f, upgrades.GetCurrentUpgradeInfoBytype(UpgradeInfo.TYPE.RAGE).affectValue);
		Assert.Equal("costume_ninja", CostumeInfoParser.Instance.GetCostumeInfoByID(10003).name_key);
		Assert.Equal(3, CostumeInfoParser.Instance.GetCostumeInfoByID(10003).index);
		// An id with no costume row gives null.
		Assert.Null(CostumeInfoParser.Instance.GetCostumeInfoByID(12345));
	}
}

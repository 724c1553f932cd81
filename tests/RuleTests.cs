/*
 * Checks game rules that need no scene: tutorial bit flags, timing of the helper panel's messages,
 * CsvTest.Write, quest prices and gold from attribute bonuses, the soldier level-up price, and an
 * enchant refused for lack of honor. The helpers build DBSkill and DBQuest rows directly, so each
 * price test sets only the attributes it needs. Some tests add an attribute of another skill type
 * to show that the formula ignores it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Game rules that stand without a scene: tutorial bits and messages, the CSV test writer, quest
/// and soldier level-up prices, the soldier enchant.
/// </summary>
public class RuleTests : WorldTest
{
	/// <summary>
	/// The value is the base percent, and upgradeValue is added for each attribute level: 40 and 5
	/// at level 2 give 50.
	/// </summary>
	static DBSkill Skill(SkillType type, float value, float upgradeValue)
	{
		return new DBSkill(1, SkillInclude.Attribute, type, value, upgradeValue, GoodsType.Honor, 100, 10, 0);
	}

	/// <summary>
	/// Gives the player the attributes and no items, which is all the price formulas read.
	/// </summary>
	static void UseAttributes(params AttributeCellData[] attributes)
	{
		SingleTon<PlayerMgr>.Instance.Attribute = new List<IReuseCellData>(attributes);
		SingleTon<PlayerMgr>.Instance.Item = new List<IReuseCellData>();
	}

	static QuestCellData Quest(int getGold, int addGold, int openGold, int upgradeGold, int upgradeLevel)
	{
		QuestCellData quest = new QuestCellData();
		// The quest time is fixed at 60; only the gold figures and the upgrade level vary between
		// tests.
		quest.DB = new DBQuest(1, "Quest", getGold, addGold, openGold, upgradeGold, 0, 0, 60, 0);
		quest.UpgradeLevel = upgradeLevel;
		return quest;
	}

	#region Tutorial
	[Fact]
	public void TutorialStepsAreSeparateBits()
	{
		TestWorld.Fresh();
		PlayerMgr player = SingleTon<PlayerMgr>.Instance;

		// TutorialAdd returns the running mask: Tuto_1 sets 1, Tuto_3 sets 4 and Tuto_8 sets 128,
		// so the total is 133.
		Assert.Equal(1, player.TutorialAdd((int)TutorialType.Tuto_1));
		Assert.Equal(1 | 4, player.TutorialAdd((int)TutorialType.Tuto_3));
		Assert.Equal(1 | 4 | 128, player.TutorialAdd((int)TutorialType.Tuto_8));

		Assert.True(player.TutorialCompare((int)TutorialType.Tuto_1));
		Assert.False(player.TutorialCompare((int)TutorialType.Tuto_2));
		Assert.True(player.TutorialCompare((int)TutorialType.Tuto_3));
		Assert.False(player.TutorialCompare((int)TutorialType.Tuto_5));
		// TutorialCompare also takes a raw mask, so 128 tests the Tuto_8 bit.
		Assert.True(player.TutorialCompare(128));
		Assert.Equal(133, player.Tutorial);
	}

	[Fact]
	public void AHelperMessageShownWhileTheLastOneFadesOutStaysShown()
	{
		TestWorld.Fresh();
		SingleTon<PlayerMgr>.Instance.NowTimeScale = 1;
		GameObject panel = TestWorld.Panel("Helper Panel", "Message Sprite", "Message Label", "ActiveDelayed", "FingerDelayed");
		TestWorld.Panel("Finger Panel", "Finger Sprite", "Comp Sprite");
		UIHelperPanel helper = new UIHelperPanel();
		helper.Initialize();
		bool done = false;

		// The first message is hidden and the second is shown while it fades out. One second later
		// the panel must still be active, and the second message's callback must not have run yet.
		helper.SetActive(true, "first");
		helper.SetActive(false);
		helper.SetActive(true, "second", delegate { done = true; });
		EngineHost.RunSeconds(1f);
		Assert.True(panel.activeSelf);
		Assert.False(done);
	}

	[Fact]
	public void CsvWriteGivesTheHeaderOnceAndAppendsRows()
	{
		TestWorld.Fresh();
		string file = Path.Combine(Application.persistentDataPath, "test.csv");

		// The first write puts the header before its row. The second row has five fields, but only
		// four columns are written, and no second header appears.
		Assert.True(CsvTest.Write("a,b,c,d"));
		Assert.True(CsvTest.Write("1,2,3,4,5"));

		string[] lines = File.ReadAllLines(file);
		Assert.Equal(new string[]
		{
			"Head A,Head B,Head C,Head D",
			"a,b,c,d",
			"1,2,3,4",
		}, lines);
	}
	#endregion

	#region Quest prices
	[Fact]
	public void QuestUpgradeGoldIsDividedByTheDiscount()
	{
		TestWorld.Fresh();
		// 40 + 5 * 2 = 50 percent: 300 * 100 / 150 = 200. The time attribute does not count.
		UseAttributes(new AttributeCellData(Skill(SkillType.Decrease_QuestUpgradeGold, 40, 5), 2),
			new AttributeCellData(Skill(SkillType.Decrease_QuestTime, 90, 0), 0));

		// The discount divides rather than subtracts: a 50 percent cut would give 150, but 300 *
		// 100 / 150 gives 200.
		Assert.Equal(new BigInteger(200), Quest(10, 2, 1000, 300, 0).CalcUpgradeGold);
	}

	[Fact]
	public void QuestOpenGoldCutsTheDiscountToAWholePercent()
	{
		TestWorld.Fresh();
		// 10 + 2.5 = 12.5 percent gives the factor 112: 1000 * 100 / 112 = 892.
		UseAttributes(new AttributeCellData(Skill(SkillType.Decrease_QuestOpenGold, 10, 2.5f), 1));

		// The factor loses its 0.5 before dividing, and integer division then drops the fraction
		// of 892.857.
		Assert.Equal(new BigInteger(892), Quest(10, 2, 1000, 300, 0).CalcOpenGold);
	}

	[Fact]
	public void QuestPricesAreNeverZero()
	{
		TestWorld.Fresh();
		UseAttributes();

		// With zero prices and no attributes, both prices still come out as 1.
		Assert.Equal(new BigInteger(1), Quest(10, 2, 0, 0, 0).CalcUpgradeGold);
		Assert.Equal(new BigInteger(1), Quest(10, 2, 0, 0, 0).CalcOpenGold);
	}

	[Fact]
	public void QuestGetGoldGrowsWithLevelAndBonus()
	{
		TestWorld.Fresh();
		// 10 + 2 * 5 = 20 gold; 20 + 5 * 2 = 30 percent more: 20 * 130 / 100 = 26.
		UseAttributes(new AttributeCellData(Skill(SkillType.Increase_QuestGold, 20, 5), 2),
			new AttributeCellData(Skill(SkillType.Decrease_QuestUpgradeGold, 50, 0), 0));

		// The Decrease_QuestUpgradeGold attribute leaves the gold gained unchanged.
		Assert.Equal(new BigInteger(26), Quest(10, 2, 1000, 300, 5).CalcGetGold);
	}
	#endregion

	#region Soldier level-up price
	[Fact]
	public void LevelIncrementIsParsedByIndexRange()
	{
		TestWorld.Fresh();

		// Index 99 gives 0 whatever the string holds. From 100 upward the string is parsed and cut
		// to a whole number, exponent form included: 2.75 gives 2, 1.5E+3 gives 1500 and 12.9
		// gives 12.
		Assert.Equal(new BigInteger(0), new DBLevel(99, "10", "7").BigInc);
		Assert.Equal(new BigInteger(2), new DBLevel(100, "10", "2.75").BigInc);
		Assert.Equal(new BigInteger(1500), new DBLevel(709, "10", "1.5E+3").BigInc);
		Assert.Equal(new BigInteger(12), new DBLevel(800, "10", "12.9").BigInc);
	}

	[Fact]
	public void SoldierLevelUpPriceIsTheRankPriceLessTheDiscount()
	{
		TestWorld.Fresh();
		// Rank prices rise 10 percent a rank (1000, 1100, 1210, ...); 20 + 2.5 * 2 = 25 percent:
		// rank 3's price 1210 becomes 1210 * 100 / 125 = 968.
		UseAttributes(new AttributeCellData(Skill(SkillType.Decrease_SoldierLevelup, 20, 2.5f), 2));
		DBSoldier db = new DBSoldier(1, "Knight", 3, SoldierType.Attack, 10, 100, 1, 1, SoldierType.None, 1, 0, 10, new List<int>(), 1, 1, 1, "Knight", 1);
		SoldierCellData soldier = new SoldierCellData(db, 5, ObjectTeam.Player);
		List<BigInteger> price = new DBLevel(5, "1000", "0").Price;

		// price[db.Rank - 1] picks rank 3's price at index 2; a zero price still comes back as 1.
		Assert.Equal(new BigInteger(968), soldier.CalcLevelUpPrice(price[db.Rank - 1]));
		Assert.Equal(new BigInteger(1), soldier.CalcLevelUpPrice(0));
	}
	#endregion

	#region Soldier enchant
	[Fact]
	public void EnchantShortOfHonorKeepsTheCopiesAndTheLevel()
	{
		TestWorld.Fresh();
		SingleTon<DBMgr>.Instance.Initialize();
		SingleTon<DBMgr>.Instance.LoadLocalizing();
		PlayerMgr player = SingleTon<PlayerMgr>.Instance;
		player.Honor = 500;

		// The two popups the enchant reaches, bound by their own Initialize.
		SingleTon<UIActiveMgr>.Instance.Initialize();
		UIMgr ui = UnitySingleTon<UIMgr>.Instance;
		UILabel message = TestWorld.CommentPopup();
		TestWorld.Panel("Popup Panel", "Object Panel", "Message Label", "Yes Sprite", "No Sprite", "More Game Sprite", "Yes Label", "No Label");
		typeof(UIMgr).GetProperty("Popup").SetValue(ui, new UIPopup());
		ui.Popup.Initialize();

		// Enchant 0 needs one copy and 1000 honor.
		SoldierCellData soldier = new SoldierCellData();
		soldier.HaveSoldier = 1;
		// HaveSoldier 1 at enchant 0 meets the copy count but falls short of 1000 honor, so the
		// Yes click shows text 1000000014 and changes nothing.
		ui.Popup.SetActive(true, string.Empty, soldier, UiYesNoPopupType.SoldierEnchant);
		GameObject yes = GameObject.Find("Yes Sprite");
		UIEventListener.Get(yes).onClick(yes);

		Assert.Equal(1, soldier.HaveSoldier);
		Assert.Equal(0, soldier.Enchant);
		Assert.Equal(500, player.Honor);
		Assert.Equal(SingleTon<DBMgr>.Instance.GetText(1000000014), message.text);
		// Asked directly from the open popup, the enchant reports that it did not happen.
		ui.Popup.SetActive(true, string.Empty, soldier, UiYesNoPopupType.SoldierEnchant);
		// Called directly on the same shortfall, SoldierEnchant returns false.
		Assert.False(player.SoldierEnchant(soldier));

		// A message shown after the popup was put away is on screen again.
		ui.SystemCommentPopup.SetActive(false);
		ui.SystemCommentPopup.SetActive(true, "again");
		// A message shown after the popup was hidden moves its panel back to x 0.
		Assert.Equal(0f, message.transform.parent.localPosition.x);
	}
	#endregion
}

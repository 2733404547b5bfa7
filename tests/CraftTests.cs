/*
 * Tests how CraftTableController prices and sells weapon levels. Give feeds single units into
 * ResourceManager, and the table's texts show the next level's price in white where the pool
 * covers it and red where it falls short. BuyItem returns null when the price is not covered or
 * the weapon is at MAX, and otherwise returns the upgraded weapon. The second test makes the same
 * purchase through a player standing at the table and pressing pad 1 button 19.
 */
using UnityEngine;
using Xunit;

public class CraftTests
{
	/// <summary>
	/// Adds one unit per call, since IncreaseResource takes no amount.
	/// </summary>
	static void Give (int wood, int leaf, int stone)
	{
		for (int i = 0; i < wood; i++) {
			ResourceManager.instance.IncreaseResource (ResourceType.wood);
		}
		for (int i = 0; i < leaf; i++) {
			ResourceManager.instance.IncreaseResource (ResourceType.leaf);
		}
		for (int i = 0; i < stone; i++) {
			ResourceManager.instance.IncreaseResource (ResourceType.stone);
		}
	}

	[Fact]
	public void TablePricesTheNextLevelAndSellsOnlyWhatThePoolCovers ()
	{
		Play.Load ();
		CraftTableController table = Play.Find<CraftTableController> ("AxeTable");
		// With 2 wood, 0 leaf and 3 stone, the lv1 price of 2 wood and 1 leaf is met for wood and
		// missed for leaf, so BuyItem returns null.
		Give (2, 0, 3);
		// A second OpenTable on a table that is already open returns false.
		Assert.True (table.OpenTable (null));
		Assert.False (table.OpenTable (null));
		Assert.True (table.guiTable.activeSelf);
		Assert.Equal ("lv1", table.levelText.text);
		Assert.Equal ("2", table.woodText.text);
		Assert.Equal (Color.white, table.woodText.color);
		Assert.Equal ("1", table.leafText.text);
		Assert.Equal (Color.red, table.leafText.color);
		Assert.Null (table.BuyItem ());

		// One more leaf covers the price. Buying spends all 3 stone, and the table then prices lv2
		// at 3 stone, shown red against an empty pool.
		Give (0, 1, 0);
		UpgradeWeapon axe = table.BuyItem ();
		Assert.Equal (WeaponType.Axe, axe.weaponType);
		Assert.Equal (1, axe.currentLevel);
		Assert.Equal (0, ResourceManager.instance.CurrentCount (ResourceType.stone));
		Assert.Equal ("lv2", table.levelText.text);
		Assert.Equal ("3", table.stoneText.text);
		Assert.Equal (Color.red, table.stoneText.color);

		// Each Give tops up exactly one level's price: lv3 costs 6 stone. The last buy returns the
		// same axe object and leaves MAX, after which BuyItem returns null.
		Give (2, 1, 3);
		table.BuyItem ();
		Assert.Equal ("6", table.stoneText.text);
		Give (4, 2, 6);
		Assert.Same (axe, table.BuyItem ());
		Assert.Equal ("MAX", table.levelText.text);
		Assert.Null (table.BuyItem ());

		table.CloseTable ();
		Assert.False (table.guiTable.activeSelf);
		// Opening with a weapon prices from that weapon's own level: the maxed axe shows MAX,
		// while a new Spear shows lv1.
		table.OpenTable (axe);
		Assert.Equal ("MAX", table.levelText.text);
		table.CloseTable ();
		table.OpenTable (new UpgradeWeapon (WeaponType.Spear, 2, 3, 1));
		Assert.Equal ("lv1", table.levelText.text);
	}

	[Fact]
	public void PlayerAtATableBuysWithYAndLeavingClosesIt ()
	{
		Play.Start ();
		PlayerController player = Play.Player (1);
		CraftTableController table = Play.Find<CraftTableController> ("SpearTable");
		// Standing at x 300, y 22 opens the spear table within 0.1 s.
		Play.MoveTo (player, 300f, 22f);
		Play.Type ("wait 0.1");
		Assert.True (table.tableActive);

		// With nothing banked, button 19 shows "Cannot craft", and the text is cleared again
		// within 1.5 s.
		Play.Type ("press Joystick1Button19\nwait 0.1");
		Assert.Equal ("Cannot craft", player.playerGui.playerText.text);
		Play.Type ("wait 1.5");
		Assert.Equal ("", player.playerGui.playerText.text);

		// 2 wood, 3 leaf and 1 stone cover the spear's first level, and buying swaps the player's
		// sheet to the spear sprites.
		Give (2, 3, 1);
		Play.Type ("press Joystick1Button19");
		Assert.Same (player.playerSprite.spearSprites, player.playerSprite.sprites);
		Assert.Equal ("lv2", table.levelText.text);

		// Walking away to x 200 closes the table and hides its panel.
		Play.MoveTo (player, 200f, 22f);
		Play.Type ("wait 0.1");
		Assert.False (table.tableActive);
		Assert.False (table.guiTable.activeSelf);
	}
}

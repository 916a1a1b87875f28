using System.Collections.Generic;
using Xunit;

public class ShopTests
{
	[Fact]
	public void CatalogueHasFourVehiclesEachWithPowerupsAndUpgrades()
	{
		GameStart.NewPrefsFile();
		GameStart.Start();

		List<ShopItem> vehicles = Shop.GetVehicleList();
		Assert.Equal(new string[] { "ROVER UNIT", "VELOCITY UNIT", "ASSAULT UNIT", "DELUXE UNIT" }, vehicles.ConvertAll(v => v.name).ToArray());
		Assert.Equal(25000, vehicles[1].coinCosts[0]);
		Assert.Equal(0, vehicles[0].buyLevel);
		Assert.Equal(ShopVehicleConfig.eType.rover, Shop.vehicleConfig.type);

		Assert.Equal(5, Shop.vehicleConfig.GetItems(ShopItem.eType.consumable).Count);
		List<ShopItem> upgrades = Shop.GetVehicleConfig(3).GetItems(ShopItem.eType.upgrade);
		Assert.Equal(new string[] { "BOOST", "ENGINE", "SHOCKS", "TYRES" }, upgrades.ConvertAll(u => u.name).ToArray());
		Assert.Equal(new int[] { 6750, 13500, 27000, 54000, 108000 }, upgrades[1].coinCosts);
	}

	[Fact]
	public void PurchaseIsSavedAndReloaded()
	{
		// the velocity unit and its first engine level, bought in the hangar
		Host first = new Host();
		first.Play(MenuJobsTests.ToHangar + "click btnGetCoins\nframes 60\n" + string.Concat(System.Linq.Enumerable.Repeat("click btnDebugBuy\n", 28))
			+ "click btnBack\nframes 60\nclick btnTabC\nclick item1\nclick btnDialogConfirmBuyBuy\nclick btnTabB\nclick item1\nclick btnDialogConfirmBuyBuy");

		Host next = new Host(first.prefs);
		string upgrades = next.Play(MenuJobsTests.ToHangar + "click btnTabB\nshow");
		Assert.Contains("item1/txtLevel: LEVEL 01", upgrades);
		Assert.Contains("coins: 0", upgrades);
		Assert.Contains("item1/txtSwatchLabel: ACTIVATED", next.Play("click btnTabC\nshow"));
	}
}

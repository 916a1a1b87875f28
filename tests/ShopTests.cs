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
		GameStart.NewPrefsFile();
		GameStart.Start();
		LocalStorage.coinsTotal = 30000;

		Confirm(Shop.GetVehicleConfig(1).shopItem);
		Confirm(Shop.vehicleConfig.GetItems(ShopItem.eType.upgrade)[1]);
		LocalStorage.Save();

		GameStart.Start();

		Assert.Equal(30000 - 25000 - 3000, LocalStorage.coinsTotal);
		Assert.Equal(ShopVehicleConfig.eType.velocity, Shop.vehicleConfig.type);
		Assert.Equal(0, Shop.vehicleConfig.shopItem.buyLevel);
		ShopItem engineLoaded = Shop.vehicleConfig.GetItems(ShopItem.eType.upgrade)[1];
		Assert.Equal(0, engineLoaded.buyLevel);
		Assert.Equal(0.2f, engineLoaded.upgradeLevelPercentage);
		Assert.Single(Shop.vehicleConfig.GetItemsActive(ShopItem.eType.upgrade));
		Assert.Equal(-1, Shop.GetVehicleConfig(0).GetItems(ShopItem.eType.upgrade)[1].buyLevel);
	}

	// the steps of the hangar's OnClickConfirmPurchase
	static void Confirm(ShopItem item)
	{
		int coinPrice = item.coinCosts[item.buyLevel + 1];
		item.buyLevel += 1;
		item.enabled = true;
		Shop.SaveData();
		LocalStorage.coinsTotal -= coinPrice;
		if (item.type == ShopItem.eType.vehicle) Shop.SetVehicle(item);
	}
}

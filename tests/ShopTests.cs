/*
 * Buys a vehicle and one engine level from a Host, then restarts on the same prefs file. The
 * reload must show the level, the vehicle active, and 0 coins, so the two purchases came to
 * exactly 28000.
 */
using Xunit;

public class ShopTests
{
	[Fact]
	public void PurchaseIsSavedAndReloaded()
	{
		// the velocity unit and its first engine level, bought in the hangar
		Host first = Host.With("coinsTotal 28000");
		first.Play(MenuJobsTests.ToHangar + "click btnTabC\nclick item1\nclick btnDialogConfirmBuyBuy\nclick btnTabB\nclick item1\nclick btnDialogConfirmBuyBuy");

		// A new Host over the first Host's file stands for the next launch.
		Host next = new Host(first.prefs);
		string upgrades = next.Play(MenuJobsTests.ToHangar + "click btnTabB\nshow");
		Assert.Contains("item1/txtLevel: LEVEL 01", upgrades);
		Assert.Contains("coins: 0", upgrades);
		Assert.Contains("item1/txtSwatchLabel: ACTIVATED", next.Play("click btnTabC\nshow"));
	}
}

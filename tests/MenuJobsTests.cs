/*
 * Each Host is a collectible load context that loads host.dll and its own copies of
 * Assembly-CSharp and UnityEngine, so every start gets fresh statics; everything else resolves
 * from the test's context. The constructor points PLAYERPREFS_PATH at the progress file, runs
 * Program.Start, and keeps Commands.Run. Play feeds Run one line at a time and joins what each
 * call prints. State carries across Play calls on the same Host, so a test can chain steps. A new
 * Host over an earlier Host's prefs file plays as the next launch on the same saved progress.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

// The host started afresh, as a new process starts it: its own load of the host, the game and the engine, so no static carries over from another start
public class Host : AssemblyLoadContext
{
	/// <summary>
	/// Public so a later Host can be started on the same file, as the restart tests do.
	/// </summary>
	public readonly string prefs;
	/// <summary>
	/// Commands.Run from this context's host.dll: it takes one command line and returns the printed
	/// text.
	/// </summary>
	MethodInfo run;

	// a start on the given PlayerPrefs file, or on a new one
	public Host(string prefs = null) : base(true)
	{
		// With no file given, a unique temp path is used; nothing creates the file here.
		this.prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid() + ".txt");
		// The variable is process-wide, so it is set just before Program.Start, which is when this
		// start picks up its file; a later Host overwrites it.
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", this.prefs);
		// The host's references to Assembly-CSharp and UnityEngine then go through Load below, so
		// this start gets its own copies of the game and the engine.
		Assembly host = LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "host.dll"));
		host.GetType("Program").GetMethod("Start").Invoke(null, null);
		run = host.GetType("Commands").GetMethod("Run");
	}

	// a start on a progress file that holds what earlier play left: keys and their numbers, apart by spaces ("coinsTotal 2000")
	public static Host With(string numbers)
	{
		// Each key and number pair becomes one line "key\ti\tnumber\n", so "coinsTotal 2000"
		// writes "coinsTotal\ti\t2000".
		string prefs = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid() + ".txt");
		// Needs an even number of words: with an odd count, w[i + 1] is out of range at the last
		// key and the call throws.
		string[] w = numbers.Split(' ');
		for (int i = 0; i < w.Length; i += 2) File.AppendAllText(prefs, w[i] + "\ti\t" + w[i + 1] + "\n");
		return new Host(prefs);
	}

	/// <summary>
	/// Returning null sends a name to the default context, so xunit and the framework stay shared,
	/// and only the game and the engine are loaded anew.
	/// </summary>
	protected override Assembly Load(AssemblyName name)
	{
		if (name.Name != "Assembly-CSharp" && name.Name != "UnityEngine") return null;
		return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
	}

	// the player's commands, one a line; what the host printed
	public string Play(string commands)
	{
		string printed = string.Empty;
		// A script ending in "\n" splits into one more empty line, which is passed to Run as well.
		foreach (string line in commands.Split('\n')) printed += (string)run.Invoke(null, new object[] { line });
		return printed;
	}
}

// The menu's jobs (shared/JOBS.md M1-M13), played from the host as a player types them
public class MenuJobsTests
{
	/// <summary>
	/// Every script ends in "\n", so scripts can be joined and prefixed to further commands.
	/// </summary>
	public const string ToLevelSelect = "click btnStart\nclick btnSkip\nframes 60\n";
	public const string ToHangar = ToLevelSelect + "click btnZone0\nframes 60\n";
	// the intro help comes in before the first run, and goes on by itself after a second
	public const string ToRun = ToHangar + "click btnStart\nframes 30\n";
	/// <summary>
	/// Four skip clicks, then time for the game to settle.
	/// </summary>
	public const string SkipHelp = "click btnSkip\nclick btnSkip\nclick btnSkip\nclick btnSkip\nframes 60\n";

	[Fact]
	public void M1_BootsToHome()
	{
		// The first line of show's output names the current screen.
		Assert.StartsWith("screen: stateHome", new Host().Play("show"));
	}

	[Fact]
	public void M2_FirstStartTellsTheStoryThenGoesStraightOn()
	{
		Host host = new Host();
		// Clicking the version number changes no screen.
		Assert.Contains("txtVersionNumber: V 1.0", host.Play("click btnVersionNumber\nshow"));
		Assert.Contains("_title/txtLine0: THE STORY", host.Play("click btnStart\nframes 60\nshow"));
		// After the story, a skip lands in level select.
		Assert.StartsWith("screen: stateLevelSelect", host.Play("click btnSkip\nframes 60\nshow"));
		// Once the story has been seen, a second start from home goes straight to level select.
		Assert.StartsWith("screen: stateLevelSelect", host.Play("click btnBack\nframes 60\nclick btnStart\nframes 60\nshow"));
	}

	[Fact]
	public void M3_LockedZoneDoesNothingUnlockedOneGoesToTheHangar()
	{
		Host host = new Host();
		// Clicking the locked zone leaves level select as it was, with the zone still showing its
		// locked sprite.
		Assert.Contains("btnZone3/bkg: [ui_checkpoint_btn_locked]", host.Play(ToLevelSelect + "click btnZone3\nframes 60\nshow"));
		Assert.StartsWith("screen: stateHangar", host.Play("click btnZone0\nframes 60\nshow"));
	}

	[Fact]
	public void M4_TabsListUpgradesAndVehicles()
	{
		Host host = new Host();
		Assert.Contains("item1/txtLevel: LEVEL 00", host.Play(ToHangar + "click btnTabB\nshow"));
		Assert.Contains("item1/txtPrice: 25000", host.Play("click btnTabC\nshow"));
	}

	[Fact]
	public void M5_PowerUpIsBoughtWhenCoinsAllowAndReturned()
	{
		Host host = Host.With("coinsTotal 300");
		// 300 coins are not enough for item2, so the not-enough dialog opens.
		Assert.Contains("dialog: DialogNotEnough", host.Play(ToHangar + "click item2\nframes 20\nshow"));
		// item0 costs 250: 300 − 250 = 50; the second click returns it and refunds the 250.
		Assert.Contains("coins: 50", host.Play("click btnCancel\nclick item0\nshow"));
		Assert.Contains("coins: 300", host.Play("click item0\nshow"));

		// returned on the velocity unit, it is off for the rover too
		host = Host.With("coinsTotal 25250");
		// 25250 − 25000 for the unit on tab C leaves 250; the power-up is then bought and
		// returned.
		host.Play(ToHangar + "click btnTabC\nclick item1\nclick btnDialogConfirmBuyBuy\nclick btnTabA\nclick item0\nclick item0");
		// Selects the other vehicle, item0 on tab C, before looking at tab A again.
		string rover = host.Play("click btnTabC\nclick item0\nclick btnTabA\nshow");
		Assert.Contains("coins: 250", rover);
		Assert.DoesNotContain("item0/txtSwatchLabel: ACTIVATED", rover);
	}

	[Fact]
	public void M6_UpgradeIsConfirmedThenBought()
	{
		Host host = Host.With("coinsTotal 2000");
		// 2000 coins fall short of tab C's item1.
		Assert.Contains("dialog: DialogNotEnough", host.Play(ToHangar + "click btnTabC\nclick item1\nshow"));
		// The not-enough dialog's button leads to the coin store.
		Assert.StartsWith("screen: stateBuyCoins", host.Play("click btnGetCoins\nframes 60\nshow"));
		Assert.Contains("dialog: DialogConfirmBuy", host.Play("click btnBack\nframes 60\nclick btnTabB\nclick item0\nshow"));
		// Confirming spends all 2000, and the upgrade goes from LEVEL 00 to LEVEL 01.
		string bought = host.Play("click btnDialogConfirmBuyBuy\nshow");
		Assert.Contains("item0/txtLevel: LEVEL 01", bought);
		Assert.Contains("coins: 0", bought);
	}

	[Fact]
	public void M7_LastRunsPowerUpsAreBoughtAgain()
	{
		Host host = Host.With("coinsTotal 2000");
		// The power-up is bought before the run, then the help pages are skipped.
		host.Play(ToHangar + "click item0\nclick btnStart\nframes 30\n" + SkipHelp);
		// Only the one purchase comes off: 2000 − 250 = 1750.
		Assert.Contains("coins: 1750", host.Play("click btnPause\nclick btnHome\nframes 120\nshow"));
		// Back in the hangar, the last run's power-up is active again.
		Assert.Contains("item0/txtSwatchLabel: ACTIVATED", host.Play(ToHangar + "show"));
	}

	[Fact]
	public void M8_BuyingCoinsGoesUnpaidAndHasNoFreeCoins()
	{
		Host host = new Host();
		string store = host.Play(ToHangar + "click btnGetCoins\nframes 60\nshow");
		Assert.Contains("item1/txtTitleSub: HERO COINS", store);
		// No debug purchase button is offered.
		Assert.DoesNotContain("btnDebugBuy", store);
		// Without a paid purchase, the pack adds nothing.
		Assert.Contains("coins: 0", host.Play("click item1\nframes 60\nshow"));
	}

	[Fact]
	public void M8_APaidPackAddsItsCoins()
	{
		Host host = new Host();
		host.Play(ToHangar + "click btnGetCoins\nframes 60");
		// the test's own call stands for the player paying at the store
		host.Assemblies.First(a => a.GetName().Name == "Assembly-CSharp").GetType("GoogleIAB").GetMethod("AllowNextPurchase").Invoke(null, null);
		// Frames for the purchase to finish: 0 + 20000.
		Assert.Contains("coins: 20000", host.Play("click item1\nframes 200\nshow"));
	}

	[Fact]
	public void M8_WithoutAStoreTheAlertShowsAndGoesBack()
	{
		// Read during the host's start, then cleared at once so later Hosts see a reachable store.
		Environment.SetEnvironmentVariable("INTERNET_REACHABILITY", "NotReachable");
		Host host = new Host();
		Environment.SetEnvironmentVariable("INTERNET_REACHABILITY", null);
		// after a run the menu is loaded again: its store goes back once all the same
		host.Play(ToRun + SkipHelp + "click btnPause\nclick btnHome\nframes 120\n");
		// The run's btnHome brings the menu back; from there, level select, hangar, then the
		// store.
		Assert.Contains("alert: STORE NOT AVAILABLE", host.Play("click btnStart\nframes 60\nclick btnZone0\nframes 60\nclick btnGetCoins\nframes 60\nshow"));
		// The alert command dismisses the alert, and the menu returns to the hangar.
		Assert.StartsWith("screen: stateHangar", host.Play("alert\nframes 60\nshow"));
	}

	[Fact]
	public void M9_BallWinsAPrizeThenNoGamesAreLeft()
	{
		Host host = new Host();
		Assert.Contains("dialog: DialogWon", host.Play("click btnLucky\nframes 60\nclick btnBall0\nframes 60\nshow"));
		// After the won dialog closes, a second ball finds no games left.
		Assert.Contains("dialog: DialogNoBallsLeft", host.Play("click btnOk\nframes 200\nclick btnBall1\nshow"));
	}

	[Fact]
	public void M9_TheNextFreeGameIsGivenWhenItComes()
	{
		Host first = new Host();
		first.Play("click btnLucky\nframes 60\nclick btnBall0\nframes 60");
		// a day goes by: the saved time of the next free game has come
		File.WriteAllText(first.prefs, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(first.prefs), "datenextballs_year\ti\t\\d+", "datenextballs_year\ti\t2000"));
		// A new Host over the edited file plays as a later launch and counts one free game.
		Assert.Contains("_TR/txtSpaceBallsCount: 001", new Host(first.prefs).Play("click btnLucky\nframes 60\nshow"));
	}

	[Fact]
	public void M10_VisitPaysOnceAndOpensTheAddress()
	{
		Host host = new Host();
		// The visit opens its address and pays once, on the first click.
		string visited = host.Play("click btnLike\nframes 60\nclick btnFacebook\nframes 120\nshow");
		Assert.Contains("opened: http://facebook.example/lsa", visited);
		Assert.Contains("coins: 500", visited);
		// A second visit leaves the coins at 500.
		Assert.Contains("coins: 500", host.Play("click btnFacebook\nframes 120\nshow"));
	}

	[Fact]
	public void M11_SlidersSetVolumesAndHelpPagesTurn()
	{
		Host host = new Host();
		host.Play("click btnSettings\nframes 60\nslide SliderMusic 0.25");
		// The slider value was saved, since a new start on the same file reads back 0.25.
		Assert.Contains("SliderMusic: 0.25", new Host(host.prefs).Play("click btnSettings\nframes 60\nshow"));
		// Help tab B's next button turns from page 1 to page 2; previous turns back.
		Assert.Contains("_tabViewHelp1/txtTitle: 2. INTERFACE", host.Play("click btnTabB\nclick btnNext\nshow"));
		Assert.Contains("_tabViewHelp0/txtTitle: 1. THE STORY", host.Play("click btnPrevious\nshow"));
	}

	[Fact]
	public void M12_BackAndHomeButtonsGoBack()
	{
		Host host = new Host();
		// Each screen's back or home button returns to stateHome.
		Assert.StartsWith("screen: stateHome", host.Play("click btnLike\nframes 60\nclick btnBack\nframes 60\nshow"));
		Assert.StartsWith("screen: stateHome", host.Play("click btnSettings\nframes 60\nclick btnHome\nframes 60\nshow"));
		Assert.StartsWith("screen: stateHome", host.Play(ToHangar + "click btnBack\nframes 60\nshow"));
	}

	[Fact]
	public void M13_ProgressLastsToTheNextStart()
	{
		Host first = new Host();
		first.Play("click btnLike\nframes 60\nclick btnFacebook\nframes 120");
		// The reward from the first start is still there at the next start over the same file.
		Assert.Contains("coins: 500", new Host(first.prefs).Play("show"));
	}
}

using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xunit;

// The driving jobs (shared/JOBS.md G2, G3, G4 by a crash, G6, G7, G8), played from the host as a player types them
public class DrivingTests
{
	const string ToHangar = MenuJobsTests.ToHangar;
	const string ToRun = MenuJobsTests.ToRun;
	const string SkipHelp = MenuJobsTests.SkipHelp;
	// the head start sets the buggy down just past zone 1's third chasm: reversing, it falls in
	const string HeadStart = "click item4\n";
	/// <summary>
	/// Brake held for 240 frames is four seconds at 60 frames a second, long enough to reverse from
	/// the head start into the chasm behind.
	/// </summary>
	const string FallBack = "press btnBreakAndTilt\nframes 240\nrelease btnBreakAndTilt\n";
	// reversing off the start of the world, the buggy blows up
	public const string BackOff = "press btnBreakAndTilt\nframes 300\nrelease btnBreakAndTilt\n";

	[Fact]
	public void G2_ForwardDrivesBrakeReversesBoostPushes()
	{
		Host host = new Host();
		host.Play(ToRun + SkipHelp);
		float start = Run(host, "x");
		// 60 frames is one second of forward, which must cover more than 1 m.
		host.Play("press btnForwardAndTilt\nframes 60");
		float driven = Run(host, "x") - start;
		Assert.True(driven > 1f);
		host.Play("frames 120\nrelease btnForwardAndTilt");
		Assert.True(Run(host, "distance") > 10f);

		// braking, it slows, stops and goes back
		host.Play("press btnBreakAndTilt");
		// Just after braking the buggy still rolls forward for a while, so the first 30 frames
		// move it ahead.
		Assert.True(Moved(host, 30) > 0f);
		host.Play("frames 180");
		Assert.True(Moved(host, 30) < 0f);

		host.Play("release btnBreakAndTilt\npress btnBoostAndTilt");
		// A second of boost must beat twice the first second's forward drive.
		Assert.True(Moved(host, 60) > 2 * driven);
	}

	[Fact]
	public void G3_CoinsRefuelZoneGateMeteorsAndAFlip()
	{
		Host host = new Host();
		host.Play(ToRun + SkipHelp);
		Assert.Equal(0f, Run(host, "coins"));

		// from zone 1's start over its three chasms, the refuel gate of slot 41 fills the tank on the way to zone 2's gate, coins are picked up
		Drive(host, 815f, 250f, 530f, 650f);
		float fuel = Run(host, "fuel");
		Drive(host, 830f);
		// Fuel reads as a fraction of the tank, as G6's check of more than 0.9 for a full tank
		// shows, so 0.3 is almost a third of a tank.
		Assert.True(Run(host, "fuel") > fuel + 0.3f);
		Drive(host, 1240f);
		Until(host, "ZONE 02");
		Assert.True(Run(host, "coins") > 0f);

		// holding forward over the jump past zone 2's gate, the buggy flips over backwards
		Drive(host, 1400f);
		host.Play("press btnForwardAndTilt");
		Until(host, "BACK FLIP");

		// zone 2 is open now: from its start over its chasms to zone 3's gate
		host.Play("click btnPause\nclick btnHome\nframes 120\nclick btnStart\nframes 60");
		// The zone buttons count from 0: btnZone1 is zone 2, btnZone2 is zone 3.
		Assert.DoesNotContain("btnZone1/bkg: [ui_checkpoint_btn_locked]", host.Play("show"));
		host.Play("click btnZone1\nframes 60\nclick btnStart\nframes 90");
		Drive(host, 2640f, 1550f, 1790f, 2570f);
		Until(host, "ZONE 03");

		// one who has reached zone 3 meets its meteors: they fall and blow up
		host.Play("click btnPause\nclick btnHome\nframes 120\nclick btnStart\nframes 60\nclick btnZone2\nframes 60\nclick btnStart\nframes 90");
		Drive(host, 2740f);
		// This waits up to 60 times 10 frames, 600 frames, for a meteor to appear.
		for (int i = 0; i < 60 && Seen(host, "GE_Meteor") == null; i++) host.Play("frames 10");
		Assert.NotNull(Seen(host, "GE_Meteor"));
		for (int i = 0; i < 60 && Seen(host, "GE_MeteorExplosion") == null; i++) host.Play("frames 10");
		Assert.NotNull(Seen(host, "GE_MeteorExplosion"));
	}

	[Fact]
	public void G4_ACrashIntoAChasmEndsTheRun()
	{
		// Enough coins to buy the head start in the hangar.
		Host host = Host.With("coinsTotal 1000");
		host.Play(ToHangar + HeadStart + "click btnStart\nframes 30\n" + SkipHelp + FallBack);
		Until(host, "screen: stateGameOverMissions");
		Assert.StartsWith("screen: stateGameOver", host.Play("click btnNext\nframes 60\nshow"));
		// home from the results banks the run's coins too
		string home = host.Play("click btnHome\nframes 120\nshow");
		Assert.StartsWith("screen: stateHome", home);
		// The trailing newline makes this line the whole coin count, so 10 or 100 still pass.
		Assert.DoesNotContain("coins: 0\n", home);
	}

	[Fact]
	public void G6_DriverReviverRevivesACrashedOrEmptyBuggyOnce()
	{
		// crashed well down the track, reversing into the first chasm, it comes back on the piece it last drove on
		Host host = Host.With("coinsTotal 1000");
		host.Play(ToHangar + "click item2\nclick btnStart\nframes 30\n" + SkipHelp);
		// The 250 m chasm is passed with boost, then the buggy drives on to 300 m before the fall
		// back into it.
		Drive(host, 300f, 250f);
		host.Play(FallBack);
		Assert.StartsWith("screen: stateGame", Until(host, "REVIVED"));
		// A revival at the world's start would fall outside 200 to 300 m.
		Assert.InRange(Run(host, "x"), 200f, 300f);
		// once only: unboosted, it falls into the chasm ahead
		host.Play("frames 60\npress btnForwardAndTilt\nframes 300\nrelease btnForwardAndTilt");
		Until(host, "screen: stateGameOverMissions");

		// out of fuel, standing just ahead of its piece's revival point (forward and brake held together), it is revived with a full tank and drives on
		host = Host.With("coinsTotal 1000");
		// Forward and brake held together keep the buggy standing while its fuel burns away.
		string shown = host.Play(ToHangar + "click item2\nclick btnStart\nframes 30\n" + SkipHelp + "press btnForwardAndTilt\npress btnBreakAndTilt\nshow");
		// This polls up to 100 times 100 frames, about 167 seconds of play.
		for (int i = 0; i < 100 && !shown.Contains("OUT OF FUEL"); i++) shown = host.Play("frames 100\nshow");
		host.Play("release btnForwardAndTilt\nrelease btnBreakAndTilt");
		Until(host, "REVIVED");
		// 40 frames let the revived buggy settle before its fuel is read.
		host.Play("frames 40");
		Assert.True(Run(host, "fuel") > 0.9f);
		float x = Run(host, "x");
		host.Play("press btnForwardAndTilt\nframes 300");
		Assert.StartsWith("screen: stateGame\n", host.Play("show"));
		Assert.True(Run(host, "x") > x + 5f);
	}

	[Fact]
	public void G7_BestRunComesBackAsAGhost()
	{
		Host host = new Host();
		// the first run backs off the world's start; the next one shows it again as a ghost
		host.Play(ToRun + SkipHelp + BackOff + "frames 240\nclick btnNext\nframes 60\nclick btnRetry\nframes 120");
		host.Play("click btnStart\nframes 60");
		float from = Run(host, "x", "ghost");
		host.Play("frames 120");
		// The ghost replays the reversing run, so it moves back more than 2 m in two seconds.
		Assert.True(Run(host, "x", "ghost") < from - 2f);
	}

	[Fact]
	public void G8_EveryVehicleDrives()
	{
		// 175000 coins pay for the three vehicles bought on tab C.
		Host host = Host.With("coinsTotal 175000");
		host.Play(ToHangar + "click btnTabC\n");
		host.Play("click item1\nclick btnDialogConfirmBuyBuy\nclick item2\nclick btnDialogConfirmBuyBuy\nclick item3\nclick btnDialogConfirmBuyBuy\n");
		for (int vehicle = 0; vehicle < 4; vehicle++)
		{
			// Only the first run shows the intro help; later runs just wait 60 frames.
			host.Play("click btnTabC\nclick item" + vehicle + "\nclick btnStart\nframes 30\n" + (vehicle == 0 ? SkipHelp : "frames 60\n"));
			// Vehicle 2 is the only one of another class.
			Assert.Equal(vehicle == 2 ? "GE_AssaultBuggy" : "MoonBuggy", Buggy(host).GetType().Name);
			host.Play("press btnForwardAndTilt\nframes 120\nrelease btnForwardAndTilt");
			Assert.True(Run(host, "distance") > 5f);
			host.Play("click btnPause\nclick btnHome\nframes 120\nclick btnStart\nframes 60\nclick btnZone0\nframes 60");
		}
	}

	// a number of the run's line that show prints ("x", "tilt", "distance", "fuel", "coins"...), or of another of its lines ("ghost")
	static float Run(Host host, string what, string line = "run")
	{
		// Example: a line "run: x 12.5m tilt 3" gives 12.5 for "x", with the m trimmed.
		// InvariantCulture reads '.' as the decimal point. A key that is absent reads words[0],
		// the line's label, and float.Parse throws.
		return Run(host.Play("show"), what, line);
	}

	static float Run(string shown, string what, string line = "run")
	{
		string[] words = shown.Split('\n').First(l => l.StartsWith(line + ": ")).Split(' ');
		return float.Parse(words[Array.IndexOf(words, what) + 1].TrimEnd('m'), CultureInfo.InvariantCulture);
	}

	// what the host shows once it shows the text, a few frames on (a message waits its turn)
	static string Until(Host host, string text)
	{
		string shown = host.Play("show");
		// This waits up to 100 times 10 frames, then fails with the last show in the message.
		for (int i = 0; i < 100 && !shown.Contains(text); i++) shown = host.Play("frames 10\nshow");
		Assert.Contains(text, shown);
		return shown;
	}

	// how far the buggy goes in the frames
	static float Moved(Host host, int frames)
	{
		float from = Run(host, "x");
		host.Play("frames " + frames);
		return Run(host, "x") - from;
	}

	// drives on to x as a player does, reading the tilt from show: forward on the ground, boosting there over the 40 m before each chasm (where its piece starts);
	// in the air the nose kept level, lifted with forward and dropped with brake
	public static void Drive(Host host, float x, params float[] chasms)
	{
		string held = "";
		bool boosting = false;
		// The 20000 passes bound the drive if x is never reached.
		for (int i = 0; i < 20000; i++)
		{
			string shown = host.Play("show");
			float at = Run(shown, "x"), tilt = Run(shown, "tilt");
			if (at >= x) break;
			bool grounded = Buggy(host).wheelsAreGrounded();
			// On the ground forward is always held. In the air, a nose below -15 wants forward to
			// lift it, a nose above 15 wants brake, and nothing is held in between.
			string want = grounded || tilt < -15f ? "btnForwardAndTilt" : tilt > 15f ? "btnBreakAndTilt" : "";
			bool boost = grounded && chasms.Any(c => at > c - 40f && at < c);
			// Only changes are sent; when nothing changes, one frame is played so the loop still
			// advances.
			string play = (want != held && held != "" ? "release " + held + "\n" : "") + (want != held && want != "" ? "press " + want + "\n" : "")
				+ (boost != boosting ? (boost ? "press" : "release") + " btnBoostAndTilt\n" : "");
			host.Play(play == "" ? "frames 1" : play.TrimEnd('\n'));
			held = want;
			boosting = boost;
		}
		// Everything held is released so the caller's next commands start from no buttons.
		host.Play((held != "" ? "release " + held + "\n" : "") + (boosting ? "release btnBoostAndTilt" : ""));
	}

	// the player's buggy in the host's run
	static dynamic Buggy(Host host)
	{
		// The game's types live in the host's own load context, not in the types this file
		// compiles against, so they are reached by reflection and dynamic.
		dynamic engine = Game(host).GetType("GameEngine").GetProperty("instance").GetValue(null);
		return engine.getMoonBuggy();
	}

	// an object of the game's type that the host's scene shows, or null
	static dynamic Seen(Host host, string type)
	{
		Type unityObject = host.Assemblies.First(a => a.GetName().Name == "UnityEngine").GetType("UnityEngine.Object");
		// Gives null when no object of the type is in the host's scene.
		return unityObject.GetMethod("FindObjectOfType", new Type[] { typeof(Type) }).Invoke(null, new object[] { Game(host).GetType(type) });
	}

	static Assembly Game(Host host) { return host.Assemblies.First(a => a.GetName().Name == "Assembly-CSharp"); }
}

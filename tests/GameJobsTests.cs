using System;
using System.IO;
using Xunit;

// The game's jobs that need no driving (shared/JOBS.md G1, G4, G5), played from the host as a player types them
public class GameJobsTests
{
	const string ToRun = MenuJobsTests.ToRun;
	const string SkipHelp = MenuJobsTests.SkipHelp;

	[Fact]
	public void G1_FirstRunShowsTheIntroHelpThenTheRun()
	{
		Host host = new Host();
		Assert.StartsWith("screen: stateIntroHelp", host.Play(ToRun + "show"));
		string run = host.Play(SkipHelp + "show");
		Assert.StartsWith("screen: stateGame", run);
		Assert.Contains("run: x ", run);
	}

	[Fact]
	public void G4_OutOfFuelTheRunEndsThroughMissionsAndResults()
	{
		// two missions done before; the third is 100 m without boost
		Host host = Host.With("isCurrentMissionCompletedA 1 isCurrentMissionCompletedB 1");
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// Console.Error is redirected while the run plays out so that any exception text written
		// there fails the check below. It is restored before the first assert.
		Console.SetError(log);
		// no one drives: the fuel burns away, the buggy expires
		string shown = host.Play(ToRun + SkipHelp + "show");
		// This polls up to 80 times 100 frames, about 133 seconds, for the fuel to run out.
		for (int i = 0; i < 80 && !shown.StartsWith("screen: stateGameOverMissions"); i++) shown = host.Play("frames 100\nshow");
		Console.SetError(error);
		Assert.StartsWith("screen: stateGameOverMissions", shown);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.StartsWith("screen: stateGameOver", host.Play("click btnNext\nframes 60\nshow"));
		Assert.StartsWith("screen: stateHangar", host.Play("click btnRetry\nframes 120\nshow"));

		// all three done: the rank goes up, pays its reward and brings three new missions
		host.Play("click btnStart\nframes 90");
		// Drive boosts only before the chasms it is given, and here there are none, so 110 m
		// covers the third mission's 100 m without boost.
		DrivingTests.Drive(host, 110f);
		for (int i = 0; i < 80 && !shown.Contains("R:02"); i++) shown = host.Play("frames 100\nshow");
		Assert.Contains("_R/txtRank: R:02", shown);
		// After 300 more frames the rank's reward shows in the coins.
		Assert.Contains("_TL/txtCoins: 1000", host.Play("frames 300\nshow"));
		foreach (string done in new string[] { "180 METRES DISTANCE IN 30", "3 SECONDS FLYING", "100 METRES WITHOUT" }) Assert.DoesNotContain(done, shown);

		// all three done and skipped at once, the rank still goes up: the next results start at rank 2
		host = Host.With("isCurrentMissionCompletedA 1 isCurrentMissionCompletedB 1 isCurrentMissionCompletedC 1");
		shown = host.Play(ToRun + SkipHelp + DrivingTests.BackOff + "show");
		for (int i = 0; i < 80 && !shown.StartsWith("screen: stateGameOverMissions"); i++) shown = host.Play("frames 10\nshow");
		// A second run's results must show the rank already raised by the first.
		shown = host.Play("click btnNext\nframes 60\nclick btnRetry\nframes 120\nclick btnStart\nframes 90\n" + DrivingTests.BackOff + "show");
		for (int i = 0; i < 80 && !shown.StartsWith("screen: stateGameOverMissions"); i++) shown = host.Play("frames 10\nshow");
		Assert.Contains("_R/txtRank: R:02", shown);
	}

	[Fact]
	public void G5_PauseShowsHelpResumesAndQuits()
	{
		Host host = new Host();
		Assert.StartsWith("screen: statePause", host.Play(ToRun + SkipHelp + "click btnPause\nframes 30\nshow"));
		// The help opened from pause returns to pause once it is skipped through.
		Assert.StartsWith("screen: statePause", host.Play("click btnShowHelp\nframes 30\n" + SkipHelp + "show"));
		Assert.StartsWith("screen: stateGame", host.Play("click btnPlay\nframes 30\nshow"));
		Assert.StartsWith("screen: stateHome", host.Play("click btnPause\nframes 30\nclick btnHome\nframes 120\nshow"));
	}
}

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
		Host host = new Host();
		string shown = host.Play(ToRun + SkipHelp + "show");
		// no one drives: the fuel burns away, the buggy expires
		for (int i = 0; i < 80 && !shown.StartsWith("screen: stateGameOverMissions"); i++) shown = host.Play("frames 100\nshow");
		Assert.StartsWith("screen: stateGameOverMissions", shown);
		Assert.StartsWith("screen: stateGameOver", host.Play("click btnNext\nframes 60\nshow"));
		Assert.StartsWith("screen: stateHangar", host.Play("click btnRetry\nframes 120\nshow"));
	}

	[Fact]
	public void G5_PauseShowsHelpResumesAndQuits()
	{
		Host host = new Host();
		Assert.StartsWith("screen: statePause", host.Play(ToRun + SkipHelp + "click btnPause\nframes 30\nshow"));
		Assert.StartsWith("screen: statePause", host.Play("click btnShowHelp\nframes 30\n" + SkipHelp + "show"));
		Assert.StartsWith("screen: stateGame", host.Play("click btnPlay\nframes 30\nshow"));
		Assert.StartsWith("screen: stateHome", host.Play("click btnPause\nframes 30\nclick btnHome\nframes 120\nshow"));
	}
}

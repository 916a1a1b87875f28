/*
 * Runs the game in the test's own process through GameStart, on a fresh prefs file. It checks that
 * a first start gives missions 0, 1 and 2, all open, and that a restart with RANDOM_SEED set keeps
 * the same mission types. It then feeds the first mission low and high values.
 */
using System;
using Xunit;

public class MissionsTests
{
	[Fact]
	public void ThreeMissionsAreGivenAndAMetConditionResolvesOne()
	{
		GameStart.NewPrefsFile();
		GameStart.Start();

		Assert.Equal(new int[] { 0, 1, 2 }, System.Array.ConvertAll(Missions.missionsCurrent, m => m.absNr));
		Assert.All(Missions.missionsCurrent, m => Assert.Equal(Mission.eSetCompleteType.open, m.typeCompleteState));

		// the next start, whose random numbers differ, has the same missions
		Mission.eType[] types = System.Array.ConvertAll(Missions.missionsCurrent, m => m.type);
		// The try and finally clear the seed even when Start throws, so no later start sees it.
		Environment.SetEnvironmentVariable("RANDOM_SEED", "1");
		try { GameStart.Start(); }
		finally { Environment.SetEnvironmentVariable("RANDOM_SEED", null); }
		Assert.Equal(types, System.Array.ConvertAll(Missions.missionsCurrent, m => m.type));

		Mission mission = Missions.missionsCurrent[0];
		// A value of 0 leaves the mission open; 100000 meets its condition and resolves it.
		mission.CheckCondition(0f);
		Assert.Equal(Mission.eSetCompleteType.open, mission.typeCompleteState);
		mission.CheckCondition(100000f);
		Assert.Equal(Mission.eSetCompleteType.resolved, mission.typeCompleteState);
	}
}

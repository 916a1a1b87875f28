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

		Mission mission = Missions.missionsCurrent[0];
		mission.CheckCondition(0f);
		Assert.Equal(Mission.eSetCompleteType.open, mission.typeCompleteState);
		mission.CheckCondition(100000f);
		Assert.Equal(Mission.eSetCompleteType.resolved, mission.typeCompleteState);
	}

	[Fact]
	public void AllThreeDoneBringThreeNewOnes()
	{
		GameStart.NewPrefsFile();
		GameStart.Start();

		// as the missions screen after a run: resolved ones close, all three done ranks up
		foreach (Mission m in Missions.missionsCurrent)
		{
			m.CheckCondition(100000f);
			m.SetComplete(Mission.eSetCompleteType.closed);
		}
		Missions.Save();
		LocalStorage.level++;
		Missions.GetNew3Missions();
		LocalStorage.Save();

		GameStart.Start();

		Assert.Equal(new int[] { 3, 4, 5 }, System.Array.ConvertAll(Missions.missionsCurrent, m => m.absNr));
		Assert.All(Missions.missionsCurrent, m => Assert.Equal(Mission.eSetCompleteType.open, m.typeCompleteState));
	}
}

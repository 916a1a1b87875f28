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
}

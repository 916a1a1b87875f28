using Xunit;

public class ProgressTests
{
	[Fact]
	public void ProgressLastsToTheNextStart()
	{
		GameStart.NewPrefsFile();
		GameStart.Start();
		LocalStorage.coinsTotal = 4321;
		LocalStorage.zoneUnlockedMax = 3;
		LocalStorage.volumeMusic = 0.25f;
		LocalStorage.reverseControls = true;
		bool[] coinsSpecial = LocalStorage.coinsSpecial;
		coinsSpecial[2] = true;
		LocalStorage.coinsSpecial = coinsSpecial;
		LocalStorage.Save();

		GameStart.Start();

		Assert.Equal(4321, LocalStorage.coinsTotal);
		Assert.Equal(3, LocalStorage.zoneUnlockedMax);
		Assert.Equal(0.25f, LocalStorage.volumeMusic);
		Assert.True(LocalStorage.reverseControls);
		Assert.Equal(new bool[] { false, false, true, false, false, false, false, false, false }, LocalStorage.coinsSpecial);
	}
}

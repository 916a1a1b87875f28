/*
 * Translate.Get returns upper-case text with "|" between lines, and the three-argument form puts
 * "03" in place of "#".
 */
using Xunit;

public class TranslateTests
{
	[Fact]
	public void TextIsUpperCaseAndSplitsIntoLines()
	{
		GameStart.NewPrefsFile();
		GameStart.Start();

		Assert.Equal(new string[] { "YOU ARE CLEAR", "FOR GO!" }, Translate.Get("gStartRace").Split('|'));
		Assert.Equal(new string[] { "ZONE 03", "UNLOCKED" }, Translate.Get("gReachedCheckpoint", "#", "03").Split('|'));
	}
}

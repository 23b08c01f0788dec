/*
 * Adds experience one point short of completing level 1, then the last point, and checks that both
 * the level and the experience survive Restart.
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void ExperienceRaisesTheLevelThroughSaver()
	{
		Host.Load();
		int first = Menu.ExperienceForCompletingLevel(1);
		Menu.AddExperience(first - 1);
		Assert.Equal(1, Menu.Level());
		Menu.AddExperience(1);
		Assert.Equal(2, Menu.Level());
		Restart();
		Assert.Equal(2, Menu.Level());
		Assert.Equal(first, Menu.Experience());
	}
}

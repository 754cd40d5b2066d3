using UnityEngine;
using Xunit;

public class StartTest
{
	[Fact]
	public void Level01LoadsAndRuns ()
	{
		World.Load ("Level01");
		World.Seconds (1);
		Assert.Equal ("Level01", Application.loadedLevelName);
		Assert.NotNull (World.Player);
	}
}

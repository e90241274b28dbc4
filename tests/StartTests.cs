/*
 * Creates Bootup and steps the engine loop to check that Home loads once, only after the second
 * frame, that nothing is written to persistentDataPath, and that pack 3 is locked.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : TestHost
{
	[Fact]
	public void BootupLoadsHomeOnceAfterTheSecondFrameWithoutSaving()
	{
		Create<Bootup>();

		EngineLoop.Step();
		Assert.Empty(Application.LoadedLevels);

		EngineLoop.Step();
		EngineLoop.Run(1f);
		Assert.Equal(new[] { "Home" }, Application.LoadedLevels);
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
		Assert.True(LockedPacksManager.Instance.IncludesLevelPack(LockedPackId));
	}

	const int LockedPackId = 3;
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine with empty saved data in its own folder and the host's scenes.
public abstract class TestEnv
{
	protected TestEnv()
	{
		string dir = Path.Combine(Path.GetTempPath(), "match3-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Driver.Reset();
		PlayerPrefs.DeleteAll();
		LoadingController.gameStatus = new GameStatus();
		(LoadingController.targetSceneName, LoadingController.paramInt) = ("LevelMain", 1);
		LoadingController.isTargetBarShow = LoadingController.isDown = false;
		(LoadingController.lastMoveTime, LoadingController.runingBunCount) = (0, 0);
		LevelManager.currentChoose = ChooseLevel.MainLevel;
		Scenes.Register();
	}

	protected static void Until(Func<bool> done, string what) { for (int i = 0; !done(); i++, Driver.Step()) Assert.True(i < 900, what); }

	// the game scene at a level, the board at rest
	protected static void Play(int level)
	{
		LoadingController.gameStatus.currentLevel = level - 1;
		Driver.LoadScene("EasyClixClassic");
		Until(() => LoadingController.isTargetBarShow, "the target bar shows");
		Settle();
	}

	// until no bun moves for a few frames
	protected static void Settle()
	{
		int quiet = 0;
		Until(() => (quiet = LoadingController.runingBunCount == 0 && !LoadingController.isDown ? quiet + 1 : 0) > 5, "the board settles");
	}
}

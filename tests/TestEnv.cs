using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine with empty saved data in its own folder.
public abstract class TestEnv
{
	protected TestEnv()
	{
		string dir = Path.Combine(Path.GetTempPath(), "match3-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Driver.Reset();
		PlayerPrefs.DeleteAll();
	}
}

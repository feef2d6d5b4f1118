using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine state is global: each test starts from nothing loaded, empty PlayerPrefs and the game's
/// static choices cleared, and fails if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	static GameTest()
	{
		Scenes.Register();
	}

	protected GameTest()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		Level.freeride = 0;
		Level.map = 0;
		Level.map_level = 0;
		Level.loadGame = 0;
		Level.multiplayer = 0;
		Level.host = 0;
		Level.mp_spawnpos = 0;
		LevelButton.mapIndex = 0;
		MainGameplay.paused = false;
		Multiplayer.RealTimeMultiplayer.Sent.Clear();
	}

	public virtual void Dispose()
	{
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Runs a host line, as a player would type it.</summary>
	protected static string Do(string line) => Host.Do(line);
}

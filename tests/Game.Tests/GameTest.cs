using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start program's scene in a save folder of its own, with Random seeded, and collects
/// what it prints. The engine is one world, so tests run one at a time.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		Application.persistentDataPath = save;
	}

	protected static GameManager Game { get { return GameManager.Instance; } }

	/// <summary>Saved progress to start from, as "Key=1" (an int) or "Key=text" and "Key=\"1\"" (text).</summary>
	protected static void Saved(params string[] values)
	{
		foreach (string[] kv in values.Select(v => v.Split('=')))
		{
			if (int.TryParse(kv[1], out int n)) PlayerPrefs.SetInt(kv[0], n); else PlayerPrefs.SetString(kv[0], kv[1].Trim('"'));
		}
		PlayerPrefs.Save();
	}

	/// <summary>A new start of the program: the statics a process would begin with, then the scene.</summary>
	protected string Start(int seed = 1, int gameCount = 0)
	{
		typeof(GameManager).GetField("_gameCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, gameCount);
		typeof(CaptureCam).GetField("hasInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		UnityEngine.Random.InitState(seed);
		int from = output.GetStringBuilder().Length;
		Session.Start(save);
		return output.ToString().Substring(from);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Do(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) Session.Run(command);
		return output.ToString().Substring(from);
	}

	/// <summary>Starts a run and keeps the legs away unless a test brings them.</summary>
	protected void StartRun(int seed = 1, float legDelay = 600)
	{
		Start(seed);
		LegManager.Instance.spawnDelay = legDelay;
		Do("wait 0.5", "tap");
	}

	protected static float PlayerX { get { return Game.mPlayer.transform.position.x; } }

	/// <summary>Holds the turn button towards x until the runner gets there, then lets go.</summary>
	protected string RunTo(float x)
	{
		bool right = x > PlayerX;
		string said = Do(right ? "hold right" : "hold left");
		for (int i = 0; i < 600 && (right ? PlayerX < x : PlayerX > x); i++) said += Do("wait 0.01");
		return said + Do(right ? "release right" : "release left");
	}

	protected static T Find<T>(string name = null) where T : Component
	{
		return Session.Active<T>().FirstOrDefault(c => name == null || c.gameObject.name == name);
	}

	protected static bool Shown(MonoBehaviour panel) { return panel.gameObject.activeInHierarchy; }

	/// <summary>A pair of legs from the scene's first set, put down with its left foot at x.</summary>
	protected static BodyMove LegsAt(float x)
	{
		var legs = UnityEngine.Object.Instantiate(LegManager.Instance.legs[1], new Vector3(x, 0, 0), Quaternion.identity);
		return legs.GetComponent<BodyMove>();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Time.timeScale = 1;
		AudioListener.volume = 1;
		if (Directory.Exists(save)) Directory.Delete(save, true);
		Assert.Empty(Host.exceptions);
	}
}

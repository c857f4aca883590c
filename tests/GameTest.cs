// Each test launches the game afresh in this process, through the host; the game's state is
// static, so the tests run one at a time.
using System;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.GetTempFileName();

	public void Dispose()
	{
		File.Delete(prefs);
	}

	// Saved values that a launch then reads, as a player's earlier sessions left them.
	protected void Saved(params string[] keyValues)
	{
		File.AppendAllLines(prefs, keyValues);
	}

	protected void Launch(string platform = "WindowsPlayer", int width = 640, int height = 960, bool offline = false)
	{
		Game.Launch(platform, width, height, prefs, offline);
		// The same draws each run, so that a test's play goes the same way every time.
		UnityEngine.Random.seed = 1;
	}

	// Launched and waited through the splash to the main menu.
	protected void ToMenu(string platform = "WindowsPlayer")
	{
		Launch(platform);
		Game.Wait(12);
		Assert.Equal("MAIN/UPDATE", Game.State());
	}

	protected void ToWorlds(string platform = "WindowsPlayer")
	{
		ToMenu(platform);
		Game.Click("buttonStart");
		Game.Wait(2);
	}

	protected void ToStages(int world = 1, string platform = "WindowsPlayer")
	{
		ToMenu(platform);
		OpenStages(world);
	}

	// From the main menu through world select to that world's stages.
	protected static void OpenStages(int world = 1)
	{
		Game.Click("buttonStart");
		Game.Wait(2);
		for (int w = 1; w < world; w++)
		{
			Game.Click("buttonArrowRX");
			Game.Wait(1);
		}
		Game.Click("buttonWorldSnap");
		Game.Wait(2);
	}

	// In play of the world's first stage, once the generator is live; hints off unless asked.
	protected void ToPlay(bool hints = false, string platform = "WindowsPlayer")
	{
		if (!hints) Saved("howToOn=0");
		ToStages(1, platform);
		Game.Click("buttonStage01");
		Game.Wait(5);
		Assert.Equal(GeneratorHandler.LIVE, GeneratorHandler.generatorState);
		if (!hints) Assert.False(LoopHandler.gameInPause);
	}

	// Frames until the condition holds, at most that long; whether it came.
	protected static bool WaitFor(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Game.FrameTime)
		{
			if (condition()) return true;
			Game.Frame();
		}
		return condition();
	}

	// A click on the playfield at that world point.
	protected static void ClickAt(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Game.Click(p.x, p.y);
	}

	protected static T[] All<T>() where T : UnityEngine.Object
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(T)), o => (T)o);
	}

	protected static string Events()
	{
		string all = string.Join("; ", Engine.Events);
		Engine.Events.Clear();
		return all;
	}

	protected static T Private<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	protected static GameObject Obj(string name)
	{
		return Scene.Objects[name];
	}

	protected static Renderer Rend(string name)
	{
		return Obj(name).GetComponent<Renderer>();
	}

	protected static Texture Tex(string name)
	{
		return Rend(name).material.mainTexture;
	}

	protected static string Text(string name)
	{
		return ((TextMesh)Obj(name).GetComponent(typeof(TextMesh))).text;
	}
}

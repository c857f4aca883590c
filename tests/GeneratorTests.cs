/*
 * Checks the generator in a launched game: which kinds a stage spawns and how often, the colour
 * counters it keeps, the flag that wipes one colour, and how ice pauses spawning. Spawned
 * components are mapped onto the generator's kind numbers, with -1 for anything left out of the
 * counts.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class GeneratorTests : GameTest
{
	// A spawned element or power-up as its kind in the generator's list, or -1 for a star.
	static int Kind(Component spawned)
	{
		PowerUpHandler powerUp = spawned as PowerUpHandler;
		if (powerUp != null)
		{
			if (powerUp.powerUpType == PowerUpHandler.BOUNCES_UP) return GeneratorHandler.BOUNCES_UP;
			if (powerUp.powerUpType == PowerUpHandler.SHOOTS_UP) return GeneratorHandler.SHOOTS_UP;
			return GeneratorHandler.SUPER_SHOOT;
		}
		int type = ((ElementHandler)spawned).elementType;
		// Each family is taken as the range of types from its blue to its purple entry, so one
		// range check covers all its colours.
		if (type >= ElementHandler.STD_BLUE_ENERGY && type <= ElementHandler.STD_PURPLE_ENERGY) return GeneratorHandler.STD_ENERGY;
		if (type >= ElementHandler.KING_BLUE_ENERGY && type <= ElementHandler.KING_PURPLE_ENERGY) return GeneratorHandler.KING_ENERGY;
		if (type >= ElementHandler.BALLOON_BLUE_ENERGY && type <= ElementHandler.BALLOON_PURPLE_ENERGY) return GeneratorHandler.BALLOON_ENERGY;
		// The two arrays pair up by position: a type's index in the first picks its kind from the
		// second, and any other type gives -1.
		int[] types = { ElementHandler.RAINBOW_ENERGY, ElementHandler.WALL, ElementHandler.GENERATOR, ElementHandler.GHOST_ENERGY, ElementHandler.BOMB,
			ElementHandler.LASER, ElementHandler.ICE, ElementHandler.DEFLECTOR, ElementHandler.MULTIPLIER };
		int[] kinds = { GeneratorHandler.RAINBOW, GeneratorHandler.WALL, GeneratorHandler.GENERATOR, GeneratorHandler.GHOST, GeneratorHandler.BOMB,
			GeneratorHandler.LASER, GeneratorHandler.ICE, GeneratorHandler.DEFLECTOR, GeneratorHandler.MULTIPLIER };
		int i = System.Array.IndexOf(types, type);
		return i < 0 ? -1 : kinds[i];
	}

	// Runs frames and lists each new spawn (stars left out) with the time it came.
	static List<KeyValuePair<float, Component>> Spawns(float seconds)
	{
		HashSet<Component> seen = new HashSet<Component>();
		List<KeyValuePair<float, Component>> spawns = new List<KeyValuePair<float, Component>>();
		// Time moves in frame steps, so a spawn's time is the frame on which it is first seen;
		// elements already present at the start are recorded at time zero.
		for (float t = 0; t < seconds; t += Game.FrameTime)
		{
			foreach (Component c in All<ElementHandler>().Cast<Component>().Concat(All<PowerUpHandler>()))
				if (seen.Add(c) && Kind(c) != -1) spawns.Add(new KeyValuePair<float, Component>(t, c));
			Game.Frame();
		}
		return spawns;
	}

	void ToStage(int world, int stage)
	{
		// Stages count eight per world, so world 6 stage 8 is stage 48; the world's first stage is
		// unlocked as well as the target.
		int global = (world - 1) * 8 + stage;
		Saved("howToOn=0", "stage" + ((world - 1) * 8 + 1) + "-unlock=1", "stage" + global + "-unlock=1");
		ToStages(world);
		Game.Click("buttonStage0" + stage);
		Assert.True(WaitFor(() => GeneratorHandler.generatorState == GeneratorHandler.LIVE, 6));
		Assert.Equal(global, StageHandler.currentStage);
	}

	[Theory]
	[InlineData(1, 1, 1)]
	[InlineData(1, 4, 2)]
	[InlineData(6, 8, 15)]
	public void AStageDrawsFromItsFirstKindsHalfStandardAtItsInterval(int world, int stage, int kindsInPlay)
	{
		ToStage(world, stage);
		// Reseeding once the stage is live makes the draws, and so the counts below, the same on
		// each run.
		Random.seed = 7;
		List<KeyValuePair<float, Component>> spawns = Spawns(12);
		int global = StageHandler.currentStage;
		// The interval falls linearly with the stage: 1.5 s on stage 1, about 1.436 s on stage 4,
		// 0.5 s on stage 48.
		float interval = 1.5f - (global - 1) / 47f;
		float measured = (spawns.Last().Key - spawns.First().Key) / (spawns.Count - 1);
		Assert.Equal(interval, measured, 1);
		List<int> kinds = spawns.Select(s => Kind(s.Value)).ToList();
		Assert.All(kinds, k => Assert.InRange(k, 0, kindsInPlay - 1));
		// A 12 second window need not show every kind, so at most eight distinct kinds are
		// required; stage 48 with 15 kinds needs eight.
		Assert.True(kinds.Distinct().Count() >= System.Math.Min(kindsInPlay, 8));
		// With more than one kind in play, standard energy should make up between 30 and 70
		// percent of the spawns.
		if (kindsInPlay > 1) Assert.InRange(kinds.Count(k => k == GeneratorHandler.STD_ENERGY) / (float)kinds.Count, 0.3f, 0.7f);
		foreach (ElementHandler e in spawns.Select(s => s.Value).OfType<ElementHandler>().Where(e => e.elementType == ElementHandler.WALL || e.elementType == ElementHandler.GENERATOR))
			Assert.InRange(e.resistance, 1, 1 + (global - 1) / 16);
	}

	[Fact]
	public void ColourCountsFollowEachSpawnAndClear()
	{
		ToPlay();
		Game.Wait(8);
		int[] types = { ElementHandler.STD_RED_ENERGY, ElementHandler.STD_BLUE_ENERGY, ElementHandler.STD_GREEN_ENERGY, ElementHandler.STD_PURPLE_ENERGY, ElementHandler.STD_YELLOW_ENERGY };
		// The counters are read once here, so the comparisons and the decrement below all use this
		// snapshot; elements in the ZOMBIE state are not counted.
		int[] counts = { GeneratorHandler.numRedEnergy, GeneratorHandler.numBlueEnergy, GeneratorHandler.numGreenEnergy, GeneratorHandler.numPurpleEnergy, GeneratorHandler.numYellowEnergy };
		for (int i = 0; i < types.Length; i++)
			Assert.Equal(All<ElementHandler>().Count(e => e.elementType == types[i] && e.elementState != ElementHandler.ZOMBIE), counts[i]);
		ElementHandler red = All<ElementHandler>().First(e => e.elementType == types[0]);
		red.Clear(false);
		Assert.Equal(counts[0] - 1, GeneratorHandler.numRedEnergy);
	}

	[Fact]
	public void AKingWipesItsColoursStandardEnergiesAndTheFlagIsLowered()
	{
		ToPlay();
		Game.Wait(10);
		ElementHandler[] reds = All<ElementHandler>().Where(e => e.elementType == ElementHandler.STD_RED_ENERGY && e.elementState == ElementHandler.LIVE).ToArray();
		ElementHandler[] others = All<ElementHandler>().Where(e => e.elementType != ElementHandler.STD_RED_ENERGY && e.elementState == ElementHandler.LIVE).ToArray();
		Assert.NotEmpty(reds);
		GeneratorHandler.destroyAllRed = true;
		Game.Frame();
		Assert.All(reds, e => Assert.Equal(ElementHandler.ZOMBIE, e.elementState));
		Assert.All(others, e => Assert.Equal(ElementHandler.LIVE, e.elementState));
		Assert.False(GeneratorHandler.destroyAllRed);
	}

	[Fact]
	public void IceStopsTheSpawningForItsTimeThenEnds()
	{
		ToPlay();
		Transform prefab = ((GameObject)Resources.Load("Prefabs/Elements/Ice")).transform;
		Transform ice = (Transform)Object.Instantiate(prefab, new Vector3(0, -18, 0), prefab.rotation);
		((ElementHandler)ice.GetComponent(typeof(ElementHandler))).ActivateFX();
		Assert.True(Rend("ice").enabled);
		// The ice element itself turns up in the spawn scan, so it alone is allowed; the window
		// ends 0.1 s before the ice time runs out.
		Assert.DoesNotContain(Spawns(GeneratorHandler.ICE_TTL - 0.1f), s => s.Value.transform != ice);
		Game.Wait(0.2f);
		Assert.False(GeneratorHandler.iceActivate);
		Assert.Equal(IceFXHandler.ZOMBIE, GeneratorHandler.iceFXScript.iceFXState);
		Assert.NotEmpty(Spawns(2));
	}
}

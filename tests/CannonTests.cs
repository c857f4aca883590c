/*
 * Drives the cannon in a launched game: its two angle helpers are checked against what a z
 * rotation really does, the colour draw against forced colour counts, and each power-up against
 * the cannon's static limits before and after its time runs out.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class CannonTests : GameTest
{
	static CannonHandler Cannon()
	{
		return (CannonHandler)Obj("cannon").GetComponent(typeof(CannonHandler));
	}

	/// <summary>
	/// In each case b is a quarter or half turn from a, and in two cases b is longer than a, so
	/// directions are compared after normalizing.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 0, 2, 90)]
	[InlineData(0, 1, 3, 0, -90)]
	[InlineData(1, 0, -1, 0, 180)]
	public void BothAngleMethodsGiveTheSignedTurnThatRotateTakesFromAToB(float ax, float ay, float bx, float by, float expected)
	{
		Launch();
		Vector3 a = new Vector3(ax, ay, 0);
		Vector3 b = new Vector3(bx, by, 0);
		foreach (float angle in new[] { CannonHandler.ComputeOrientedAngleFast(a, b), CannonHandler.ComputeOrientedAngleSlow2(a, b) })
		{
			// From (1,0) to (-1,0) a turn of 180 or -180 lands the same, so only the size of the
			// angle is checked there.
			Assert.Equal(expected, expected == 180 ? Mathf.Abs(angle) : angle, 3);
			Transform heading = new GameObject("heading").transform;
			heading.Rotate(0, 0, angle);
			Vector3 turned = heading.rotation * a;
			Assert.True(b.normalized == turned.normalized, "turned to " + turned.x + ", " + turned.y);
		}
	}

	[Fact]
	public void TheNextColourIsDrawnAmongColoursOnScreenOrAmongAllWhenNoneIs()
	{
		ToPlay();
		// Ice is switched on, which the ice test shows stops new spawns, so the colour counts
		// forced here stay as set.
		GeneratorHandler.iceActivate = true;
		GeneratorHandler.iceTimer = -100;
		GeneratorHandler.numRedEnergy = GeneratorHandler.numBlueEnergy = GeneratorHandler.numPurpleEnergy = GeneratorHandler.numYellowEnergy = 0;
		GeneratorHandler.numGreenEnergy = 2;
		// The first shot may still carry the colour drawn before the counts were forced; the
		// colour loaded after it must be green, the only colour counted on screen.
		ClickAt(new Vector3(0, -17, 0));
		ClickAt(new Vector3(0, -17, 0));
		Assert.Contains(All<CometHandler>(), c => c.cometType == CannonHandler.GREEN);
		Assert.Equal(CannonHandler.GREEN, Private<int>(Cannon(), "currentColor"));

		GeneratorHandler.numGreenEnergy = 0;
		HashSet<int> drawn = new HashSet<int>();
		// With no colour counted, sixty draws are expected to reach every colour at least once.
		for (int i = 0; i < 60; i++)
		{
			Cannon().Init();
			drawn.Add(Private<int>(Cannon(), "currentColor"));
		}
		Assert.Equal(CannonHandler.COLORS_COUNT, drawn.Count);
	}

	[Theory]
	[InlineData("ShootsUp")]
	[InlineData("BouncesUp")]
	[InlineData("SuperShoot")]
	public void ATakenPowerUpFiresNothingAndRaisesItsValueForItsTimeThenEnds(string kind)
	{
		ToPlay();
		Transform prefab = ((GameObject)Resources.Load("Prefabs/PowerUps/" + kind)).transform;
		Transform powerUp = (Transform)Object.Instantiate(prefab, new Vector3(0, -18.5f, 0), prefab.rotation);
		powerUp.parent = GeneratorHandler.generatorTransform;
		Game.Wait(1.2f);
		int comets = CannonHandler.currentCometsOnScreen;
		// Clicking the power-up takes it instead of firing, so the number of comets on screen
		// stays the same.
		ClickAt(powerUp.position);
		Assert.Equal(comets, CannonHandler.currentCometsOnScreen);
		Assert.False(CannonHandler.powerUpTaken);
		if (kind == "ShootsUp") Assert.Equal(CannonHandler.MAX_COMETS_ON_SCREEN + 1, CannonHandler.maxCometsOnScreen);
		if (kind == "BouncesUp") Assert.Equal(CannonHandler.MAX_BOUNCES + 1, CannonHandler.maxBounces);
		if (kind == "SuperShoot")
		{
			ClickAt(new Vector3(0, -17, 0));
			Assert.Contains(All<CometHandler>(), c => c.cometType == CannonHandler.SUPER);
		}
		Game.Wait(CannonHandler.POWER_UP_TTL);
		Assert.False(CannonHandler.shootsUp || CannonHandler.bouncesUp || CannonHandler.superShoot);
		Assert.Equal(CannonHandler.MAX_COMETS_ON_SCREEN, CannonHandler.maxCometsOnScreen);
		Assert.Equal(CannonHandler.MAX_BOUNCES, CannonHandler.maxBounces);
	}
}

/*
 * Checks what outlives a relaunch, how each screen shape is laid out, and that the main menu
 * animates.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class LifeTests : GameTest
{
	[Fact]
	public void SavedProgressAndOptionsOutliveARelaunch()
	{
		Saved("howToOn=0");
		ToMenu();
		Game.Click("buttonOptions");
		Game.Wait(2);
		Game.Click("buttonSound");
		// Escape leaves the options screen with the sound setting toggled off.
		Game.Key("Escape");
		Game.Wait(2);
		OpenStages();
		Game.Click("buttonStage01");
		Game.Wait(6);
		// Scoring the stage's target at once ends it as cleared, after which the next stage must
		// show as unlocked.
		ScoreHandler.ComputeScore((int)ScoreHandler.scoreToReach, false, false);
		Assert.True(WaitFor(() => Game.State() == "STAGECLEAR/UPDATE", 5));

		// A second launch reads the same prefs file as the first, so the saved sound setting and
		// unlocks must come back.
		ToStages();
		Assert.Equal(0, LoopHandler.enableSound);
		Assert.Equal("Textures/UI_Menu/level_button_unlocked_128", Tex("buttonStage02").name);
		Assert.Equal("Textures/UI_Menu/level_button_locked_128", Tex("buttonStage03").name);
	}

	[Theory]
	[InlineData(640, 960, -5.0f, 1.63f, -15.4f)]
	[InlineData(768, 1024, -4.85f, 1.81f, -15.47f)]
	[InlineData(480, 800, -5.5f, 1.621f, -15.116f)]
	[InlineData(600, 1020, -5.5f, 1.59f, -15.117f)]
	[InlineData(720, 1280, -5.6f, 1.55f, -15.05f)]
	[InlineData(800, 1280, -5.05f, 1.557f, -15.363f)]
	[InlineData(480, 864, -5.6f, 1.55f, -15.05f)]
	public void EachScreenShapeGetsItsLayoutAndInPlayCameraDepth(int width, int height, float depth, float pauseX, float pauseY)
	{
		Launch(width: width, height: height);
		// One frame lets the launch lay out the screen before positions are read.
		Game.Frame();
		Assert.Equal(depth, CameraHandler.INGAME_POS.z);
		Assert.Equal(new Vector3(pauseX, pauseY, 0), Obj("buttonPause").transform.position);
	}

	[Fact]
	public void TheMenuLivesWithShootingStarsTheTitlesPulseButtonColourAndArrowSway()
	{
		ToMenu();
		Vector3 titleScale = Obj("eTitle").transform.localScale;
		Game.Wait(1);
		Assert.NotEqual(titleScale, Obj("eTitle").transform.localScale);
		Assert.NotEmpty(All<ShootingStarHandler>());
		Game.Click("buttonStart");
		// The pressed button shows red at once and goes back to white within two seconds.
		Assert.Equal(Color.red, Rend("buttonStart").material.color);
		Game.Wait(2);
		Assert.Equal(Color.white, Rend("buttonStart").material.color);
		float arrowX = Obj("buttonArrowRX").transform.position.x;
		Game.Wait(0.3f);
		Assert.NotEqual(arrowX, Obj("buttonArrowRX").transform.position.x);
	}
}

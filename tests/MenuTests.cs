/*
 * Drives the menus through the GameTest helpers and checks the results. Each test launches the
 * game, sometimes as Android, and can seed saved entries first with Saved(...). It then clicks
 * named buttons, presses keys or answers alerts. Afterwards it checks the reported state string,
 * the camera position, statics on the handlers, the prefs file text and the event log. Clicks that
 * start a screen change are followed by a wait of a couple of seconds before any state is checked.
 * On desktop, Clear Data and Quit act at once. On Android they go through an alert that is
 * answered by button label.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartFadesTheSplashInAndOutThenSlidesToTheMainMenuWithItsMusic()
	{
		Launch();
		// Six seconds in, the splash logo is fully opaque; six seconds later its object has been
		// destroyed and the main menu is in place.
		Game.Wait(6);
		Assert.Equal(1f, Rend("eLogo").material.color.a);
		Game.Wait(6);
		// Comparing with == null rather than Assert.Null relies on Unity's overloaded equality,
		// which reports a destroyed object as null.
		Assert.True(Obj("eLogo") == null);
		Assert.Equal("MAIN/UPDATE", Game.State());
		Assert.Equal(CameraHandler.MAIN_POS, Camera.main.transform.position);
		Assert.Contains("music Audio/crazy_kangaroo_full_loop plays", Events());
	}

	[Fact]
	public void OptionsSwitchesAreSavedAndBackOrEscapeGoesBack()
	{
		ToMenu();
		Game.Click("buttonOptions");
		Game.Wait(2);
		Assert.Equal("OPTIONS/UPDATE", Game.State());
		// The log is read and discarded here, so the next read covers only what the music switch
		// causes.
		Events();
		Game.Click("buttonMusic");
		Game.Wait(2);
		Assert.Contains("music stopped", Events());
		Game.Click("buttonSound");
		Game.Click("buttonHowTo");
		// The three switches are in the file with no wait, so each click writes its value at once.
		string saved = File.ReadAllText(prefs);
		Assert.Contains("musicOn=0", saved);
		Assert.Contains("soundOn=0", saved);
		Assert.Contains("howToOn=0", saved);
		// Turning how-to off also writes howTo17-show=2, the same value a dismissed hint leaves in
		// the PlayTests hint tests.
		Assert.Contains("howTo17-show=2", saved);
		Game.Click("buttonMusic");
		Game.Wait(2);
		Assert.Contains("music Audio/crazy_kangaroo_full_loop plays", Events());
		// Escape from the options screen leads back to the main menu, just as the back button
		// checked next does.
		Game.Key("Escape");
		Game.Wait(2);
		Assert.Equal("MAIN/UPDATE", Game.State());
		Game.Click("buttonOptions");
		Game.Wait(2);
		Game.Click("buttonBack3");
		Game.Wait(2);
		Assert.Equal("MAIN/UPDATE", Game.State());
	}

	[Fact]
	public void ClearDataOnDesktopForgetsProgressAtOnce()
	{
		Saved("stage9-unlock=1", "stage1-stars=3", "musicOn=0");
		ToMenu();
		Game.Click("buttonOptions");
		Game.Wait(2);
		Game.Click("buttonClear");
		// Stage 9's unlock sits at index 8 and stage 1's stars at index 0. Both read 0 straight
		// after the click. Music reads on (1) even though musicOn=0 was saved.
		Assert.Equal(0, LoopHandler.stagesUnlockedList[8]);
		Assert.Equal(0, LoopHandler.stagesStarsCollectedList[0]);
		Assert.Equal(1, LoopHandler.enableMusic);
		Assert.DoesNotContain("stage9-unlock=1", File.ReadAllText(prefs));
		// Music switched off and the data cleared before its fade ends: the music comes back on.
		Game.Wait(2);
		Game.Click("buttonMusic");
		Game.Click("buttonClear");
		// Discarding the log first makes the check below see only what happens after the second
		// clear.
		Events();
		Game.Wait(2);
		Assert.DoesNotContain("music stopped", Events());
	}

	[Fact]
	public void ClearDataOnAndroidWaitsForTheAlertsClear()
	{
		Saved("stage9-unlock=1");
		ToMenu("Android");
		Game.Click("buttonOptions");
		Game.Wait(2);
		Game.Click("buttonClear");
		// The alert is recorded as its title followed by its button labels in brackets; nothing is
		// cleared until an answer comes.
		Assert.Equal("Clear Data [Clear/Cancel]", EtceteraAndroid.openAlert);
		Assert.Equal(1, LoopHandler.stagesUnlockedList[8]);
		// Not one of this alert's buttons: nothing is pressed.
		Game.Answer("Quit");
		Assert.False(Game.Quit);
		Assert.NotNull(EtceteraAndroid.openAlert);
		// Cancel closes the alert with the data kept, so a second clear needs a fresh click and a
		// fresh answer.
		Game.Answer("Cancel");
		Assert.Equal(1, LoopHandler.stagesUnlockedList[8]);
		Game.Click("buttonClear");
		Game.Answer("Clear");
		Assert.Equal(0, LoopHandler.stagesUnlockedList[8]);
	}

	[Fact]
	public void StoreScreenAndBack()
	{
		ToMenu();
		Game.Click("buttonStore");
		Game.Wait(2);
		Assert.Equal("STORE/UPDATE", Game.State());
		Assert.Equal(CameraHandler.STORE_POS, Camera.main.transform.position);
		Game.Click("buttonBack4");
		Game.Wait(2);
		Assert.Equal("MAIN/UPDATE", Game.State());
		Assert.Equal(CameraHandler.MAIN_POS, Camera.main.transform.position);
	}

	[Fact]
	public void QuitOnDesktopQuitsAtOnce()
	{
		ToMenu();
		// No wait is needed: on desktop the quit happens within the click.
		Game.Click("buttonQuit");
		Assert.True(Game.Quit);
	}

	[Fact]
	public void QuitOnAndroidAsksFirst()
	{
		ToMenu("Android");
		// On Android, Escape on the main menu opens the quit alert rather than quitting.
		Game.Key("Escape");
		Assert.Equal("Quit Game [Quit/Cancel]", EtceteraAndroid.openAlert);
		Assert.False(Game.Quit);
		Game.Answer("Quit");
		Assert.True(Game.Quit);
	}

	[Fact]
	public void WorldSelectBrowsesWorldsWithPadlockAndStarsAndRefusesALockedOne()
	{
		// World 2 holds stages 9 to 16, so its count is 3 + 2 = 5 out of 8 stages × 3 stars = 24.
		// World 1 shows 0/24.
		Saved("stage9-unlock=1", "stage9-stars=3", "stage10-stars=2");
		ToWorlds();
		Assert.Equal("World-1", Text("textWorldNumber"));
		Assert.False(Rend("eWorldPadlock").enabled);
		Assert.Equal("0/24", Text("textWorldStarsCollected"));
		Game.Click("buttonArrowRX");
		Game.Wait(1);
		Assert.Equal("World-2", Text("textWorldNumber"));
		Assert.Equal("Spectral Ocean", Text("textWorldName"));
		Assert.False(Rend("eWorldPadlock").enabled);
		Assert.Equal("5/24", Text("textWorldStarsCollected"));
		Game.Click("buttonArrowRX");
		Game.Wait(1);
		Assert.Equal("World-3", Text("textWorldNumber"));
		// World 3 shows a padlock because nothing in it is saved as unlocked, unlike world 2 with
		// stage 9.
		Assert.True(Rend("eWorldPadlock").enabled);
		// Snapping onto the locked world leaves the world screen in place.
		Game.Click("buttonWorldSnap");
		Game.Wait(2);
		Assert.Equal("WORLDS/UPDATE", Game.State());
		Game.Click("buttonArrowLX");
		Game.Wait(1);
		Game.Click("buttonWorldSnap");
		Game.Wait(2);
		Assert.Equal("STAGES/UPDATE", Game.State());
		Assert.Equal(2, StageHandler.currentWorld);
		Game.Click("buttonBack2");
		Game.Wait(2);
		Game.Click("buttonBack1");
		Game.Wait(2);
		Assert.Equal("MAIN/UPDATE", Game.State());
	}

	[Fact]
	public void StageSelectShowsNumbersLocksAndStarsAndOpensOnlyUnlockedStages()
	{
		// In world 2 the eight buttons are numbered 9 to 16. So buttonStage02 is stage 10
		// (unlocked), buttonStage03 is stage 11 (locked), and stage 9's two stars fill stars 1 and
		// 2 of buttonStage01.
		Saved("stage9-unlock=1", "stage10-unlock=1", "stage9-stars=2");
		ToStages(2);
		Assert.Equal("9", Text("textStageNumber01"));
		Assert.Equal("16", Text("textStageNumber08"));
		Assert.Equal("Textures/UI_Menu/level_button_unlocked_128", Tex("buttonStage02").name);
		Assert.Equal("Textures/UI_Menu/level_button_locked_128", Tex("buttonStage03").name);
		Assert.Equal("Textures/UI_Menu/star_fill_256", Tex("eStage01Star2").name);
		Assert.Equal("Textures/UI_Menu/star_empty_256", Tex("eStage01Star3").name);
		Assert.Equal("Textures/UI_Menu/star_empty_256", Tex("eStage02Star1").name);
		Game.Click("buttonStage03");
		// Clicking the locked stage 11 keeps the stage screen up.
		Game.Wait(3);
		Assert.Equal("STAGES/UPDATE", Game.State());
		Game.Click("buttonStage02");
		Game.Wait(4);
		Assert.Equal("INGAME/UPDATE", Game.State());
		// Opening the second button of world 2 sets the current stage to 10.
		Assert.Equal(10, StageHandler.currentStage);
		Assert.Equal(CameraHandler.INGAME_POS, Camera.main.transform.position);
	}
}

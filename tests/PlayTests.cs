/*
 * Plays stages and checks the in-game rules. Each test enters play with ToPlay or from the stage
 * list. It then acts by clicking world positions, by building pieces from Resources prefabs under
 * the generator, or by feeding ScoreHandler.ComputeScore directly to trigger stars, stage clears
 * and hints. Checks read handler statics, private fields through Private<T>, textures, visible
 * texts and the prefs file. WaitFor results are asserted true, so each such step fails if its
 * condition isn't met within the given seconds. Game.Frame is used where a single update must pass
 * before reading a result.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	// The standard energy type of each cannon colour, in the cannon's colour order.
	static readonly int[] StdEnergy = { ElementHandler.STD_RED_ENERGY, ElementHandler.STD_BLUE_ENERGY, ElementHandler.STD_GREEN_ENERGY, ElementHandler.STD_PURPLE_ENERGY, ElementHandler.STD_YELLOW_ENERGY };

	[Fact]
	public void ACometBouncesOffABorderThenEatsItsColourForAComboScoreAndTheEnergyBar()
	{
		ToPlay();
		// Seeding after entering play fixes what UnityEngine.Random gives from here on.
		UnityEngine.Random.seed = 3;
		Game.Wait(4);
		ClickAt(new Vector3(-1.9f, -19.9f, 0));
		// The shots left (max minus current) drop by exactly one, which means
		// currentCometsOnScreen is 1.
		Assert.Equal(CannonHandler.maxCometsOnScreen - 1, CannonHandler.maxCometsOnScreen - CannonHandler.currentCometsOnScreen);
		CometHandler comet = All<CometHandler>().Single();
		// One bounce used up means the comet has met a border; afterwards it travels toward
		// negative x.
		Assert.True(WaitFor(() => comet.numBounces == CannonHandler.maxBounces - 1, 2));
		Assert.True(-comet.transform.right.x > 0);

		CannonHandler cannon = (CannonHandler)Obj("cannon").GetComponent(typeof(CannonHandler));
		// The private currentColor indexes StdEnergy, which gives the energy type this cannon
		// eats.
		int colour = Private<int>(cannon, "currentColor");
		// The lowest live energy of the cannon's colour is taken as the target.
		ElementHandler target = All<ElementHandler>().Where(e => e.elementType == StdEnergy[colour] && e.elementState == ElementHandler.LIVE).OrderBy(e => e.transform.position.y).First();
		ClickAt(target.transform.position);
		Assert.True(WaitFor(() => target.elementState == ElementHandler.ZOMBIE, 3));
		// At least, not equal, since the combo shown next may add to the plain energy score.
		Assert.True(ScoreHandler.totalScore >= ElementHandler.STD_ENERGY_SCORE);
		Assert.Contains(Game.VisibleTexts(), t => t.StartsWith("textCombo"));
		Game.Wait(0.1f);
		Assert.True(Obj("eEnergybarInside").transform.localScale.x > 0);
		// The inner bar shows the upper half of the bar's texture, corner for corner.
		Vector2[] uv = Obj("eEnergybarInside").GetComponent<MeshFilter>().mesh.uv;
		Assert.Equal(new[] { new Vector2(0, 0.5f), new Vector2(1, 0.5f), new Vector2(1, 1), new Vector2(0, 1) }, uv);
	}

	[Fact]
	public void PauseByButtonOrEscapeThenResumeRetryAndMenu()
	{
		ToPlay();
		Game.Click("buttonPause");
		Game.Wait(2);
		Assert.Equal("PAUSE/UPDATE", Game.State());
		Assert.True(LoopHandler.gameInPause);
		Game.Click("buttonResume");
		Game.Wait(2);
		Assert.Equal("INGAME/UPDATE", Game.State());
		Assert.False(LoopHandler.gameInPause);
		// Fifty points are scored before the pause, so the retry check can see the score return to
		// 0.
		ScoreHandler.ComputeScore(50, false, false);
		Game.Key("Escape");
		Game.Wait(2);
		Assert.Equal("PAUSE/UPDATE", Game.State());
		Game.Click("buttonRetry");
		Game.Wait(6);
		Assert.Equal("INGAME/UPDATE", Game.State());
		Assert.Equal(0f, ScoreHandler.totalScore);
		Assert.Equal(1, StageHandler.currentStage);
		Game.Key("Escape");
		Game.Wait(2);
		Game.Click("buttonMenu");
		Game.Wait(6);
		Assert.Equal("MAIN/UPDATE", Game.State());
		// Going back to the menu kills the generator and removes every piece under it.
		Assert.Equal(GeneratorHandler.DEAD, GeneratorHandler.generatorState);
		Assert.Equal(0, Obj("generator").transform.childCount);
	}

	[Fact]
	public void TheFullPileEndsTheStageThenRetryAndMenu()
	{
		ToPlay();
		// With no shots fired, play is left to run until the pile ends the stage, with up to 600 s
		// allowed.
		Assert.True(WaitFor(() => Game.State() == "GAMEOVER/UPDATE", 600));
		Game.Wait(2);
		Assert.Contains("textGameOver: Game Over", Game.VisibleTexts());
		Game.Click("buttonRetry");
		Game.Wait(6);
		Assert.Equal("INGAME/UPDATE", Game.State());
		// After the retry no piece is left near the bottom line, below y = -18.
		Assert.DoesNotContain(All<ElementHandler>(), e => e.transform.position.y < -18);
		Assert.True(WaitFor(() => Game.State() == "GAMEOVER/UPDATE", 600));
		Game.Wait(2);
		Game.Click("buttonMenu");
		Game.Wait(6);
		Assert.Equal("MAIN/UPDATE", Game.State());
	}

	// A piece of play made at that point, under the generator as the spawned ones are.
	static Transform Piece(string prefabPath, Vector3 position)
	{
		Transform prefab = ((GameObject)Resources.Load("Prefabs/" + prefabPath)).transform;
		Transform piece = (Transform)UnityEngine.Object.Instantiate(prefab, position, prefab.rotation);
		// Parenting under the generator transform places the piece among the spawned ones.
		piece.parent = GeneratorHandler.generatorTransform;
		return piece;
	}

	[Theory]
	[InlineData("PowerUps/ShootsUp")]
	[InlineData("Elements/Wall")]
	public void APowerUpOrWallThatReachesTheLineIsClearedWithoutEndingTheStage(string prefabPath)
	{
		ToPlay();
		// The piece is placed on the line at y = -20.16. Losing its collider shows it was cleared,
		// while the state stays in play.
		Transform piece = Piece(prefabPath, new Vector3(0, -20.16f, 0));
		Game.Wait(0.5f);
		Assert.Null(piece.collider);
		Assert.Equal("INGAME/UPDATE", Game.State());
	}

	[Fact]
	public void ABombAndALaserGoingOffTogetherScoreAnEnergyOnceAndLeaveAStarToTheComets()
	{
		ToPlay();
		// Only the two pieces below are in play: the generator is frozen and its pieces are gone.
		GeneratorHandler.iceActivate = true;
		// Each remaining piece is cleared, leaving room for the two placed below.
		foreach (ElementHandler e in All<ElementHandler>()) e.Clear(true);
		ElementHandler energy = Piece("Elements/StdRedEnergy", new Vector3(-0.4f, -17, 0)).GetComponent<ElementHandler>();
		ElementHandler star = Piece("Elements/Star", new Vector3(0.4f, -17, 0)).GetComponent<ElementHandler>();
		Assert.True(WaitFor(() => energy.elementState == ElementHandler.LIVE && star.elementState == ElementHandler.LIVE, 2));
		Piece("Elements/Bomb", energy.transform.position).GetComponent<ElementHandler>().ActivateFX();
		// Both effects go off at the energy in the same step. The score must come to exactly one
		// energy's worth, with the star still live.
		Piece("Elements/Laser", energy.transform.position).GetComponent<ElementHandler>().ActivateFX();
		Game.Wait(1.5f);
		Assert.Equal(ElementHandler.ZOMBIE, energy.elementState);
		Assert.Equal(ElementHandler.LIVE, star.elementState);
		Assert.Equal(ElementHandler.STD_ENERGY_SCORE, ScoreHandler.totalScore);
	}

	[Fact]
	public void StarsComeAtTheStagesScoreStepsFromTheFirstStageOn()
	{
		ToPlay();
		Assert.Equal(0, ScoreHandler.starsGenerated);
		// Scoring deltaStarBase points on the first stage is enough for the first star to be
		// generated on the next frame.
		ScoreHandler.ComputeScore((int)ScoreHandler.deltaStarBase, false, false);
		Game.Frame();
		Assert.Equal(1, ScoreHandler.starsGenerated);
		Assert.True(WaitFor(() => All<ElementHandler>().Any(e => e.elementType == ElementHandler.STAR), 1));
	}

	// Scores as eaten energies and caught stars do, up to the stage's target.
	static void ReachTarget(int stars)
	{
		// The third argument set to true marks these scores as caught stars.
		for (int i = 0; i < stars; i++) ScoreHandler.ComputeScore(ElementHandler.STAR_SCORE, false, true);
		// Scoring the whole target on top of the stars ends the stage, which is awaited for up to
		// 5 s.
		ScoreHandler.ComputeScore((int)ScoreHandler.scoreToReach, false, false);
		Assert.True(WaitFor(() => Game.State() == "STAGECLEAR/UPDATE", 5));
	}

	[Fact]
	public void ReachingTheTargetClearsTheStageWithItsStarsUnlocksTheNextAndKeepsTheBestStars()
	{
		Saved("stage2-stars=3");
		ToPlay();
		ReachTarget(2);
		Game.Wait(1);
		Assert.Equal("Textures/UI_Menu/star_fill_256", Tex("eStar2InGame").name);
		Assert.Equal("Textures/UI_Menu/star_empty_256", Tex("eStar3InGame").name);
		string saved = File.ReadAllText(prefs);
		// After the clear, stage 1 is saved as 2 and stage 2 as 1, the value the menu tests use
		// for an opened stage.
		Assert.Contains("stage1-unlock=2", saved);
		Assert.Contains("stage2-unlock=1", saved);
		Assert.Contains("stage1-stars=2", saved);
		Game.Click("buttonNextStage");
		Game.Wait(6);
		Assert.Equal("INGAME/UPDATE", Game.State());
		Assert.Equal(2, StageHandler.currentStage);
		ReachTarget(1);
		// Stage 2 cleared with 1 star keeps the saved 3, both in the list (index 1) and in the
		// file.
		Assert.Equal(3, LoopHandler.stagesStarsCollectedList[1]);
		Assert.Contains("stage2-stars=3", File.ReadAllText(prefs));
		Game.Click("buttonRetry");
		Game.Wait(6);
		Assert.Equal(2, StageHandler.currentStage);
		ReachTarget(0);
		Game.Click("buttonMenu");
		Game.Wait(6);
		Assert.Equal("MAIN/UPDATE", Game.State());
	}

	[Fact]
	public void ClearingAWorldsEighthStageOpensTheNextWorld()
	{
		Saved("howToOn=0", "stage8-unlock=1");
		ToStages();
		Game.Click("buttonStage08");
		Game.Wait(6);
		// Clearing stage 8, the last of world 1, opens world 2 at index 1 and unlocks stage 9.
		ReachTarget(0);
		Assert.Equal(1, LoopHandler.worldsUnlockedList[1]);
		Assert.Contains("stage9-unlock=1", File.ReadAllText(prefs));
	}

	[Fact]
	public void ANewKindPausesPlayWithItsHintOnceThenResumes()
	{
		ToPlay(hints: true);
		Game.Frame();
		Assert.Equal("Textures/UI_HowTo/how_to_1_512", Game.Hint());
		Assert.True(LoopHandler.gameInPause);
		// The hint pauses the game and also stops time, so nothing moves while it is up.
		Assert.Equal(0f, Time.timeScale);
		Game.Click("buttonResume2");
		Assert.Null(Game.Hint());
		Assert.False(LoopHandler.gameInPause);
		// A dismissed hint is saved as 2.
		Assert.Contains("howTo1-show=2", File.ReadAllText(prefs));
		// A press held into the next hint's pause fires nothing, neither at its release nor after
		// the resume.
		Vector3 aim = Camera.main.WorldToScreenPoint(new Vector3(0, -17, 0));
		Input.SetPointer(aim, true);
		Assert.True(WaitFor(() => Game.Hint() != null, 6));
		// The press is held until a later, different hint appears.
		Assert.NotEqual("Textures/UI_HowTo/how_to_1_512", Game.Hint());
		Input.SetPointer(aim, false);
		Game.Frame();
		Game.Click("buttonResume2");
		Game.Wait(0.1f);
		// No comet was fired either at the release or after the resume.
		Assert.Equal(0, CannonHandler.currentCometsOnScreen);
	}

	[Fact]
	public void HintsRequestedTogetherShowOneAfterTheOther()
	{
		Saved("howTo1-show=2");
		ToPlay(hints: true);
		// Hint index 3 shows texture 4 and index 5 shows texture 6; the lower index comes first.
		LoopHandler.howToTextsNeededList[3] = 1;
		LoopHandler.howToTextsNeededList[5] = 1;
		LoopHandler.needHowToPlayPause = true;
		Game.Frame();
		Assert.Equal("Textures/UI_HowTo/how_to_4_512", Game.Hint());
		Game.Click("buttonResume2");
		Game.Frame();
		Assert.Equal("Textures/UI_HowTo/how_to_6_512", Game.Hint());
		Game.Click("buttonResume2");
		Assert.Null(Game.Hint());
		// After its resume, the second hint is marked 2 like a dismissed one.
		Assert.Equal(2, LoopHandler.howToTextsNeededList[5]);
	}

	[Fact]
	public void AHintLeftRequestedByAQuitShowsAgainAfterARelaunch()
	{
		// A saved value of 1 means the hint was requested but not dismissed, so it shows again on
		// the first frame.
		Saved("howTo1-show=1");
		ToPlay(hints: true);
		Game.Frame();
		Assert.Equal("Textures/UI_HowTo/how_to_1_512", Game.Hint());
	}

	[Fact]
	public void TheShotCounterDropsToZeroStopsFiringAndComesBackWhenTheCometsFade()
	{
		ToPlay();
		// One click more than the limit; the extra one fires nothing.
		for (int i = 0; i < CannonHandler.MAX_COMETS_ON_SCREEN + 1; i++)
			ClickAt(new Vector3(0, -17, 0));
		Assert.Equal(CannonHandler.MAX_COMETS_ON_SCREEN, All<CometHandler>().Length);
		Assert.Equal(0, CannonHandler.maxCometsOnScreen - CannonHandler.currentCometsOnScreen);
		Game.Frame();
		Assert.Contains("textShootCounter: x 0", Game.VisibleTexts());
		// Once the comets fade the counter refills to the full limit, with up to 10 s allowed.
		Assert.True(WaitFor(() => All<CometHandler>().Length == 0, 10));
		Game.Frame();
		Assert.Contains("textShootCounter: x " + CannonHandler.MAX_COMETS_ON_SCREEN, Game.VisibleTexts());
		// A comet fired down into the bottom border gives its slot back once.
		Game.Click(Screen.width / 2, 10);
		Game.Wait(1);
		Assert.Equal(0, CannonHandler.currentCometsOnScreen);
	}
}

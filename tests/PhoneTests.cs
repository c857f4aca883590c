/*
 * Checks behaviour that depends on the platform the game is launched as. On Android, the menus
 * show the ad banner, which play hides and the pause screen shows again. Social buttons log in and
 * then post once, and store buttons open market links. The game-service button connects and later
 * reports stage progress. On iPhone, there is no Quit button and the game-service button shows
 * achievements. A reached achievement pops up in play only the first time. Events() returns the
 * event log text that the assertions search.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

public class PhoneTests : GameTest
{
	[Fact]
	public void AndroidMenusTakeTouchesShowTheBannerPostAfterLoginAndOpenStoreLinks()
	{
		ToMenu("Android");
		Assert.Equal("shown", AdMobAndroid.bannerState);
		Events();
		Game.Click("buttonSocialTwitter");
		Game.Wait(0.5f);
		string events = Events();
		Assert.Contains("twitter login", events);
		// Exactly one post follows the login, so the post is neither skipped nor repeated.
		Assert.Single(Regex.Matches(events, "twitter post: "));
		Game.Click("buttonSocialFacebook");
		Game.Wait(0.5f);
		events = Events();
		Assert.Contains("facebook login", events);
		Assert.Single(Regex.Matches(events, "facebook post: "));
		Game.Click("buttonMoreGames");
		// More Games opens a market search, while the Comet button opens a market details page.
		Assert.Contains("url market://search", Events());
		Game.Click("buttonSocialComet");
		Assert.Contains("url market://details", Events());
		Game.Click("buttonStart");
		Game.Wait(2);
		Assert.Equal("WORLDS/UPDATE", Game.State());
		Assert.NotNull(EtceteraAndroid.reviewPrompt);
	}

	[Fact]
	public void AndroidHidesTheBannerInPlayAndHandsProgressToTheGameServiceAfterItsLogin()
	{
		// Stage 2 was cleared with no star.
		Saved("stage1-unlock=2", "stage1-stars=2", "stage2-unlock=2", "howToOn=0");
		ToMenu("Android");
		Game.Click("buttonSocialGaming");
		// Connecting on the menu means the reports below are sent when the stage starts.
		Assert.Equal(SocialGaming.CONNECTED, SocialGaming.state);
		OpenStages();
		Events();
		Game.Click("buttonStage01");
		Game.Wait(6);
		Assert.Equal("INGAME/UPDATE", Game.State());
		Assert.Equal("hidden", AdMobAndroid.bannerState);
		string events = Events();
		Assert.Contains("level reported: stage 1, 2 stars", events);
		// Stage 2 is reported with 0 stars because no stars entry was saved for it.
		Assert.Contains("level reported: stage 2, 0 stars", events);
		Game.Click("buttonPause");
		Game.Wait(2);
		Assert.Equal("shown", AdMobAndroid.bannerState);
	}

	[Fact]
	public void IPhonePopsUpAReachedAchievementOnceAndItsButtonShowsThemAndItHasNoQuit()
	{
		// A total energy of 100 is the threshold that SocialGamingTests uses for achievement 0,
		// which is reported here as Energy Novice.
		Saved("totalEnergy=100", "howToOn=0");
		ToMenu("IPhonePlayer");
		Assert.False(Obj("buttonQuit").active);
		Game.Click("buttonSocialGaming");
		Assert.Contains("achievements shown", Events());
		OpenStages();
		Game.Click("buttonStage01");
		Assert.True(WaitFor(() => Game.VisibleTexts().Contains("textCurrentUnlockedAchievement: Energy Novice"), 6));
		Assert.True(Rend("eCup").enabled);
		// The cup is still up 3.4 s after the popup appears, and the popup text is gone 0.2 s
		// later.
		Game.Wait(3.4f);
		Assert.True(Rend("eCup").enabled);
		Game.Wait(0.2f);
		Assert.DoesNotContain("textCurrentUnlockedAchievement: Energy Novice", Game.VisibleTexts());
		Assert.Contains("achievement reported: Energy Novice", Events());

		// Playing again after a relaunch, the already reached achievement brings no cup.
		ToStages(1, "IPhonePlayer");
		Game.Click("buttonStage01");
		Game.Wait(6);
		Assert.False(Rend("eCup").enabled);
	}
}

/*
 * Checks four achievements at their thresholds. For each one, Progress sets only the input that
 * achievement reads, one step short or exactly at the threshold. UpdateAchievementsData then sets
 * the unlocked flag and saves it. A flag reset by hand isn't set again, and after
 * ClearSocialGamingData the same progress reaches it anew.
 */
using System.IO;
using Host;
using Xunit;

public class SocialGamingTests : GameTest
{
	// Progress one step short of the achievement's threshold, or at it.
	static void Progress(int achievement, bool reached)
	{
		int step = reached ? 0 : 1;
		if (achievement == 0) SocialGaming.totalEnergy = 100 - step;
		if (achievement == 5) ScoreHandler.maxHits = 5 - step;
		// For achievement 11, stages at indices 8 to 15 (stages 9 to 16) are set to 2; one step
		// short stops at index 14.
		for (int i = 8; i < 16 - step; i++)
			if (achievement == 11) LoopHandler.stagesUnlockedList[i] = 2;
		for (int i = 40; i < 48; i++)
			if (achievement == 21) LoopHandler.stagesStarsCollectedList[i] = i == 40 ? 3 - step : 3;
	}

	[Theory]
	[InlineData(0)]
	[InlineData(5)]
	[InlineData(11)]
	[InlineData(21)]
	public void AnAchievementIsReachedAtItsThresholdOnceAndForgottenByAClear(int achievement)
	{
		Launch("IPhonePlayer");
		Game.Frame();
		Progress(achievement, false);
		SocialGaming.UpdateAchievementsData();
		Assert.DoesNotContain(true, LoopHandler.achievementsUnlocked);
		Progress(achievement, true);
		SocialGaming.UpdateAchievementsData();
		Assert.True(LoopHandler.achievementsUnlocked[achievement]);
		// The zero-based index is saved one higher, so achievement 0 is stored as achievement1=1.
		Assert.Contains("achievement" + (achievement + 1) + "=1", File.ReadAllText(prefs));
		LoopHandler.achievementsUnlocked[achievement] = false;
		// With the progress unchanged, the hand-cleared flag stays false, so the update doesn't
		// set it twice.
		SocialGaming.UpdateAchievementsData();
		Assert.False(LoopHandler.achievementsUnlocked[achievement]);
		SocialGaming.ClearSocialGamingData();
		Progress(achievement, true);
		SocialGaming.UpdateAchievementsData();
		Assert.True(LoopHandler.achievementsUnlocked[achievement]);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game service session: OpenFeint on Android, Game Center on iPhone. It signs the player in,
/// queues stage progress and newly reached achievements, and hands them to the service from
/// UpdateSocialGaming, which LoopHandler calls each frame while connected.
/// </summary>
public class SocialGaming {

	// Session kinds for InitGameSession.
	public static int OPEN_FEINT = 1;
	public static int GAME_CENTER = 2;

	// Session states: nothing is reported until the player is signed in.
	public static int NOT_CONNECTED = 0;
	public static int CONNECTED = 1;
	public static int state = NOT_CONNECTED;

	/// <summary>
	/// Energies eaten over every stage and launch. It lives in PlayerPrefs itself, so the count
	/// outlives a launch even when no session is ever connected (desktop, or Android before the
	/// social button signs in).
	/// </summary>
	public static int totalEnergy {
		get { return PlayerPrefs.GetInt("totalEnergy", 0); }
		set { PlayerPrefs.SetInt("totalEnergy", value); }
	}

	/// <summary>
	/// Achievement order is LoopHandler.achievementsUnlocked's: 0-4 energy totals, 5-9 best combo,
	/// 10-15 each world complete, 16-21 each world perfect.
	/// </summary>
	private static int[] ENERGY_STEPS = {100, 500, 1000, 5000, 10000};
	private static int[] COMBO_STEPS = {5, 10, 20, 30, 50};
	private static string[] RANKS = {"Novice", "Advance", "Expert", "Master", "God"};
	private static string[] WORLDS = {"Dark Hills", "Spectral Ocean", "Black Jungle", "Cold Desert", "Winter Peaks", "Beyond Earth"};

	private static GameService service;
	private static List<System.Action> pendingReports = new List<System.Action>();

	/// <summary>
	/// The stage last reported by UpdateLevelProgression. At stage clear LoopHandler reports it
	/// before it saves the stage as cleared, so UpdateAchievementsData counts it from here.
	/// </summary>
	private static int lastStage;
	private static int lastStars;

	public static void InitGameSession(int kind) {
		state = NOT_CONNECTED;
		pendingReports.Clear();
		lastStage = 0;
		service = new GameService(kind == GAME_CENTER ? "iPhone game service" : "Android game service");
		// Game Center signs the local player in with the session; OpenFeint waits for the social
		// button.
		if (kind == GAME_CENTER)
			AuthenticatePlayer();
	}

	public static void AuthenticatePlayer() {
		service.SignIn();
		state = CONNECTED;
	}

	public static void UpdateSocialGaming() {
		foreach (System.Action report in pendingReports)
			report();
		pendingReports.Clear();
	}

	public static void UpdateLevelProgression(int stage, int stars) {
		lastStage = stage;
		lastStars = stars;
		pendingReports.Add(() => service.ReportLevel(stage, stars));
	}

	public static void UpdateAchievementsData() {
		int i = 0;
		// ScoreHandler.maxHits is the longest combo of the current stage; an earlier stage's
		// better combo already reached its achievements when it was played.
		for (i = 0; i < 5; i++) {
			if (totalEnergy >= ENERGY_STEPS[i])
				ReachAchievement(i, "Energy " + RANKS[i]);
			if (ScoreHandler.maxHits >= COMBO_STEPS[i])
				ReachAchievement(5 + i, "Energy Combo " + RANKS[i]);
		}
		// Unlock value 2 marks a cleared stage. A world is perfect at 3 stars on each of its 8
		// stages.
		for (int w = 0; w < 6; w++) {
			int cleared = 0;
			int stars = 0;
			for (i = w * 8; i < w * 8 + 8; i++) {
				int stageStars = LoopHandler.stagesStarsCollectedList[i];
				if (i + 1 == lastStage) {
					cleared++;
					stars += Mathf.Max(stageStars, lastStars);
				}
				else {
					if (LoopHandler.stagesUnlockedList[i] == 2)
						cleared++;
					stars += stageStars;
				}
			}
			if (cleared == 8)
				ReachAchievement(10 + w, WORLDS[w] + " Complete");
			if (stars == 24)
				ReachAchievement(16 + w, WORLDS[w] + " Perfect");
		}
	}

	// A reached achievement is kept in PlayerPrefs, so it is reported and popped up only once.
	private static void ReachAchievement(int index, string name) {
		if (PlayerPrefs.GetInt("achievement" + (index + 1), 0) == 1)
			return;
		PlayerPrefs.SetInt("achievement" + (index + 1), 1);
		LoopHandler.achievementsUnlocked[index] = true;
		pendingReports.Add(() => service.ReportAchievement(name));
	}

	public static void ShowAchievements() {
		service.ShowAchievements();
	}

	public static void ClearSocialGamingData() {
		totalEnergy = 0;
		for (int i = 0; i < 22; i++)
			PlayerPrefs.SetInt("achievement" + (i + 1), 0);
		lastStage = 0;
	}
}

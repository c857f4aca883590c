/*
 * Loads saved settings and per-stage unlock and star progress from PlayerPrefs into LoopHandler's
 * arrays, then derives per-world values by treating each run of eight consecutive stages as one
 * world. ClearUserData deletes all prefs and reruns the load, so the fields fall back to defaults
 * before the menu and audio are reset.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	private void InitUserData()
	{
		if (PlayerPrefs.GetInt("first_launch", 0) == 0)
			PlayerPrefs.SetInt("first_launch", 1);
		
		int i = 0;
		int j = 0;
		
		enableHowToPlay = PlayerPrefs.GetInt("howToOn", 1);
		enableMusic = PlayerPrefs.GetInt("musicOn", 1);
		enableSound = PlayerPrefs.GetInt("soundOn", 1);
		
		i = 0;
		howToTextsNeededList = new int[HowToManager.HINTS_COUNT];
		for (i = 0; i < howToTextsNeededList.Length; i++)
		{
			// A saved REQUESTED hint is turned back into NOT_SHOWN on load.
			howToTextsNeededList[i] = PlayerPrefs.GetInt("howTo" + (i+1) + "-show", HowToManager.NOT_SHOWN);
			if (howToTextsNeededList[i] == HowToManager.REQUESTED)
				howToTextsNeededList[i] = HowToManager.NOT_SHOWN;
		}
		
		i = 0;
		stagesUnlockedList = new int[StageHandler.STAGES_COUNT];
		for (i = 0; i < stagesUnlockedList.Length; i++)
		{
			stagesUnlockedList[i] = PlayerPrefs.GetInt("stage" + (i+1) + "-unlock", 0);
			// Stage 1 counts as unlocked even when nothing was saved for it.
			if(i == 0 && stagesUnlockedList[i] == 0)
				stagesUnlockedList[i] = 1;
		}
		
		i = 0;
		j = 0;
		worldsUnlockedList = new int[6];
		for (i = 0; i < worldsUnlockedList.Length; i++)
		{
			// World i takes the unlock state of its first stage at index 8*i; for example, world 2
			// (i=1) reads index 8.
			worldsUnlockedList[i] = stagesUnlockedList[j];
			
			if(i == 0 && worldsUnlockedList[i] == 0)
				worldsUnlockedList[i] = 1;
			
			j += 8;
		}
		
		i = 0;
		stagesStarsCollectedList = new int[StageHandler.STAGES_COUNT];
		for (i = 0; i < stagesStarsCollectedList.Length; i++)
			stagesStarsCollectedList[i] = PlayerPrefs.GetInt("stage" + (i+1) + "-stars", 0);
		
		i = 0;
		j = 0;
		worldsStarsCollectedList = new int[6];
		for (i = 0; i < worldsStarsCollectedList.Length; i++)
		{
			// Sums the eight stages of the world, so world 1 adds indices 0 to 7; STAGES_COUNT
			// must be at least 48 or this indexing throws.
			int tempStars = stagesStarsCollectedList[j] + stagesStarsCollectedList[j+1] + stagesStarsCollectedList[j+2] + stagesStarsCollectedList[j+3] + stagesStarsCollectedList[j+4] + stagesStarsCollectedList[j+5] + stagesStarsCollectedList[j+6] + stagesStarsCollectedList[j+7];
			worldsStarsCollectedList[i] = tempStars;
			
			j += 8;
		}
		
		j = 0;
		achievementsUnlocked = new bool[22];
		if (devicePlatform == PLATFORM_IOS)
		{
			timer4 = -1f;
			currentAchievementIndex = -1;
			for (j = 0; j < achievementsUnlocked.Length; j++)
				achievementsUnlocked[j] = false;
		}
	}

	private void ClearUserData()
	{
		PlayerPrefs.DeleteAll();
		// After DeleteAll, every setting defaults to on, which is why the buttons below switch to
		// their "on" textures.
		InitUserData();
		
		buttonMusicRenderer.material.mainTexture = buttonMusicOnTex;
		buttonSoundRenderer.material.mainTexture = buttonSoundOnTex;
		buttonHowToRenderer.material.mainTexture = buttonHowToOnTex;
		
		buttonClearScript.buttonPressed();
		AudioManager.PlaySoundFX(AudioManager.UI_CLEAR_DATA);
		AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
		
		SocialGaming.ClearSocialGamingData();
	}
}

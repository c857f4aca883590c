/*
 * Loads, assigns, clears and shows the textured UI of the menu and of play. LoadMenuAssets and
 * LoadInGameAssets pull textures from Resources and place them on renderer materials. The two
 * Unload methods set those materials and fields back to null so that UnloadUnusedGameAssets can
 * reclaim what nothing still references. ActivateUI switches whole groups of objects on or off,
 * and the UpdateMenuUI methods read the current world and saved progress lists to redraw padlock,
 * star count, stage labels, locks and stars. Platform checks appear in the same places across
 * load, unload and activation, so a button is set up and shown only where its texture is loaded.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour {
	
	private void LoadMenuAssets() { // Load all assets
		// Stays null on any platform other than the three checked, so the social gaming button
		// gets no texture there.
		Texture2D tempMenuSocialGamingTex = null;
		if (devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_DESKTOP) {
			tempMenuSocialGamingTex = (Texture2D) Resources.Load("Textures/UI_Social/button_openfeint_256");
		} else if (devicePlatform == PLATFORM_IOS) {
			tempMenuSocialGamingTex = (Texture2D) Resources.Load("Textures/UI_Social/button_game_center_128");
		}
		// The two star textures load only when still null, because UnloadMenuAssets never clears
		// them and the in-game stars reuse emptyStarTexture, so a second menu load finds them
		// already in place.
		if (fillStarTexture == null) fillStarTexture = (Texture2D) Resources.Load("Textures/UI_Menu/star_fill_256");
		if (emptyStarTexture == null) emptyStarTexture = (Texture2D) Resources.Load("Textures/UI_Menu/star_empty_256");
		// Unlike the locals further down, these textures are kept in fields so they outlive this
		// call; UnloadMenuAssets is what drops them.
		buttonMusicOnTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_music_on_256");
		buttonMusicOffTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_music_off_256");
		buttonSoundOnTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_sound_on_256");
		buttonSoundOffTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_sound_off_256");
		buttonHowToOnTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_tutorial_on_256");
		buttonHowToOffTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_tutorial_off_256");
		// Six world snapshots fill slots 0 to 5, so currentWorldSnapshot must stay in that range
		// wherever it indexes this list.
		worldsSnapTexList[0] = (Texture2D) Resources.Load("Textures/UI_Worlds_Snaps/button_Hills_512");
		worldsSnapTexList[1] = (Texture2D) Resources.Load("Textures/UI_Worlds_Snaps/button_Sea_512");
		worldsSnapTexList[2] = (Texture2D) Resources.Load("Textures/UI_Worlds_Snaps/button_Jungle_512");
		worldsSnapTexList[3] = (Texture2D) Resources.Load("Textures/UI_Worlds_Snaps/button_Desert_512");
		worldsSnapTexList[4] = (Texture2D) Resources.Load("Textures/UI_Worlds_Snaps/button_Mountains_512");
		worldsSnapTexList[5] = (Texture2D) Resources.Load("Textures/UI_Worlds_Snaps/button_Space_512");
		// Both stage-button textures are held, but only the unlocked one is applied below;
		// UpdateMenuUIStagesUnlocked later picks per stage.
		buttonStageUnlockedTex = (Texture2D) Resources.Load("Textures/UI_Menu/level_button_unlocked_128");
		buttonStageLockedTex = (Texture2D) Resources.Load("Textures/UI_Menu/level_button_locked_128");
		// Set materials
		buttonSocialGamingRenderer.material.mainTexture = tempMenuSocialGamingTex;
		// Only the exact value 1 counts as on; 0 or any other value shows the off texture.
		if (enableMusic == 1) buttonMusicRenderer.material.mainTexture = buttonMusicOnTex;
		else buttonMusicRenderer.material.mainTexture = buttonMusicOffTex;
		if (enableSound == 1) buttonSoundRenderer.material.mainTexture = buttonSoundOnTex;
		else buttonSoundRenderer.material.mainTexture = buttonSoundOffTex;
		if (enableHowToPlay == 1) buttonHowToRenderer.material.mainTexture = buttonHowToOnTex;
		else buttonHowToRenderer.material.mainTexture = buttonHowToOffTex;
		// In the splash state only the textures above and the shooting star generator's assets
		// load; everything in this block, including the audio, waits for a later call outside the
		// splash.
		if (loopMainState != SPLASH_STATE) { // Menu only assets
			// Main assets
			Texture2D eTitleTex = (Texture2D) Resources.Load("Textures/UI_Menu/game_LOGO_512");
			Texture2D bgMain02Tex = (Texture2D) Resources.Load("Textures/Menu_Backgrounds/Presentation_Screen_Down_1024");
			Texture2D padlockTex = (Texture2D) Resources.Load("Textures/UI_Menu/padlock_256");
			// Menu assets
			Texture2D buttonStartTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_start_512");
			// Null except on desktop; the renderer assignment further down carries the same check,
			// so other platforms never touch the store renderer.
			Texture2D buttonStoreTex = null;
			if (devicePlatform == PLATFORM_DESKTOP) {
				buttonStoreTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_store_512");
			}
			Texture2D buttonMoreGamesTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_mgames_512");
			Texture2D buttonOptionsTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_settings_256");
			Texture2D buttonSocialCometTex = (Texture2D) Resources.Load("Textures/UI_Social/button_tiny_comet_256");
			Texture2D buttonSocialTwitterTex = (Texture2D) Resources.Load("Textures/UI_Social/button_twitter_256");
			Texture2D buttonSocialFacebookTex = (Texture2D) Resources.Load("Textures/UI_Social/button_facebook_256");
			// Null on iOS, matching the guarded assignment below and the quit button forced off in
			// ActivateUI.
			Texture2D buttonQuitTex = null;
			if (devicePlatform != PLATFORM_IOS) {
				buttonQuitTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_quit_256");
			} 
			Texture2D buttonBackTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_back_512");
			Texture2D buttonClearTex = (Texture2D) Resources.Load("Textures/UI_Menu/button_clear_256");
			Texture2D buttonArrowRXTex = (Texture2D) Resources.Load("Textures/UI_Menu/menu_arrow_right_256");
			Texture2D buttonArrowLXTex = (Texture2D) Resources.Load("Textures/UI_Menu/menu_arrow_left_256");
			// Set materials
			eTitleRenderer.material.mainTexture = eTitleTex;
			// The world total icon always shows a filled star, while each stage star below starts
			// empty.
			eWorldStarsCollectedRenderer.material.mainTexture = fillStarTexture;
			eWorldPadlockRenderer.material.mainTexture = padlockTex;
			// All 24 stage stars start empty here; UpdateMenuUIStagesStars fills the earned ones
			// from saved progress.
			eStage01Star1Renderer.material.mainTexture = emptyStarTexture;
			eStage01Star2Renderer.material.mainTexture = emptyStarTexture;
			eStage01Star3Renderer.material.mainTexture = emptyStarTexture;
			eStage02Star1Renderer.material.mainTexture = emptyStarTexture;
			eStage02Star2Renderer.material.mainTexture = emptyStarTexture;
			eStage02Star3Renderer.material.mainTexture = emptyStarTexture;
			eStage03Star1Renderer.material.mainTexture = emptyStarTexture;
			eStage03Star2Renderer.material.mainTexture = emptyStarTexture;
			eStage03Star3Renderer.material.mainTexture = emptyStarTexture;
			eStage04Star1Renderer.material.mainTexture = emptyStarTexture;
			eStage04Star2Renderer.material.mainTexture = emptyStarTexture;
			eStage04Star3Renderer.material.mainTexture = emptyStarTexture;
			eStage05Star1Renderer.material.mainTexture = emptyStarTexture;
			eStage05Star2Renderer.material.mainTexture = emptyStarTexture;
			eStage05Star3Renderer.material.mainTexture = emptyStarTexture;
			eStage06Star1Renderer.material.mainTexture = emptyStarTexture;
			eStage06Star2Renderer.material.mainTexture = emptyStarTexture;
			eStage06Star3Renderer.material.mainTexture = emptyStarTexture;
			eStage07Star1Renderer.material.mainTexture = emptyStarTexture;
			eStage07Star2Renderer.material.mainTexture = emptyStarTexture;
			eStage07Star3Renderer.material.mainTexture = emptyStarTexture;
			eStage08Star1Renderer.material.mainTexture = emptyStarTexture;
			eStage08Star2Renderer.material.mainTexture = emptyStarTexture;
			eStage08Star3Renderer.material.mainTexture = emptyStarTexture;
			bgMain02Renderer.material.mainTexture = bgMain02Tex;
			buttonStartRenderer.material.mainTexture = buttonStartTex;
			if (devicePlatform == PLATFORM_DESKTOP) {
				buttonStoreRenderer.material.mainTexture = buttonStoreTex;
			}
			buttonMoreGamesRenderer.material.mainTexture = buttonMoreGamesTex;
			buttonOptionsRenderer.material.mainTexture = buttonOptionsTex;
			buttonSocialCometRenderer.material.mainTexture = buttonSocialCometTex;
			buttonSocialTwitterRenderer.material.mainTexture = buttonSocialTwitterTex;
			buttonSocialFacebookRenderer.material.mainTexture = buttonSocialFacebookTex;
			if (devicePlatform != PLATFORM_IOS) {
				buttonQuitRenderer.material.mainTexture = buttonQuitTex;
			} 
			// One back texture is shared by four renderers, including buttonBack4, which
			// ActivateUI shows only on desktop.
			buttonBack1Renderer.material.mainTexture = buttonBackTex;
			buttonBack2Renderer.material.mainTexture = buttonBackTex;
			buttonBack3Renderer.material.mainTexture = buttonBackTex;
			buttonBack4Renderer.material.mainTexture = buttonBackTex;
			buttonClearRenderer.material.mainTexture = buttonClearTex;
			// Uses currentWorldSnapshot as an index, so it must be in 0 to 5 at this point.
			buttonWorldSnapRenderer.material.mainTexture = worldsSnapTexList[currentWorldSnapshot];
			buttonArrowRXRenderer.material.mainTexture = buttonArrowRXTex;
			buttonArrowLXRenderer.material.mainTexture = buttonArrowLXTex;
			// Every stage button starts with the unlocked look, whatever the save says, until
			// UpdateMenuUIStagesUnlocked runs.
			buttonStage01Renderer.material.mainTexture = buttonStageUnlockedTex;
			buttonStage02Renderer.material.mainTexture = buttonStageUnlockedTex;
			buttonStage03Renderer.material.mainTexture = buttonStageUnlockedTex;
			buttonStage04Renderer.material.mainTexture = buttonStageUnlockedTex;
			buttonStage05Renderer.material.mainTexture = buttonStageUnlockedTex;
			buttonStage06Renderer.material.mainTexture = buttonStageUnlockedTex;
			buttonStage07Renderer.material.mainTexture = buttonStageUnlockedTex;
			buttonStage08Renderer.material.mainTexture = buttonStageUnlockedTex;
			AudioManager.LoadMenuAssets();
		} // end if (loopMainState != SPLASH_STATE)
		// Runs in both the splash and the menu state, outside the state check.
		shootingStarGeneratorScript.LoadMenuAssets();
	} // end LoadMenuAssets()
	
	
	private void LoadInGameAssets() { // Load all in game rendering assets
		// Loaded only on iOS; ActivateUI forces the cup off elsewhere, so the null texture is
		// never seen.
		Texture2D eCupTex = null;
		if (devicePlatform == PLATFORM_IOS) {
			eCupTex = (Texture2D) Resources.Load("Textures/UI_InGame/cup_64");
		}
		Texture2D eFrameInGameTex = (Texture2D) Resources.Load("Textures/UI_InGame/frame_512");
		Texture2D buttonNextStageTex = (Texture2D) Resources.Load("Textures/UI_InGame/button_forward_256");
		Texture2D buttonMenuTex = (Texture2D) Resources.Load("Textures/UI_InGame/button_menu_256");
		Texture2D buttonPauseTex = (Texture2D) Resources.Load("Textures/UI_InGame/button_pause_256");
		Texture2D buttonResumeTex = (Texture2D) Resources.Load("Textures/UI_InGame/button_play_256");
		Texture2D buttonRetryTex = (Texture2D) Resources.Load("Textures/UI_InGame/button_replay_256");
		// Assigned materials
		buttonMenuRenderer.material.mainTexture = buttonMenuTex;
		buttonResumeRenderer.material.mainTexture = buttonResumeTex;
		buttonResume2Renderer.material.mainTexture = buttonResumeTex;
		buttonRetryRenderer.material.mainTexture = buttonRetryTex;
		buttonNextStageRenderer.material.mainTexture = buttonNextStageTex;
		buttonPauseRenderer.material.mainTexture = buttonPauseTex;
		eFrameInGameRenderer.material.mainTexture = eFrameInGameTex;
		// This method never loads emptyStarTexture, so LoadMenuAssets must have run first or the
		// three in-game stars get a null texture.
		eStar1InGameRenderer.material.mainTexture = emptyStarTexture;
		eStar2InGameRenderer.material.mainTexture = emptyStarTexture;
		eStar3InGameRenderer.material.mainTexture = emptyStarTexture;
		if (devicePlatform == PLATFORM_IOS) {
			eCupRenderer.material.mainTexture = eCupTex;
		} 
		// The same nonzero test guards the matching unload, so enableHowToPlay must not change
		// between these two calls or the tutorial assets are loaded without being unloaded, or the
		// reverse.
		if (enableHowToPlay != 0) {
			howToScript.LoadInGameAssets();
		}
	} // end LoadInGameAssets()
	
	
	private void UnloadMenuAssets() { // Unload all menu rendering assets
		// Main assets
		eTitleRenderer.material.mainTexture = null;
		eWorldStarsCollectedRenderer.material.mainTexture = null;
		eWorldPadlockRenderer.material.mainTexture = null;
		eStage01Star1Renderer.material.mainTexture = null;
		eStage01Star2Renderer.material.mainTexture = null;
		eStage01Star3Renderer.material.mainTexture = null;
		eStage02Star1Renderer.material.mainTexture = null;
		eStage02Star2Renderer.material.mainTexture = null;
		eStage02Star3Renderer.material.mainTexture = null;
		eStage03Star1Renderer.material.mainTexture = null;
		eStage03Star2Renderer.material.mainTexture = null;
		eStage03Star3Renderer.material.mainTexture = null;
		eStage04Star1Renderer.material.mainTexture = null;
		eStage04Star2Renderer.material.mainTexture = null;
		eStage04Star3Renderer.material.mainTexture = null;
		eStage05Star1Renderer.material.mainTexture = null;
		eStage05Star2Renderer.material.mainTexture = null;
		eStage05Star3Renderer.material.mainTexture = null;
		eStage06Star1Renderer.material.mainTexture = null;
		eStage06Star2Renderer.material.mainTexture = null;
		eStage06Star3Renderer.material.mainTexture = null;
		eStage07Star1Renderer.material.mainTexture = null;
		eStage07Star2Renderer.material.mainTexture = null;
		eStage07Star3Renderer.material.mainTexture = null;
		eStage08Star1Renderer.material.mainTexture = null;
		eStage08Star2Renderer.material.mainTexture = null;
		eStage08Star3Renderer.material.mainTexture = null;
		bgMain02Renderer.material.mainTexture = null;
		buttonStartRenderer.material.mainTexture = null;
		// Same platform checks as in LoadMenuAssets, so only renderers that were given a texture
		// are cleared.
		if (devicePlatform == PLATFORM_DESKTOP) {
			buttonStoreRenderer.material.mainTexture = null;
		}
		buttonMoreGamesRenderer.material.mainTexture = null;
		buttonOptionsRenderer.material.mainTexture = null;
		buttonSocialCometRenderer.material.mainTexture = null;
		// Cleared here, though LoadMenuAssets sets it even in the splash state.
		buttonSocialGamingRenderer.material.mainTexture = null;
		buttonSocialTwitterRenderer.material.mainTexture = null;
		buttonSocialFacebookRenderer.material.mainTexture = null;
		if (devicePlatform != PLATFORM_IOS) {
			buttonQuitRenderer.material.mainTexture = null;
		} 
		buttonBack1Renderer.material.mainTexture = null;
		buttonBack2Renderer.material.mainTexture = null;
		buttonBack3Renderer.material.mainTexture = null;
		buttonBack4Renderer.material.mainTexture = null;
		buttonClearRenderer.material.mainTexture = null;
		buttonHowToRenderer.material.mainTexture = null;
		buttonMusicRenderer.material.mainTexture = null;
		buttonSoundRenderer.material.mainTexture = null;
		buttonWorldSnapRenderer.material.mainTexture = null;
		buttonArrowRXRenderer.material.mainTexture = null;
		buttonArrowLXRenderer.material.mainTexture = null;
		buttonStage01Renderer.material.mainTexture = null;
		buttonStage02Renderer.material.mainTexture = null;
		buttonStage03Renderer.material.mainTexture = null;
		buttonStage04Renderer.material.mainTexture = null;
		buttonStage05Renderer.material.mainTexture = null;
		buttonStage06Renderer.material.mainTexture = null;
		buttonStage07Renderer.material.mainTexture = null;
		buttonStage08Renderer.material.mainTexture = null;
		// The toggle, snapshot and stage-button fields are dropped, but fillStarTexture and
		// emptyStarTexture are kept because in-game stars still use them and LoadMenuAssets
		// reloads them only when null.
		buttonMusicOnTex = null;
		buttonMusicOffTex = null;
		buttonSoundOnTex = null;
		buttonSoundOffTex = null;
		buttonHowToOnTex = null;
		buttonHowToOffTex = null;
		worldsSnapTexList[0] = null;
		worldsSnapTexList[1] = null;
		worldsSnapTexList[2] = null;
		worldsSnapTexList[3] = null;
		worldsSnapTexList[4] = null;
		worldsSnapTexList[5] = null;
		buttonStageUnlockedTex = null;
		buttonStageLockedTex = null;
		// Audio is unloaded without the splash check that guards its load.
		AudioManager.UnloadMenuAssets();
		shootingStarGeneratorScript.UnloadMenuAssets();
	} // end UnloadMenuAssets()
	
	
	private void UnloadInGameAssets() { // Unload all in game rendering assets
		// Main assets
		buttonMenuRenderer.material.mainTexture = null;
		buttonResumeRenderer.material.mainTexture = null;
		buttonResume2Renderer.material.mainTexture = null;
		buttonRetryRenderer.material.mainTexture = null;
		buttonNextStageRenderer.material.mainTexture = null;
		buttonPauseRenderer.material.mainTexture = null;
		// The star renderers lose their texture, but the emptyStarTexture field itself stays set
		// for the next menu or in-game load.
		eFrameInGameRenderer.material.mainTexture = null;
		eStar1InGameRenderer.material.mainTexture = null;
		eStar2InGameRenderer.material.mainTexture = null;
		eStar3InGameRenderer.material.mainTexture = null;
		// Mirrors the iOS-only load of the cup texture.
		if (devicePlatform == PLATFORM_IOS) {
			eCupRenderer.material.mainTexture = null;
		} 
		if (enableHowToPlay != 0) {
			howToScript.UnloadInGameAssets();
		}
	} // end UnloadInGameAssets()
	
	
	/// <summary>
	/// Shows the menu set of objects when menuActive is true and the in-game/pause set when
	/// inGameActive is true. The two flags are independent, so both sets (or neither) can be
	/// visible at once. Objects tied to a platform are forced off on the other platforms, so passing
	/// true never reveals a button whose texture was never loaded there.
	/// </summary>
	private void ActivateUI(bool menuActive, bool inGameActive) {
		// Main (menu) Display Activation
		eTitleRenderer.gameObject.active = menuActive;
		// Every menu object follows menuActive directly unless a platform check below overrides
		// it.
		eWorldStarsCollectedRenderer.gameObject.active = menuActive;
		eWorldPadlockRenderer.gameObject.active = menuActive;
		eStage01Star1Renderer.gameObject.active = menuActive;
		eStage01Star2Renderer.gameObject.active = menuActive;
		eStage01Star3Renderer.gameObject.active = menuActive;
		eStage02Star1Renderer.gameObject.active = menuActive;
		eStage02Star2Renderer.gameObject.active = menuActive;
		eStage02Star3Renderer.gameObject.active = menuActive;
		eStage03Star1Renderer.gameObject.active = menuActive;
		eStage03Star2Renderer.gameObject.active = menuActive;
		eStage03Star3Renderer.gameObject.active = menuActive;
		eStage04Star1Renderer.gameObject.active = menuActive;
		eStage04Star2Renderer.gameObject.active = menuActive;
		eStage04Star3Renderer.gameObject.active = menuActive;
		eStage05Star1Renderer.gameObject.active = menuActive;
		eStage05Star2Renderer.gameObject.active = menuActive;
		eStage05Star3Renderer.gameObject.active = menuActive;
		eStage06Star1Renderer.gameObject.active = menuActive;
		eStage06Star2Renderer.gameObject.active = menuActive;
		eStage06Star3Renderer.gameObject.active = menuActive;
		eStage07Star1Renderer.gameObject.active = menuActive;
		eStage07Star2Renderer.gameObject.active = menuActive;
		eStage07Star3Renderer.gameObject.active = menuActive;
		eStage08Star1Renderer.gameObject.active = menuActive;
		eStage08Star2Renderer.gameObject.active = menuActive;
		eStage08Star3Renderer.gameObject.active = menuActive;
		bgMain02Renderer.gameObject.active = menuActive;
		buttonStartRenderer.gameObject.active = menuActive;
		// The store button exists only on desktop; elsewhere it stays hidden whatever menuActive
		// says.
		if (devicePlatform == PLATFORM_DESKTOP) {
			buttonStoreRenderer.gameObject.active = menuActive;
		} else {
			buttonStoreRenderer.gameObject.active = false;
		}
		// The hiding depends on both the platform and isSamsungVersion; with either one false the
		// button follows menuActive.
		if (devicePlatform == PLATFORM_ANDROID && isSamsungVersion) { // Hidden in the Samsung version
			buttonMoreGamesRenderer.gameObject.active = false;
		} else {
			buttonMoreGamesRenderer.gameObject.active = menuActive;
		}
		buttonOptionsRenderer.gameObject.active = menuActive;
		if (devicePlatform == PLATFORM_ANDROID && isSamsungVersion) { // Hidden in the Samsung version
			buttonSocialCometRenderer.gameObject.active = false;
		} else {
			buttonSocialCometRenderer.gameObject.active = menuActive;
		}
		buttonSocialGamingRenderer.gameObject.active = menuActive;
		if (devicePlatform == PLATFORM_ANDROID && isSamsungVersion) { // Hidden in the Samsung version
			buttonSocialTwitterRenderer.gameObject.active = false;
		} else {
			buttonSocialTwitterRenderer.gameObject.active = menuActive;
		}
		if (devicePlatform == PLATFORM_ANDROID && isSamsungVersion) { // Hidden in the Samsung version
			buttonSocialFacebookRenderer.gameObject.active = false;
		} else {
			buttonSocialFacebookRenderer.gameObject.active = menuActive;
		}
		// Forced off on iOS, the one platform where LoadMenuAssets loads no quit texture.
		if (devicePlatform != PLATFORM_IOS) {
			buttonQuitRenderer.gameObject.active = menuActive;
		} else {
			buttonQuitRenderer.gameObject.active = false;
		}
		buttonBack1Renderer.gameObject.active = menuActive;
		buttonBack2Renderer.gameObject.active = menuActive;
		buttonBack3Renderer.gameObject.active = menuActive;
		// buttonBack4 gets its texture on every platform but can only appear on desktop.
		if (devicePlatform == PLATFORM_DESKTOP) {
			buttonBack4Renderer.gameObject.active = menuActive;
		} else {
			buttonBack4Renderer.gameObject.active = false;
		}
		buttonClearRenderer.gameObject.active = menuActive;
		buttonHowToRenderer.gameObject.active = menuActive;
		buttonMusicRenderer.gameObject.active = menuActive;
		buttonSoundRenderer.gameObject.active = menuActive;
		buttonWorldSnapRenderer.gameObject.active = menuActive;
		buttonArrowRXRenderer.gameObject.active = menuActive;
		buttonArrowLXRenderer.gameObject.active = menuActive;
		buttonStage01Renderer.gameObject.active = menuActive;
		buttonStage02Renderer.gameObject.active = menuActive;
		buttonStage03Renderer.gameObject.active = menuActive;
		buttonStage04Renderer.gameObject.active = menuActive;
		buttonStage05Renderer.gameObject.active = menuActive;
		buttonStage06Renderer.gameObject.active = menuActive;
		buttonStage07Renderer.gameObject.active = menuActive;
		buttonStage08Renderer.gameObject.active = menuActive;
		// These TextMesh objects carry no loaded texture, so this activation alone decides whether
		// they appear.
		textWorldName.gameObject.active = menuActive;
		textWorldNumber.gameObject.active = menuActive;
		textWorldStarsCollected.gameObject.active = menuActive;
		textStages.gameObject.active = menuActive;
		textStageNumber01.gameObject.active = menuActive;
		textStageNumber02.gameObject.active = menuActive;
		textStageNumber03.gameObject.active = menuActive;
		textStageNumber04.gameObject.active = menuActive;
		textStageNumber05.gameObject.active = menuActive;
		textStageNumber06.gameObject.active = menuActive;
		textStageNumber07.gameObject.active = menuActive;
		textStageNumber08.gameObject.active = menuActive;
		textCreditsCode.gameObject.active = menuActive;
		textCreditsCoder1.gameObject.active = menuActive;
		textCreditsCoder2.gameObject.active = menuActive;
		textCreditsGraphics.gameObject.active = menuActive;
		textCreditsArtist1.gameObject.active = menuActive;
		textCreditsMusic.gameObject.active = menuActive;
		textCreditsMusician1.gameObject.active = menuActive;
		textCreditsMusician2.gameObject.active = menuActive;
		textCreditsSpecialThx.gameObject.active = menuActive;
		textCreditsThx1.gameObject.active = menuActive;
		textCreditsThx2.gameObject.active = menuActive;
		textGameVersion.gameObject.active = menuActive;
		
		// Pause Display Activation
		buttonMenuRenderer.gameObject.active = inGameActive;
		// Both resume renderers and all the pause, game over and stage clear controls switch
		// together; this method never chooses among them.
		buttonResumeRenderer.gameObject.active = inGameActive;
		buttonResume2Renderer.gameObject.active = inGameActive;
		buttonRetryRenderer.gameObject.active = inGameActive;
		buttonNextStageRenderer.gameObject.active = inGameActive;
		buttonPauseRenderer.gameObject.active = inGameActive;
		eFrameInGameRenderer.gameObject.active = inGameActive;
		eStar1InGameRenderer.gameObject.active = inGameActive;
		eStar2InGameRenderer.gameObject.active = inGameActive;
		eStar3InGameRenderer.gameObject.active = inGameActive;
		// The cup follows inGameActive only on iOS, matching where its texture is loaded.
		if (devicePlatform == PLATFORM_IOS) {
			eCupRenderer.gameObject.active = inGameActive;
		} else {
			eCupRenderer.gameObject.active = false;
		}
		// Every in-game text switches on together with inGameActive, so code that runs later has
		// to hide the ones a given state does not use.
		textPause.gameObject.active = inGameActive;
		textGameOver.gameObject.active = inGameActive;
		textStageClear.gameObject.active = inGameActive;
		textLevel.gameObject.active = inGameActive;
		textLevelCounter.gameObject.active = inGameActive;
		textCombo.gameObject.active = inGameActive;
		textCombo2.gameObject.active = inGameActive;
		textShootCounter.gameObject.active = inGameActive;
		textLoading.gameObject.active = inGameActive;
		textStatEnergyAbsorb.gameObject.active = inGameActive;
		textStatMaxCombo.gameObject.active = inGameActive;
		textStatMaxHit.gameObject.active = inGameActive;
		// Like the cup, the achievement text can appear only on iOS.
		if (devicePlatform == PLATFORM_IOS) {
			textCurrentUnlockedAchievement.gameObject.active = inGameActive;
		} else {
			textCurrentUnlockedAchievement.gameObject.active = false;
		}
	} // end ActivateUI()
	
	
	private void UpdateMenuUIWorldsPadlock() { // The padlock covers the snapshot of a world still locked
		// Only the value 0 means locked; any other value hides the padlock. Toggling the renderer
		// rather than its object leaves the object's active state to ActivateUI.
		eWorldPadlockRenderer.enabled = worldsUnlockedList[currentWorldSnapshot] == 0;
	} // end UpdateMenuUIWorldsPadlock()
	
	
	private void UpdateMenuUIWorldsStarsCollected() { // Eight stages of three stars make 24 a world
		// A stored count of 17 is shown as "17/24".
		textWorldStarsCollected.text = worldsStarsCollectedList[currentWorldSnapshot] + "/24";
	} // end UpdateMenuUIWorldsStarsCollected()
	
	
	/// <summary>
	/// Labels the eight buttons with the global stage numbers of the current world, the numbering
	/// that textLevelCounter shows in play: world 2 shows 9 to 16.
	/// </summary>
	private void UpdateMenuUIStagesNumbers() {
		// Array position i maps to the button for stage i + 1 of the world.
		TextMesh[] stageNumbers = { textStageNumber01, textStageNumber02, textStageNumber03, textStageNumber04,
			textStageNumber05, textStageNumber06, textStageNumber07, textStageNumber08 };
		// currentWorld counts from 1: world 3 gives (3 - 1) * 8 + 1 = 17, so the labels read 17 to
		// 24. A world below 1 would give numbers of zero or less.
		int firstStage = (StageHandler.currentWorld - 1) * 8 + 1;
		for (int i = 0; i < stageNumbers.Length; i++)
			stageNumbers[i].text = "" + (firstStage + i);
	} // end UpdateMenuUIStagesNumbers()
	
	
	private void UpdateMenuUIStagesUnlocked() { // LoadMenuAssets leaves the locked texture to here
		Renderer[] stageButtons = { buttonStage01Renderer, buttonStage02Renderer, buttonStage03Renderer, buttonStage04Renderer,
			buttonStage05Renderer, buttonStage06Renderer, buttonStage07Renderer, buttonStage08Renderer };
		// The same world offset as the labels, but 0-based: world 3 reads stagesUnlockedList[16]
		// to [23], so the list needs at least currentWorld * 8 entries.
		int firstIndex = (StageHandler.currentWorld - 1) * 8;
		for (int i = 0; i < stageButtons.Length; i++) {
			// Any value of 1 or more counts as unlocked, so both 1 and the cleared value 2 used in
			// AlignSocialGamingData show the unlocked texture.
			if (stagesUnlockedList[firstIndex + i] >= 1) stageButtons[i].material.mainTexture = buttonStageUnlockedTex;
			else stageButtons[i].material.mainTexture = buttonStageLockedTex;
		}
	} // end UpdateMenuUIStagesUnlocked()
	
	
	/// <summary>
	/// Three star renderers a stage, in stage order: the first ones up to the saved stars are full.
	/// </summary>
	private void UpdateMenuUIStagesStars() {
		Renderer[] stageStars = { eStage01Star1Renderer, eStage01Star2Renderer, eStage01Star3Renderer,
			eStage02Star1Renderer, eStage02Star2Renderer, eStage02Star3Renderer,
			eStage03Star1Renderer, eStage03Star2Renderer, eStage03Star3Renderer,
			eStage04Star1Renderer, eStage04Star2Renderer, eStage04Star3Renderer,
			eStage05Star1Renderer, eStage05Star2Renderer, eStage05Star3Renderer,
			eStage06Star1Renderer, eStage06Star2Renderer, eStage06Star3Renderer,
			eStage07Star1Renderer, eStage07Star2Renderer, eStage07Star3Renderer,
			eStage08Star1Renderer, eStage08Star2Renderer, eStage08Star3Renderer };
		// Each stage of the world has one entry in stagesStarsCollectedList, starting at
		// (currentWorld - 1) * 8.
		int firstIndex = (StageHandler.currentWorld - 1) * 8;
		for (int i = 0; i < stageStars.Length; i++) {
			// i / 3 is the stage within the world and i % 3 the star within that stage. For world
			// 1 with two stars saved on stage 2, i = 3 and 4 pass (0 < 2, 1 < 2) and i = 5 fails
			// (2 < 2), giving two full stars and one empty one. A count above 3 just fills all
			// three.
			if (i % 3 < stagesStarsCollectedList[firstIndex + i / 3]) stageStars[i].material.mainTexture = fillStarTexture;
			else stageStars[i].material.mainTexture = emptyStarTexture;
		}
	} // end UpdateMenuUIStagesStars()
	
	
	private void AlignSocialGamingData() { // Hands every cleared stage (unlock value 2) to the gaming service
		// Loops over the length of the stars list and indexes stagesUnlockedList with the same i,
		// so the unlocked list must be at least as long.
		for (int i = 0; i < stagesStarsCollectedList.Length; i++) {
			// Stage numbers are 1-based and global, like the menu labels: index 9 is sent as stage
			// 10, together with its saved star count.
			if (stagesUnlockedList[i] == 2) SocialGaming.UpdateLevelProgression(i + 1, stagesStarsCollectedList[i]);
		}
		// Called once after all progression updates, so the achievement data is refreshed with
		// every cleared stage already sent.
		SocialGaming.UpdateAchievementsData();
	} // end AlignSocialGamingData()
	
	
	private void UnloadUnusedGameAssets() { // Frees what no reference holds any more
		// Frees only the assets that no object still references, which is why the Unload methods
		// null the materials and fields first.
		Resources.UnloadUnusedAssets();
		// Runs a full managed collection after the asset unload, which can stall the frame, so it
		// belongs at a transition point rather than in a per-frame path.
		System.GC.Collect();
	} // end UnloadUnusedGameAssets()
	
	
} // end class

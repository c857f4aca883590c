/*
 * Drives the in-game dialog for pause, game over and stage clear, and handles alert-button and
 * ad-visibility callbacks. ShowInGameSubMenu and HideInGameSubMenu are per-frame animations that
 * share subMenuState. The first call from NONE sets up the widgets and switches to SHOW_SUBMENU or
 * HIDE_SUBMENU, and later calls animate. The call that finishes puts NONE back and returns true,
 * so each must be called every frame until it returns true. Each returns false while subMenuState
 * holds the other's state, so a show must finish before a hide can start. Finishing a stage-clear
 * show also records unlocks and stars in static lists and PlayerPrefs.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour {
	/// <summary>
	/// Returns false while none of needPauseState, needGameoverState or needStageclearState is set,
	/// and otherwise true only on the frame the dialog finishes appearing. When several flags are
	/// set, pause wins over game over, which wins over stage clear, for layout and title.
	/// </summary>
	private bool ShowInGameSubMenu() {
		if (!LoopHandler.needPauseState && !LoopHandler.needGameoverState && !LoopHandler.needStageclearState)
			return false;
		
		float deltaTime = Time.deltaTime;
		if (subMenuState == LoopHandler.NONE) {
			bgBlackRenderer.enabled = true;
			buttonMenuRenderer.enabled = true;
			buttonMenuCollider.enabled = true;
			if (LoopHandler.needPauseState) {
				buttonResumeRenderer.enabled = true;
				buttonResumeCollider.enabled = true;
			}
			buttonRetryRenderer.enabled = true;
			buttonRetryCollider.enabled = true;
			if (LoopHandler.needStageclearState && isNextStageAvailable) {
				buttonNextStageRenderer.enabled = true;
				buttonNextStageCollider.enabled = true;
			}
			eFrameInGameRenderer.enabled = true;
			eStar1InGameRenderer.enabled = true;
			eStar2InGameRenderer.enabled = true;
			eStar3InGameRenderer.enabled = true;
			// Three buttons sit at x -0.75, 0 and 0.75, and two sit at -0.5 and 0.5. Only x is
			// changed, so each button keeps its authored y and z.
			if (LoopHandler.needPauseState) {
				Vector3 menuPosition = buttonMenuTransform.position;
				menuPosition.x = -0.75f;
				buttonMenuTransform.position = menuPosition;
				Vector3 retryPosition = buttonRetryTransform.position;
				retryPosition.x = 0f;
				buttonRetryTransform.position = retryPosition;
				Vector3 resumePosition = buttonResumeTransform.position;
				resumePosition.x = 0.75f;
				buttonResumeTransform.position = resumePosition;
			} else if (LoopHandler.needGameoverState) {
				Vector3 menuPosition = buttonMenuTransform.position;
				menuPosition.x = -0.5f;
				buttonMenuTransform.position = menuPosition;
				Vector3 retryPosition = buttonRetryTransform.position;
				retryPosition.x = 0.5f;
				buttonRetryTransform.position = retryPosition;
			} else if (LoopHandler.needStageclearState) {
				if (isNextStageAvailable) {
					Vector3 menuPosition = buttonMenuTransform.position;
					menuPosition.x = -0.75f;
					buttonMenuTransform.position = menuPosition;
					Vector3 retryPosition = buttonRetryTransform.position;
					retryPosition.x = 0f;
					buttonRetryTransform.position = retryPosition;
					Vector3 nextStagePosition = buttonNextStageTransform.position;
					nextStagePosition.x = 0.75f;
					buttonNextStageTransform.position = nextStagePosition;
				} else {
					Vector3 menuPosition = buttonMenuTransform.position;
					menuPosition.x = -0.5f;
					buttonMenuTransform.position = menuPosition;
					Vector3 retryPosition = buttonRetryTransform.position;
					retryPosition.x = 0.5f;
					buttonRetryTransform.position = retryPosition;
				}
			}
			// The dialog starts at y = -24, the same value HideInGameSubMenu slides back to, and
			// rises from there.
			Vector3 dialogPosition = buttonDialogTransform.position;
			dialogPosition.y = -24f;
			buttonDialogTransform.position = dialogPosition;
			// Stars are only ever filled here, and a count of 0 changes nothing. The empty look
			// relies on HideInGameSubMenu having reset all three to emptyStarTexture.
			if (ScoreHandler.numStars == 1)
				eStar1InGameRenderer.material.mainTexture = fillStarTexture;
			if (ScoreHandler.numStars == 2) {
				eStar1InGameRenderer.material.mainTexture = fillStarTexture;
				eStar2InGameRenderer.material.mainTexture = fillStarTexture;
			}
			if (ScoreHandler.numStars == 3) {
				eStar1InGameRenderer.material.mainTexture = fillStarTexture;
				eStar2InGameRenderer.material.mainTexture = fillStarTexture;
				eStar3InGameRenderer.material.mainTexture = fillStarTexture;
			}
			// This setup frame ends at the final return false, and the animation begins on the
			// next call.
			subMenuState = LoopHandler.SHOW_SUBMENU;
		} else {
			if (subMenuState == LoopHandler.SHOW_SUBMENU) {
				// Eases toward INGAME_POS.y by covering 7.5 × deltaTime of the remaining gap each
				// frame. For example, at deltaTime 0.02 a gap of 10 shrinks by 1.5 to 8.5, so the
				// motion slows near the target.
				float t = deltaTime * 7.5f * (-buttonDialogTransform.position.y + CameraHandler.INGAME_POS.y);
				if (buttonDialogTransform.position.y >= CameraHandler.INGAME_POS.y) {
					Vector3 stopPosition = buttonDialogTransform.position;
					stopPosition.y = CameraHandler.INGAME_POS.y;
					buttonDialogTransform.position = stopPosition;
				} else {
					Vector3 movePosition = buttonDialogTransform.position;
					movePosition.y = buttonDialogTransform.position.y + t;
					buttonDialogTransform.position = movePosition;
				}
				// The fade, not the slide, decides when the show is done. Alpha rises 0.8 per
				// second, so from 0 it reaches the 0.6 cap in 0.75 s, and the dialog is snapped to
				// its target then even if the ease has not arrived.
				Color fadeColor = bgBlackRenderer.material.color;
				fadeColor.a = bgBlackRenderer.material.color.a + deltaTime * 0.8f;
				bgBlackRenderer.material.color = fadeColor;
				if (bgBlackRenderer.material.color.a >= 0.6f) {
					Color finalColor = bgBlackRenderer.material.color;
					finalColor.a = 0.6f;
					bgBlackRenderer.material.color = finalColor;
					Vector3 finalPosition = buttonDialogTransform.position;
					finalPosition.y = CameraHandler.INGAME_POS.y;
					buttonDialogTransform.position = finalPosition;
					if (LoopHandler.needPauseState)
						textPause.enabled = true;
					else if (LoopHandler.needGameoverState)
						textGameOver.enabled = true;
					else if (LoopHandler.needStageclearState)
						textStageClear.enabled = true;
					textStatEnergyAbsorb.enabled = true;
					textStatMaxCombo.enabled = true;
					textStatMaxHit.enabled = true;
					// Runs before the stat texts are built, so any change it makes to ScoreHandler
					// values shows in them; pause skips it.
					if (LoopHandler.needGameoverState || LoopHandler.needStageclearState)
						ScoreHandler.FlushCombosStat();
					textStatEnergyAbsorb.text = "energies= " + ScoreHandler.numEnergy;
					textStatMaxCombo.text = "max combos= " + ScoreHandler.numCombos;
					textStatMaxHit.text = "max hits= x" + ScoreHandler.maxHits;
					// Connected players get achievement data pushed in every state, and stage
					// clear also reports the stage and its star count.
					if (LoopHandler.needPauseState) {
						if (SocialGaming.state == SocialGaming.CONNECTED) {
							SocialGaming.UpdateAchievementsData();
						}
					} else if (LoopHandler.needGameoverState) {
						if (SocialGaming.state == SocialGaming.CONNECTED) {
							SocialGaming.UpdateAchievementsData();
						}
					} else if (LoopHandler.needStageclearState) {
						if (SocialGaming.state == SocialGaming.CONNECTED) {
							SocialGaming.UpdateLevelProgression(StageHandler.currentStage, ScoreHandler.numStars);
							SocialGaming.UpdateAchievementsData();
						}
						// Stages are 1-based and the lists 0-based, so index currentStage - 1 is
						// this stage. Marking it 2 is saved under a key such as stage8-unlock for
						// stage 8.
						if (LoopHandler.stagesUnlockedList[StageHandler.currentStage - 1] != 2) {
							LoopHandler.stagesUnlockedList[StageHandler.currentStage - 1] = 2;
							PlayerPrefs.SetInt("stage" + StageHandler.currentStage + "-unlock", 2);
						}
						// Opens the following stage, at index currentStage, only while it is still
						// 0, so a stage already at 1 or 2 is never lowered. Stage STAGES_COUNT has
						// no following stage.
						if (StageHandler.currentStage < StageHandler.STAGES_COUNT)
							if (LoopHandler.stagesUnlockedList[StageHandler.currentStage] == 0) {
								// Stages 9, 17, 25, 33 and 41 begin worlds 2 to 6, eight stages
								// apiece. Reaching one sets the next world's entry,
								// worldsUnlockedList[currentWorld], to 1.
								if (StageHandler.currentWorld < 6)
									if (LoopHandler.worldsUnlockedList[StageHandler.currentWorld] == 0)
										if ((StageHandler.currentStage + 1 == 9 || StageHandler.currentStage + 1 == 17 || StageHandler.currentStage + 1 == 25 ||
											StageHandler.currentStage + 1 == 33 || StageHandler.currentStage + 1 == 41)) {
											LoopHandler.worldsUnlockedList[StageHandler.currentWorld] = 1;
										}
								LoopHandler.stagesUnlockedList[StageHandler.currentStage] = 1;
								PlayerPrefs.SetInt("stage" + (StageHandler.currentStage + 1) + "-unlock", 1);
							}
						// Stars are kept as a best: only a count higher than the stored one is
						// saved, and then the world total is rebuilt.
						if (ScoreHandler.numStars > LoopHandler.stagesStarsCollectedList[StageHandler.currentStage - 1]) {
							LoopHandler.stagesStarsCollectedList[StageHandler.currentStage - 1] = ScoreHandler.numStars;
							PlayerPrefs.SetInt("stage" + StageHandler.currentStage + "-stars", ScoreHandler.numStars);
							// The world's first stage is at index (world - 1) * 8.
							// Example: world 3 starts at 16 and sums indices 16..23.
							int firstStageIndex = 0;
							// A world outside 1 to 6 falls through with index 0.
							if (StageHandler.currentWorld == 1)
								firstStageIndex = 0;
							else if (StageHandler.currentWorld == 2)
								firstStageIndex = 8;
							else if (StageHandler.currentWorld == 3)
								firstStageIndex = 16;
							else if (StageHandler.currentWorld == 4)
								firstStageIndex = 24;
							else if (StageHandler.currentWorld == 5)
								firstStageIndex = 32;
							else if (StageHandler.currentWorld == 6)
								firstStageIndex = 40;
							// Example: stars 3, 2, 0, 0, 0, 0, 0, 0 in world 1 sum to 5, which is
							// stored at worldsStarsCollectedList[0].
							int worldStars = LoopHandler.stagesStarsCollectedList[firstStageIndex] + LoopHandler.stagesStarsCollectedList[firstStageIndex + 1] + LoopHandler.stagesStarsCollectedList[firstStageIndex + 2] + LoopHandler.stagesStarsCollectedList[firstStageIndex + 3] + LoopHandler.stagesStarsCollectedList[firstStageIndex + 4] + LoopHandler.stagesStarsCollectedList[firstStageIndex + 5] + LoopHandler.stagesStarsCollectedList[firstStageIndex + 6] + LoopHandler.stagesStarsCollectedList[firstStageIndex + 7];
							LoopHandler.worldsStarsCollectedList[StageHandler.currentWorld - 1] = worldStars;
						}
					}
					// Written on every finish, including pause and game over, but visible only
					// when textStageClear was enabled above; three stars give Perfect!.
					if (ScoreHandler.numStars < 3)
						textStageClear.text = "Complete!";
					else
						textStageClear.text = "Perfect!";
					subMenuState = LoopHandler.NONE;
					return true;
				} else
					return false;
			} else
				return false;
		}
		return false;
	}
	
	/// <summary>
	/// Reverses ShowInGameSubMenu over several frames. The first call from NONE hides the title and
	/// stat texts and returns false. Later calls slide the dialog down at 15 units per second and
	/// fade the backdrop by 0.8 alpha per second. At alpha 0 everything is disabled, the dialog
	/// snaps to -24 and true is returned.
	/// </summary>
	private bool HideInGameSubMenu() {
		if (!LoopHandler.needPauseState && !LoopHandler.needGameoverState && !LoopHandler.needStageclearState)
			return false;
		
		float deltaTime = Time.deltaTime;
		if (subMenuState == LoopHandler.NONE) {
			if (LoopHandler.needPauseState)
				textPause.enabled = false;
			else if (LoopHandler.needGameoverState)
				textGameOver.enabled = false;
			else if (LoopHandler.needStageclearState)
				textStageClear.enabled = false;
			textStatEnergyAbsorb.enabled = false;
			textStatMaxCombo.enabled = false;
			textStatMaxHit.enabled = false;
			subMenuState = LoopHandler.HIDE_SUBMENU;
		} else {
			if (subMenuState == LoopHandler.HIDE_SUBMENU) {
				float t = deltaTime * 15;
				// Sliding stops once the dialog is at or below -24. From the 0.6 alpha a show
				// leaves, the fade lasts 0.75 s, which moves the dialog up to 11.25 units before
				// the final snap to -24.
				if (buttonDialogTransform.position.y > -24) {
					Vector3 movePosition = buttonDialogTransform.position;
					movePosition.y = buttonDialogTransform.position.y - t;
					buttonDialogTransform.position = movePosition;
				}
				Color fadeColor = bgBlackRenderer.material.color;
				fadeColor.a = bgBlackRenderer.material.color.a - deltaTime * 0.8f;
				bgBlackRenderer.material.color = fadeColor;
				if (bgBlackRenderer.material.color.a <= 0) {
					Color finalColor = bgBlackRenderer.material.color;
					finalColor.a = 0;
					bgBlackRenderer.material.color = finalColor;
					bgBlackRenderer.enabled = false;
					buttonMenuRenderer.enabled = false;
					buttonMenuCollider.enabled = false;
					// Resume and Next Stage are turned off under the same flag tests that turned
					// them on in ShowInGameSubMenu.
					if (LoopHandler.needPauseState) {
						buttonResumeRenderer.enabled = false;
						buttonResumeCollider.enabled = false;
					}
					buttonRetryRenderer.enabled = false;
					buttonRetryCollider.enabled = false;
					if (LoopHandler.needStageclearState && isNextStageAvailable) {
						buttonNextStageRenderer.enabled = false;
						buttonNextStageCollider.enabled = false;
					}
					eFrameInGameRenderer.enabled = false;
					eStar1InGameRenderer.enabled = false;
					eStar2InGameRenderer.enabled = false;
					eStar3InGameRenderer.enabled = false;
					// Resetting to emptyStarTexture here lets the next ShowInGameSubMenu fill only
					// the stars earned then.
					eStar1InGameRenderer.material.mainTexture = emptyStarTexture;
					eStar2InGameRenderer.material.mainTexture = emptyStarTexture;
					eStar3InGameRenderer.material.mainTexture = emptyStarTexture;
					Vector3 finalPosition = buttonDialogTransform.position;
					finalPosition.y = -24f;
					buttonDialogTransform.position = finalPosition;
					subMenuState = LoopHandler.NONE;
					return true;
				} else
					return false;
			} else
				return false;
		}
		return false;
	}
	
	/// <summary>
	/// Only the exact strings Quit and Clear act, and any other label is ignored;
	/// AlertButtonClicked below applies the same mapping.
	/// </summary>
	private void AlertButtonClickedEvent(string positiveButton) {
		if (positiveButton == "Quit")
			Application.Quit();
		else if (positiveButton == "Clear")
			ClearUserData();
	}
	
	private void AlertButtonClicked(string text) {
		if (text == "Quit")
			Application.Quit();
		else if (text == "Clear")
			ClearUserData();
	}
	
	// ADS iAD Events
	private void IADViewIsShowing(bool adViewIsShowing) {
		// Only a reachable network lets false clear isIADAvailable, so with no connection the flag
		// keeps its previous value.
		if (adViewIsShowing)
			isIADAvailable = true;
		else if (Application.internetReachability != NetworkReachability.NotReachable)
			isIADAvailable = false;
	}
}

/*
 * Runs the whole per-frame flow of the game as a two-level state machine. loopMainState picks the
 * screen (splash, main menu, options, store, worlds, stages, in-game, pause, game over, stage
 * clear), and loopSubState steps that screen through its enter, update and exit phases. Each frame
 * first turns touch or mouse input into local button flags by raycasting against the button
 * colliders, and then the main switch reads those flags. A screen that wants to leave sets
 * loopNewState and moves to EXIT_STATE. The exit phase commits loopMainState, records
 * loopPrevState, resets loopNewState to NONE and restarts at ENTER_STATE, and asset loading,
 * unloading and garbage collection happen only in those exit phases.
 */
using UnityEngine;
using System;

public partial class LoopHandler : MonoBehaviour {

    /// <summary>
    /// Unity calls this once per frame. Nothing carries the event flags from one frame to the next,
    /// so a press is acted on only in the frame it is detected. A state that ignores the press, for
    /// example while camScript is not IDLE, simply drops it.
    /// </summary>
    public virtual void Update() {
        // This is scaled frame time. While Time.timeScale is 0 (the how-to pause and the pause,
        // game over and stage clear menus) it is 0, so every alpha fade and timer below stalls
        // until timeScale goes back to 1.
        float dt = Time.deltaTime;
        // One out-parameter is shared by every raycast below. Only its collider field is ever
        // read, and only on the desktop path.
        RaycastHit hit = new RaycastHit();
        // events
        bool eventButtonStart = false;
        // Every button flag is reset here each frame. The touch checks and the mouse checks are
        // each if/else-if ladders on exclusive branches, so at most one flag can become true in a
        // frame.
        bool eventButtonStore = false;
        bool eventButtonOptions = false;
        bool eventButtonMoreGames = false;
        bool eventButtonSocialComet = false;
        bool eventButtonSocialGaming = false;
        bool eventButtonSocialTwitter = false;
        bool eventButtonSocialFacebook = false;
        bool eventButtonQuit = false;
        bool eventButtonBack1 = false;
        bool eventButtonBack2 = false;
        bool eventButtonBack3 = false;
        bool eventButtonBack4 = false;
        bool eventButtonClear = false;
        bool eventButtonHowTo = false;
        bool eventButtonMusic = false;
        bool eventButtonSound = false;
        bool eventButtonWorldSnap = false;
        bool eventButtonArrowRX = false;
        bool eventButtonArrowLX = false;
        bool eventButtonStage01 = false;
        bool eventButtonStage02 = false;
        bool eventButtonStage03 = false;
        bool eventButtonStage04 = false;
        bool eventButtonStage05 = false;
        bool eventButtonStage06 = false;
        bool eventButtonStage07 = false;
        bool eventButtonStage08 = false;
        bool eventButtonMenu = false;
        bool eventButtonResume = false;
        // Resume2 is the in-game button that the how-to pause enables further down.
        // eventButtonResume belongs to the pause sub-menu.
        bool eventButtonResume2 = false;
        bool eventButtonRetry = false;
        bool eventButtonNextStage = false;
        // eventButtonPause is one of three ways into the pause screen. The other two are Escape
        // and needPauseState.
        bool eventButtonPause = false;
        // touch events
        if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID) {
            // Only the first touch in Input.touches is ever examined, because both branches of the
            // loop body end in a break.
            foreach(Touch currentTouch in Input.touches) {
                Ray ray = Camera.main.ScreenPointToRay(currentTouch.position);
                // A touch in its Began phase can only fire the in-game pause and resume buttons or
                // the menu-screen buttons listed here. The buttons in the later block fire on any
                // other phase of a touch, that is, while the finger is held, moving or lifting.
                if(currentTouch.phase == TouchPhase.Began) {
					if(loopMainState == INGAME_STATE) {
						// Each Collider.Raycast tests only its own collider up to 20 world units
						// away. Overlapping buttons are therefore resolved by their order in this
						// chain, not by depth.
						if(buttonPauseCollider.Raycast(ray, out hit, 20)) { eventButtonPause = true; }
                        else if(buttonResume2Collider.Raycast(ray, out hit, 20)) { eventButtonResume2 = true; }
					}
                    else if(loopMainState != INGAME_STATE && loopMainState != PAUSE_STATE && loopMainState != GAMEOVER_STATE && loopMainState != STAGECLEAR_STATE) {
	                    // This set is tested on every non-gameplay screen, whatever menu is
	                    // showing. The state switch below decides which of the resulting flags
	                    // matter.
	                    if(buttonMoreGamesCollider.Raycast(ray, out hit, 20)) { eventButtonMoreGames = true; }
	                    else if(buttonSocialCometCollider.Raycast(ray, out hit, 20)) { eventButtonSocialComet = true; }
	                    else if(buttonSocialGamingCollider.Raycast(ray, out hit, 20)) { eventButtonSocialGaming = true; }
	                    else if(buttonSocialTwitterCollider.Raycast(ray, out hit, 20)) { eventButtonSocialTwitter = true; }
	                    else if(buttonSocialFacebookCollider.Raycast(ray, out hit, 20)) { eventButtonSocialFacebook = true; }
	                    else if(buttonQuitCollider.Raycast(ray, out hit, 20)) { eventButtonQuit = true; }
						else if(buttonClearCollider.Raycast(ray, out hit, 20)) { eventButtonClear = true; }
						else if(buttonHowToCollider.Raycast(ray, out hit, 20)) { eventButtonHowTo = true; }
						else if(buttonMusicCollider.Raycast(ray, out hit, 20)) { eventButtonMusic = true; }
						else if(buttonSoundCollider.Raycast(ray, out hit, 20)) { eventButtonSound = true; }
	                    else if(buttonArrowRXCollider.Raycast(ray, out hit, 20)) { eventButtonArrowRX = true; }
	                    else if(buttonArrowLXCollider.Raycast(ray, out hit, 20)) { eventButtonArrowLX = true; }
                    }
                    else if(loopMainState != PAUSE_STATE && loopMainState != GAMEOVER_STATE && loopMainState == STAGECLEAR_STATE) {}
					// Stopping the loop here keeps a Began touch from also falling through into
					// the hold-phase checks below.
					break;
                }
				// Only a touch that is not in its Began phase reaches this point. Start, Store,
				// Options, Back, world and stage buttons therefore react while a finger rests or
				// moves on them, not at touch-down.
				if(loopMainState != INGAME_STATE && loopMainState != PAUSE_STATE && loopMainState != GAMEOVER_STATE && loopMainState != STAGECLEAR_STATE) {
                	if(buttonStartCollider.Raycast(ray, out hit, 20)) { eventButtonStart = true; }
                	else if(buttonStoreCollider.Raycast(ray, out hit, 20)) { eventButtonStore = true; }
                	else if(buttonOptionsCollider.Raycast(ray, out hit, 20)) { eventButtonOptions = true; }
	                else if(buttonBack1Collider.Raycast(ray, out hit, 20)) { eventButtonBack1 = true; }
	                else if(buttonBack2Collider.Raycast(ray, out hit, 20)) { eventButtonBack2 = true; }
	                else if(buttonBack3Collider.Raycast(ray, out hit, 20)) { eventButtonBack3 = true; }
				else if(buttonBack4Collider.Raycast(ray, out hit, 20)) { eventButtonBack4 = true; }
					else if(buttonWorldSnapCollider.Raycast(ray, out hit, 20)) { eventButtonWorldSnap = true; }
	                else if(buttonStage01Collider.Raycast(ray, out hit, 20)) { eventButtonStage01 = true; }
	                else if(buttonStage02Collider.Raycast(ray, out hit, 20)) { eventButtonStage02 = true; }
	                else if(buttonStage03Collider.Raycast(ray, out hit, 20)) { eventButtonStage03 = true; }
                    else if(buttonStage04Collider.Raycast(ray, out hit, 20)) { eventButtonStage04 = true; }
	                else if(buttonStage05Collider.Raycast(ray, out hit, 20)) { eventButtonStage05 = true; }
	                else if(buttonStage06Collider.Raycast(ray, out hit, 20)) { eventButtonStage06 = true; }
	                else if(buttonStage07Collider.Raycast(ray, out hit, 20)) { eventButtonStage07 = true; }
	                else if(buttonStage08Collider.Raycast(ray, out hit, 20)) { eventButtonStage08 = true; }
				}
	            else if(loopMainState == PAUSE_STATE || loopMainState == GAMEOVER_STATE || loopMainState == STAGECLEAR_STATE) {
	                // These sub-menu buttons are shared by the pause, game over and stage clear
	                // screens. Which of them act is decided per state below, so Resume and Next
	                // Stage flags are ignored where a state has no branch for them.
	                if(buttonMenuCollider.Raycast(ray, out hit, 20)) { eventButtonMenu = true; }
	                else if(buttonResumeCollider.Raycast(ray, out hit, 20)) { eventButtonResume = true; }
	                else if(buttonRetryCollider.Raycast(ray, out hit, 20)) { eventButtonRetry = true; }
	                else if(buttonNextStageCollider.Raycast(ray, out hit, 20)) { eventButtonNextStage = true; }
	            }
                // The same single-touch rule as the break above applies to touches past their
                // Began phase.
                break;
            }
        }
        // mouse events
        else if (devicePlatform == PLATFORM_DESKTOP) {
            // Desktop splits the buttons by mouse phase. The frame of the press fires the first
            // group, and later frames with the button still held fire the second group. This
            // mirrors the touch split between Began and other phases.
            if (Input.GetMouseButtonDown(0)) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Physics.Raycast reports only the nearest collider along the ray, so only the
                // front-most button can fire. A hit on any collider not listed sets no flag.
                if (Physics.Raycast(ray, out hit, 20)) {
                    if (hit.collider == buttonMoreGamesCollider) { eventButtonMoreGames = true; }
                    else if (hit.collider == buttonSocialCometCollider) { eventButtonSocialComet = true; }
                    else if (hit.collider == buttonSocialGamingCollider) { eventButtonSocialGaming = true; }
                    else if (hit.collider == buttonSocialTwitterCollider) { eventButtonSocialTwitter = true; }
                    else if (hit.collider == buttonSocialFacebookCollider) { eventButtonSocialFacebook = true; }
                    else if (hit.collider == buttonQuitCollider) { eventButtonQuit = true; }
					else if (hit.collider == buttonClearCollider) { eventButtonClear = true; }
					else if (hit.collider == buttonHowToCollider) { eventButtonHowTo = true; }
					else if (hit.collider == buttonMusicCollider) { eventButtonMusic = true; }
					else if (hit.collider == buttonSoundCollider) { eventButtonSound = true; }
                    else if (hit.collider == buttonArrowRXCollider) { eventButtonArrowRX = true; }
                    else if (hit.collider == buttonArrowLXCollider) { eventButtonArrowLX = true; }
                    else if (hit.collider == buttonPauseCollider) { eventButtonPause = true; }
                    else if (hit.collider == buttonResume2Collider) { eventButtonResume2 = true; }
                }
			}
            else if (Input.GetMouseButton(0)) {
                // GetMouseButton is also true on the frame of the press, but the else makes this
                // branch run only on frames after it.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 20)) {
                    if (hit.collider == buttonStartCollider) { eventButtonStart = true; }
                    else if (hit.collider == buttonStoreCollider) { eventButtonStore = true; }
                    else if (hit.collider == buttonOptionsCollider) { eventButtonOptions = true; }
                    else if (hit.collider == buttonBack1Collider) { eventButtonBack1 = true; }
                    else if (hit.collider == buttonBack2Collider) { eventButtonBack2 = true; }
                    else if (hit.collider == buttonBack3Collider) { eventButtonBack3 = true; }
					else if (hit.collider == buttonBack4Collider) { eventButtonBack4 = true; }
					else if (hit.collider == buttonWorldSnapCollider) { eventButtonWorldSnap = true; }
                    else if (hit.collider == buttonStage01Collider) { eventButtonStage01 = true; }
                    else if (hit.collider == buttonStage02Collider) { eventButtonStage02 = true; }
                    else if (hit.collider == buttonStage03Collider) { eventButtonStage03 = true; }
					else if (hit.collider == buttonStage04Collider) { eventButtonStage04 = true; }
                    else if (hit.collider == buttonStage05Collider) { eventButtonStage05 = true; }
                    else if (hit.collider == buttonStage06Collider) { eventButtonStage06 = true; }
                    else if (hit.collider == buttonStage07Collider) { eventButtonStage07 = true; }
                    else if (hit.collider == buttonStage08Collider) { eventButtonStage08 = true; }
                    else if (hit.collider == buttonMenuCollider) { eventButtonMenu = true; }
                    else if (hit.collider == buttonResumeCollider) { eventButtonResume = true; }
                    else if (hit.collider == buttonRetryCollider) { eventButtonRetry = true; }
                    else if (hit.collider == buttonNextStageCollider) { eventButtonNextStage = true; }
                }
            }
        }
        // main switch
        switch (loopMainState) {
			// splash state
            case SPLASH_STATE:
				// The splash screen fades the logo in, holds it for two seconds, fades it out and
				// then opens the main menu.
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// A disabled logo renderer marks the first splash frame. This block
						// therefore runs once: it loads menu assets, starts the camera, enables
						// the logo and sets its alpha to 0 so the fade starts from transparent.
						if(!eLogoRenderer.enabled) {
							LoadMenuAssets();
							camScript.Init(false);
							eLogoRenderer.enabled = true;
							Color eLogoRendererColor01 = eLogoRenderer.material.color;
							eLogoRendererColor01.a = 0.0f;
							eLogoRenderer.material.color = eLogoRendererColor01;
						}
						else {
							// The fade waits until camScript reports IDLE, so the logo only starts
							// appearing after the camera settles from Init(false).
							if(camScript.camState == CameraHandler.IDLE) {
								Color eLogoRendererColor02 = eLogoRenderer.material.color;
								// Alpha rises by 0.75 per second, so a fade from 0 to 1 takes
								// about 1/0.75 ≈ 1.33 seconds of scaled time.
								eLogoRendererColor02.a = eLogoRenderer.material.color.a + dt * 0.75f;
								eLogoRenderer.material.color = eLogoRendererColor02;
								// An overshoot is clamped to exactly 1, and timer1 is reset to 0
								// so the hold phase starts counting from zero.
								if(eLogoRenderer.material.color.a >= 1.0f) {
									timer1 = 0;
									Color eLogoRendererColor03 = eLogoRenderer.material.color;
									eLogoRendererColor03.a = 1.0f;
									eLogoRenderer.material.color = eLogoRendererColor03;
									loopSubState = UPDATE_STATE;
								}
							}
						}
						break;
					// update state
					case UPDATE_STATE:
						// The fully visible logo is held for 2 seconds of accumulated dt before
						// the fade-out starts.
						if(timer1 < 2.0f) { timer1 = timer1 + dt; }
						else {
							timer1 = 0;
							// The loading text is shown during the whole fade-out and hidden again
							// when the main menu is committed.
							textLoading.gameObject.active = true;
							textLoading.enabled = true;
                            loopSubState = EXIT_STATE;
                            // loopNewState is recorded here, but EXIT_STATE below always goes to
                            // MAIN_STATE without reading it.
                            loopNewState = MAIN_STATE;
						}
						break;
					// exit state
					case EXIT_STATE:
						Color eLogoRendererColor04 = eLogoRenderer.material.color;
						// The fade-out uses the same 0.75 per second rate as the fade-in.
						eLogoRendererColor04.a = eLogoRenderer.material.color.a - dt * 0.75f;
						eLogoRenderer.material.color = eLogoRendererColor04;
						// The switch happens once alpha is at or below 0.
						// AudioManager.LoadMenuAssets is a separate call from this class's own
						// LoadMenuAssets, which ran at splash entry, and menu music only starts
						// here.
						if(eLogoRenderer.material.color.a <= 0) {
                        	timer1 = 0;
	                        AudioManager.LoadMenuAssets();
	                        AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
	                        shootingStarGeneratorScript.Init();
							textLoading.gameObject.active = false;
							textLoading.enabled = false;
                        	// The main menu is entered directly at ENTER_STATE with loopPrevState
                        	// set to SPLASH_STATE. This makes the main menu's enter phase take its
                        	// immediate branch rather than the black fade.
                        	loopMainState = MAIN_STATE;
                        	loopSubState = ENTER_STATE;
                        	loopPrevState = SPLASH_STATE;
                        	loopNewState = NONE;
                    	}
						break;
					default:
						break;
				}
                break;
			// main state
            case MAIN_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// When coming back from an in-game sub-menu, the screen is still covered
						// by bgBlack. That overlay fades out at 0.5 per second (2 seconds from
						// fully opaque), and ActivateUI(true, false) is called on every frame of
						// the fade. Coming from any other screen, the title is enabled at once.
						if(loopPrevState == PAUSE_STATE || loopPrevState == GAMEOVER_STATE || loopPrevState == STAGECLEAR_STATE) {
							textLoading.enabled = false;
							ActivateUI(true, false);
							Color bgBlackRendererColor01 = bgBlackRenderer.material.color;
							bgBlackRendererColor01.a = bgBlackRenderer.material.color.a - dt * 0.5f;
							bgBlackRenderer.material.color = bgBlackRendererColor01;
							if(bgBlackRenderer.material.color.a <= 0) {
								Color bgBlackRendererColor02 = bgBlackRenderer.material.color;
								bgBlackRendererColor02.a = 0;
								bgBlackRenderer.material.color = bgBlackRendererColor02;
	                        	// Shooting stars are started again here because the stage-select
	                        	// exit cleared them before gameplay.
	                        	shootingStarGeneratorScript.Init();
								titleScript.enabled = true;
								loopSubState = UPDATE_STATE;
							}
						}
						else {
							titleScript.enabled = true;
							loopSubState = UPDATE_STATE;
						}
						break;
					// update state
					case UPDATE_STATE:
						// Every main-menu button is ignored while the camera is not IDLE. Start,
						// Store and Options leave through EXIT_STATE. The other buttons act in
						// place and leave the menu in UPDATE_STATE.
						if(camScript.camState == CameraHandler.IDLE) {
							if(eventButtonStart) {
								buttonStartScript.buttonPressed();
								AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = WORLDS_STATE;
							}
							else if(eventButtonStore) {
								buttonStoreScript.buttonPressed();
								AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								loopSubState = EXIT_STATE;
								loopNewState = STORE_STATE;
							}
							else if(eventButtonOptions) {
                                buttonOptionsScript.buttonPressed();
                                AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
                                loopSubState = EXIT_STATE;
                                loopNewState = OPTIONS_STATE;
							}
							else if (eventButtonQuit || Input.GetKeyDown(KeyCode.Escape)) {
								if(camScript.camState == CameraHandler.IDLE) {
									buttonQuitScript.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
									if (devicePlatform == PLATFORM_ANDROID) {
										EtceteraAndroid.showAlert("Quit Game", "Do you really want to quit?", "Quit", "Cancel");
									}
									else if (devicePlatform == PLATFORM_IOS) {
									}
									else if (devicePlatform == PLATFORM_DESKTOP) {
										Application.Quit();
									}
								}
							}
							else if(eventButtonMoreGames) {
								if(camScript.camState == CameraHandler.IDLE) {
                                    buttonMoreGamesScript.buttonPressed();
                                    AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
                                    // On Android, isAmazonVersion chooses which store link opens.
                                    // Desktop presses only play the click.
                                    if (devicePlatform == PLATFORM_ANDROID && !isAmazonVersion) {
                                        AndroidMarketFacade.OpenAndroidMarket("market://search?q=pub:\"CyroLin Games\"");
                                    }
                                    else if (devicePlatform == PLATFORM_ANDROID && isAmazonVersion) {
                                        AndroidMarketFacade.OpenAndroidMarket("http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.RainbowTrail&showAll=1");
                                    }
                                    else if (devicePlatform == PLATFORM_IOS) {
                                        AppStoreFacade.OpenAppStore("itms-apps://itunes.com/apps/cyrolingames");
                                    }
								}
							}
                            else if (eventButtonSocialComet) {
                                if (camScript.camState == CameraHandler.IDLE) {
                                    buttonSocialCometScript.buttonPressed();
                                    AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
                                    if (devicePlatform == PLATFORM_ANDROID && !isAmazonVersion) {
                                        AndroidMarketFacade.OpenAndroidMarket("market://details?id=com.CyroLin.Full.TinyComet");
                                    }
                                    else if (devicePlatform == PLATFORM_ANDROID && isAmazonVersion) {
                                        AndroidMarketFacade.OpenAndroidMarket("http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.TinyComet");
                                    }
                                    else if (devicePlatform == PLATFORM_IOS) {
                                        AppStoreFacade.OpenAppStore("itms-apps://itunes.com/apps/TinyComet");
                                    }
                                }
                            }
							else if(eventButtonSocialGaming) {
								if(camScript.camState == CameraHandler.IDLE) {
									buttonSocialGamingScript.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                // On Android this button authenticates the player, and on iOS
	                                // it shows achievements. Desktop presses only animate and
	                                // click.
	                                if(devicePlatform == PLATFORM_ANDROID) {
	                                    SocialGaming.AuthenticatePlayer();
	                                }
	                                else if(devicePlatform == PLATFORM_IOS) {
	                                    SocialGaming.ShowAchievements();
	                                }
								}
							}
							else if(eventButtonSocialTwitter) {
								if(camScript.camState == CameraHandler.IDLE) {
									buttonSocialTwitterScript.buttonPressed();
	                                AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
                                    // With no network, a press only gives feedback. Otherwise, a
                                    // user not yet logged in starts a login, and needTwitterPost
                                    // is set so the post is retried later in this state. A
                                    // logged-in user posts immediately, with the text chosen by
                                    // isAmazonVersion.
                                    if(devicePlatform == PLATFORM_ANDROID) {
                                        if (Application.internetReachability != NetworkReachability.NotReachable) {
                                            if(!SocialNetworks.IsUserLoggedIn(SocialNetworks.TWITTER)) {
                                                SocialNetworks.LogIn(SocialNetworks.TWITTER);
                                                needTwitterPost = true;
                                            }
                                            else {
                                            	if(!isAmazonVersion)
                                                	SocialNetworks.PostTwitterMessage("I like this game for Android: https://market.android.com/details?id=com.CyroLin.RainbowTrail");
                                                else
                                                	SocialNetworks.PostTwitterMessage("I like this game for Android: http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.RainbowTrail");
                                            }
                                        }
                                    }
                                    else if(devicePlatform == PLATFORM_IOS) {
                                        if (Application.internetReachability != NetworkReachability.NotReachable) {
                                            if(!SocialNetworks.IsUserLoggedIn(SocialNetworks.TWITTER)) {
                                                SocialNetworks.LogIn(SocialNetworks.TWITTER);
                                                needTwitterPost = true;
                                            }
                                            else
                                                SocialNetworks.PostTwitterMessage("I like this game for iOS: http://itunes.apple.com/us/app/rainbow-trail/idYOUR_APP_STORE_ID");
                                        }
                                    }
                                }
                            }
                            else if(eventButtonSocialFacebook) {
								if(camScript.camState == CameraHandler.IDLE) {
									buttonSocialFacebookScript.buttonPressed();
	                                AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                // This follows the same online, login and deferred-post
	                                // pattern as the TWITTER button, using needFacebookPost.
	                                if(devicePlatform == PLATFORM_ANDROID) {
	                                    if (Application.internetReachability != NetworkReachability.NotReachable) {
	                                        if(!SocialNetworks.IsUserLoggedIn(SocialNetworks.FACEBOOK)) {
	                                            SocialNetworks.LogIn(SocialNetworks.FACEBOOK);
	                                            needFacebookPost = true;
	                                        }
	                                        else {
	                                        	if(!isAmazonVersion)
	                                            	SocialNetworks.PostFacebookMessage("https://market.android.com/details?id=com.CyroLin.RainbowTrail", "Try it now.", null, "I like this game for Android.");
	                                            else
												SocialNetworks.PostFacebookMessage("http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.RainbowTrail", "Try it now.", null, "I like this game for Android.");
                                            }
	                                    }
	                                }
	                                else if(devicePlatform == PLATFORM_IOS) {
	                                    if (Application.internetReachability != NetworkReachability.NotReachable) {
	                                        if(!SocialNetworks.IsUserLoggedIn(SocialNetworks.FACEBOOK)) {
	                                            SocialNetworks.LogIn(SocialNetworks.FACEBOOK);
	                                            needFacebookPost = true;
	                                        }
	                                        else {
                                            	SocialNetworks.PostFacebookMessage("http://itunes.apple.com/us/app/rainbow-trail/idYOUR_APP_STORE_ID", "Try it now.", null, "I like this game for iOS.");
                                            }
	                                    }
	                                }
								}
							}
						}
						// This is a one-time cleanup once the camera is idle: the splash logo and
						// the first background object are destroyed and unused assets are freed.
						// After Destroy, Unity's overloaded null check makes these references
						// compare equal to null. The block therefore stops running from the next
						// frame, which lets the pending-post branch below run.
						if(eLogoRenderer != null && bgMain01Renderer != null && camScript.camState == CameraHandler.IDLE) {
							GameObject.Destroy(eLogoRenderer.gameObject);
							GameObject.Destroy(bgMain01Renderer.gameObject);
							Resources.UnloadUnusedAssets();
							System.GC.Collect();
						}
						else if((needTwitterPost || needFacebookPost) && camScript.camState == CameraHandler.IDLE && Application.internetReachability != NetworkReachability.NotReachable) {
							bool postDone = false;
							if(needTwitterPost && SocialNetworks.IsUserLoggedIn(SocialNetworks.TWITTER)) {
								if(devicePlatform == PLATFORM_ANDROID) {
									if(!isAmazonVersion) {
										postDone = SocialNetworks.PostTwitterMessage("I like this game for Android: https://market.android.com/details?id=com.CyroLin.RainbowTrail");
										if(postDone)
											needTwitterPost = false;
									}
									else {
										postDone = SocialNetworks.PostTwitterMessage("I like this game for Android: http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.RainbowTrail");
										if(postDone)
											needTwitterPost = false;
									}
								}
								else if(devicePlatform == PLATFORM_IOS) {
									postDone = SocialNetworks.PostTwitterMessage("I like this game for iOS: http://itunes.apple.com/us/app/rainbow-trail/idYOUR_APP_STORE_ID");
									if(postDone)
										needTwitterPost = false;
								}
							}
							else if(needFacebookPost && SocialNetworks.IsUserLoggedIn(SocialNetworks.FACEBOOK)) {
								if(devicePlatform == PLATFORM_ANDROID) {
									if(!isAmazonVersion) {
										postDone = SocialNetworks.PostFacebookMessage("https://market.android.com/details?id=com.CyroLin.RainbowTrail", "Try it now.", null, "I like this game for Android.");
										if(postDone)
											needFacebookPost = false;
									}
									else {
										postDone = SocialNetworks.PostFacebookMessage("http://www.amazon.com/gp/mas/dl/android?p=com.CyroLin.Amazon.RainbowTrail", "Try it now.", null, "I like this game for Android.");
										if(postDone)
											needFacebookPost = false;
									}
								}
								else if(devicePlatform == PLATFORM_IOS) {
									postDone = SocialNetworks.PostFacebookMessage("http://itunes.apple.com/us/app/rainbow-trail/idYOUR_APP_STORE_ID", "Try it now.", null, "I like this game for iOS.");
									if(postDone)
										needFacebookPost = false;
								}
							}
						}
						break;
					// exit state
					case EXIT_STATE:
						// The title script stops as the main menu exits. The target comes from
						// loopNewState. If it matches none of the three, loopMainState stays
						// MAIN_STATE and the menu simply re-enters.
						titleScript.enabled = false;
						if(loopNewState == WORLDS_STATE) loopMainState = WORLDS_STATE;
						else if(loopNewState == STORE_STATE) loopMainState = STORE_STATE;
						else if(loopNewState == OPTIONS_STATE) loopMainState = OPTIONS_STATE;
						loopSubState = ENTER_STATE;
                        loopPrevState = MAIN_STATE;
                        loopNewState = NONE;
						break;
					default:
						break;
				}
                break;
			// options state
			case OPTIONS_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// Options has no entry work, so it moves straight to UPDATE_STATE on its
						// first frame.
						loopSubState = UPDATE_STATE;
						break;
					// update state
					case UPDATE_STATE:
						if(eventButtonMusic) {
							// The music toggle is ignored while AudioManager.fadeState is not
							// NONE, as well as while the camera moves. enableMusic uses 1 for on
							// and 0 for off, and the new value is persisted under "musicOn".
							if(camScript.camState == CameraHandler.IDLE && AudioManager.fadeState == AudioManager.NONE) {
								if(enableMusic == 1) {
									enableMusic = 0;
									buttonMusicRenderer.material.mainTexture = buttonMusicOffTex;
									AudioManager.StopMusic();
								}
								else {
									enableMusic = 1;
									buttonMusicRenderer.material.mainTexture = buttonMusicOnTex;
									AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
								}
		                        buttonMusicScript.buttonPressed();
								AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								PlayerPrefs.SetInt("musicOn", enableMusic);
							}
						}
                        else if(eventButtonSound) {
                            if(camScript.camState == CameraHandler.IDLE) {
                                // The sound toggle only flips enableSound and the button texture.
                                // The click sound is played after the flip, and the new value is
                                // stored under "soundOn".
                                if(enableSound == 1) {
                                    enableSound = 0;
                                    buttonSoundRenderer.material.mainTexture = buttonSoundOffTex;
                                }
                                else {
                                    enableSound = 1;
                                    buttonSoundRenderer.material.mainTexture = buttonSoundOnTex;
                                }
                                buttonSoundScript.buttonPressed();
                                AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								PlayerPrefs.SetInt("soundOn", enableSound);
                            }
						}
						else if(eventButtonHowTo) {
							if(camScript.camState == CameraHandler.IDLE) {
								// Turning the how-to option off marks every entry of
								// howToTextsNeededList SHOWN, and turning it on marks them all
								// NOT_SHOWN. Each entry is persisted under a 1-based key, so index
								// 0 writes "howTo1-show" and index 4 writes "howTo5-show".
								if(enableHowToPlay == 1) {
									enableHowToPlay = 0;
									buttonHowToRenderer.material.mainTexture = buttonHowToOffTex;
									for(int i = 0; i < howToTextsNeededList.Length; i++) {
										howToTextsNeededList[i] = HowToManager.SHOWN;
										PlayerPrefs.SetInt("howTo" + (i + 1) + "-show", HowToManager.SHOWN);
									}
								}
								else {
									enableHowToPlay = 1;
									buttonHowToRenderer.material.mainTexture = buttonHowToOnTex;
									for(int i = 0; i < howToTextsNeededList.Length; i++) {
										howToTextsNeededList[i] = HowToManager.NOT_SHOWN;
										PlayerPrefs.SetInt("howTo" + (i + 1) + "-show", HowToManager.NOT_SHOWN);
									}
								}
                                buttonHowToScript.buttonPressed();
                                AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
                                PlayerPrefs.SetInt("howToOn", enableHowToPlay);
							}
						}
                        else if(eventButtonClear) {
                            if(camScript.camState == CameraHandler.IDLE) {
                                // On Android a confirmation alert is shown, and its answer is not
                                // handled here. Desktop clears the data immediately, and iOS does
                                // nothing.
                                if (devicePlatform == PLATFORM_ANDROID) {
                                    EtceteraAndroid.showAlert("Clear Data", "Do you really want to clear all the game's data?", "Clear", "Cancel");
                                }
                                else if (devicePlatform == PLATFORM_IOS) {
                                }
                                else if (devicePlatform == PLATFORM_DESKTOP) {
                                    ClearUserData();
                                }
                            }
                        }
                        else if(eventButtonBack3 || Input.GetKeyDown(KeyCode.Escape)) {
                            if(camScript.camState == CameraHandler.IDLE) {
                            	if(eventButtonBack3) {
                                	buttonBack3Script.buttonPressed();
	                                AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
							}
                                loopSubState = EXIT_STATE;
                                loopNewState = MAIN_STATE;
                            }
						}
						break;
					// exit state
					case EXIT_STATE:
						// Only MAIN_STATE is committed as a target. Any other loopNewState leaves
						// options re-entering itself with loopPrevState set to OPTIONS_STATE.
						if(loopNewState == MAIN_STATE) loopMainState = MAIN_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = OPTIONS_STATE;
						loopNewState = NONE;
						break;
					default:
						break;
				}
                break;
			// store state
			case STORE_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// The store also has no entry work.
						loopSubState = UPDATE_STATE;
						break;
					// update state
					case UPDATE_STATE:
						// The store reacts only to its back button or Escape, and both return to
						// the main menu once the camera is idle.
						if(eventButtonBack4 || Input.GetKeyDown(KeyCode.Escape)) {
							if(camScript.camState == CameraHandler.IDLE) {
								if(eventButtonBack4) {
									buttonBack4Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								}
								loopSubState = EXIT_STATE;
								loopNewState = MAIN_STATE;
							}
						}
						break;
					// exit state
					case EXIT_STATE:
						// As with options, only MAIN_STATE is committed as a target.
						if(loopNewState == MAIN_STATE) loopMainState = MAIN_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = STORE_STATE;
						loopNewState = NONE;
						break;
					default:
						break;
				}
                break;
			// worlds state
			case WORLDS_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// The left arrow is shown only past the first world, and the right arrow
						// only before the last. The last index is worldsSnapTexList.Length - 1.
						if(currentWorldSnapshot > 0) buttonArrowLXScript.Init();
						else buttonArrowLXScript.Clear();
						if(currentWorldSnapshot < worldsSnapTexList.Length - 1) buttonArrowRXScript.Init();
						else buttonArrowRXScript.Clear();
						UpdateMenuUIWorldsPadlock();
						UpdateMenuUIWorldsStarsCollected();
						// On Android builds where neither isAmazonVersion nor isSamsungVersion is
						// set, and the device is online, askForReview is called on every entry to
						// the worlds screen. The arguments passed decide whether the plugin
						// actually prompts.
						if(devicePlatform == PLATFORM_ANDROID) {
							if(Application.internetReachability != NetworkReachability.NotReachable) {
								if(!isAmazonVersion && !isSamsungVersion)
									EtceteraAndroid.askForReview(4, 0, 1, "Rate Rainbow Trail!", "Support this game by reviewing it on the Android Market. Check also our other great games! Thanks.", "com.CyroLin.RainbowTrail");
							}
						}
						else if(devicePlatform == PLATFORM_IOS) {
							if(Application.internetReachability != NetworkReachability.NotReachable) {
							}
						}
						loopSubState = UPDATE_STATE;
						break;
					// update state
					case UPDATE_STATE:
						if(eventButtonBack1 || Input.GetKeyDown(KeyCode.Escape)) {
							if(camScript.camState == CameraHandler.IDLE) {
								if(eventButtonBack1) {
									buttonBack1Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								}
								loopSubState = EXIT_STATE;
								loopNewState = MAIN_STATE;
							}
						}
						else if(eventButtonWorldSnap) {
							if(camScript.camState == CameraHandler.IDLE) {
								// Only a world whose worldsUnlockedList entry is non-zero opens
								// its stage list. Pressing a locked world does nothing, with no
								// sound.
								if(worldsUnlockedList[currentWorldSnapshot] != 0) {
									buttonWorldSnapScript.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
									loopSubState = EXIT_STATE;
									loopNewState = STAGES_STATE;
								}
							}
						}
						else if(eventButtonArrowRX) {
							if(camScript.camState == CameraHandler.IDLE) {
								// At the last world, the press returns from Update at once.
								// Everything later in this frame, including the arrow re-show
								// check, is skipped.
								if(currentWorldSnapshot < worldsSnapTexList.Length - 1) AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								else return;
								// The index steps right and is clamped at the last index, and
								// reaching it hides the right arrow. Example: with 6 textures, 4
								// becomes 5, which equals Length - 1, so the right arrow is
								// cleared.
								currentWorldSnapshot = currentWorldSnapshot + 1;
								if(currentWorldSnapshot >= worldsSnapTexList.Length - 1) {
									currentWorldSnapshot = worldsSnapTexList.Length - 1;
									if(buttonArrowRXScript.enabled) {
										buttonArrowRXScript.Clear();
									}
								}
								buttonWorldSnapRenderer.material.mainTexture = worldsSnapTexList[currentWorldSnapshot];
								UpdateMenuUIWorldsPadlock();
								UpdateMenuUIWorldsStarsCollected();
								// Labels are hard-coded for indices 0 to 5. Any other index keeps
								// the previous labels while the texture still changes.
								if(currentWorldSnapshot == 0) {
									textWorldNumber.text = "World-1";
									textWorldName.text = "Dark Hills";
								}
								else if(currentWorldSnapshot == 1) {
									textWorldNumber.text = "World-2";
									textWorldName.text = "Spectral Ocean";
								}
								else if(currentWorldSnapshot == 2) {
									textWorldNumber.text = "World-3";
									textWorldName.text = "Black Jungle";
								}
								else if(currentWorldSnapshot == 3) {
									textWorldNumber.text = "World-4";
									textWorldName.text = "Cold Desert";
								}
								else if(currentWorldSnapshot == 4) {
									textWorldNumber.text = "World-5";
									textWorldName.text = "Winter Peaks";
								}
								else if(currentWorldSnapshot == 5) {
									textWorldNumber.text = "World-6";
									textWorldName.text = "Beyond Earth";
								}
							}
						}
						else if(eventButtonArrowLX) {
							if(camScript.camState == CameraHandler.IDLE) {
								// This mirrors the right arrow. At index 0 the press returns from
								// Update immediately, and stepping down to 0 hides the left arrow.
								if(currentWorldSnapshot > 0) AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								else return;
								currentWorldSnapshot = currentWorldSnapshot - 1;
								if(currentWorldSnapshot <= 0) {
									currentWorldSnapshot = 0;
									if(buttonArrowLXScript.enabled) {
										buttonArrowLXScript.Clear();
									}
								}
								buttonWorldSnapRenderer.material.mainTexture = worldsSnapTexList[currentWorldSnapshot];
								UpdateMenuUIWorldsPadlock();
								UpdateMenuUIWorldsStarsCollected();
								if(currentWorldSnapshot == 0) {
									textWorldNumber.text = "World-1";
									textWorldName.text = "Dark Hills";
								}
								else if(currentWorldSnapshot == 1) {
									textWorldNumber.text = "World-2";
									textWorldName.text = "Spectral Ocean";
								}
								else if(currentWorldSnapshot == 2) {
									textWorldNumber.text = "World-3";
									textWorldName.text = "Black Jungle";
								}
								else if(currentWorldSnapshot == 3) {
									textWorldNumber.text = "World-4";
									textWorldName.text = "Cold Desert";
								}
								else if(currentWorldSnapshot == 4) {
									textWorldNumber.text = "World-5";
									textWorldName.text = "Winter Peaks";
								}
								else if(currentWorldSnapshot == 5) {
									textWorldNumber.text = "World-6";
									textWorldName.text = "Beyond Earth";
								}
							}
						}
						// A hidden arrow comes back only after the opposite arrow has moved away
						// from its eXPos. The left arrow needs the right arrow's x at least 0.14
						// below its eXPos, and the right arrow needs the left arrow at least 0.14
						// above its eXPos. Only one of the two is tested per frame because of the
						// else.
						if(currentWorldSnapshot > 0 && !buttonArrowLXScript.enabled && buttonArrowRXTransform.position.x <= buttonArrowRXScript.eXPos - 0.14f) {
							buttonArrowLXScript.Init();
						}
						else if(currentWorldSnapshot < worldsSnapTexList.Length - 1 && !buttonArrowRXScript.enabled) {
							if(buttonArrowLXTransform.position.x >= buttonArrowLXScript.eXPos + 0.14f) buttonArrowRXScript.Init();
						}
						break;
					// exit state
					case EXIT_STATE:
						// Leaving for the main menu clears currentWorld. Leaving for stages stores
						// the world 1-based, so snapshot 2 becomes world 3, and the stage buttons
						// are renumbered before the screen enters.
						if(loopNewState == MAIN_STATE) {
							loopMainState = MAIN_STATE;
							StageHandler.currentWorld = StageHandler.NONE;
						}
						else if(loopNewState == STAGES_STATE) {
							loopMainState = STAGES_STATE;
							StageHandler.currentWorld = currentWorldSnapshot + 1;
							UpdateMenuUIStagesNumbers();
						}
						loopSubState = ENTER_STATE;
						loopPrevState = WORLDS_STATE;
						loopNewState = NONE;
						break;
					default:
						break;
				}
                break;
			// stages state
			case STAGES_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// Stage locks and stars are refreshed on every entry. Social gaming data
						// is aligned only while connected.
						UpdateMenuUIStagesUnlocked();
						UpdateMenuUIStagesStars();
						if(SocialGaming.state == SocialGaming.CONNECTED)
							AlignSocialGamingData();
						loopSubState = UPDATE_STATE;
						break;
					// update state
					case UPDATE_STATE:
						if(eventButtonBack2 || Input.GetKeyDown(KeyCode.Escape)) {
							// After a stage has been chosen, loopNewState is INGAME_STATE while
							// the screen is still in UPDATE_STATE. Every input on this screen is
							// then ignored, so the black fade below cannot be interrupted or
							// retargeted.
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE) {
								if(eventButtonBack2) {
									buttonBack2Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
								}
								loopSubState = EXIT_STATE;
								loopNewState = WORLDS_STATE;
							}
						}
						else if(eventButtonStage01) {
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE) {
								// stagesUnlockedList holds 8 entries per world in order, so stage
								// k of world w sits at index w*8 - 9 + k. Example: world 2, stage
								// 1 is 16 - 8 = 8. A value of at least 1 means playable, and
								// currentStage is set to the number within the world, 1 to 8.
								if(stagesUnlockedList[StageHandler.currentWorld * 8 - 8] >= 1) {
									buttonStage01Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                // Menu music stops when a stage is chosen. In-game music
	                                // starts in the in-game enter phase.
	                                AudioManager.StopMusic();
									StageHandler.currentStage = 1;
									loopNewState = INGAME_STATE;
								}
							}
						}
						else if(eventButtonStage02) {
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE) {
								if(stagesUnlockedList[StageHandler.currentWorld * 8 - 7] >= 1) {
									buttonStage02Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                AudioManager.StopMusic();
									StageHandler.currentStage = 2;
									loopNewState = INGAME_STATE;
								}
							}
						}
						else if(eventButtonStage03) {
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE) {
								if(stagesUnlockedList[StageHandler.currentWorld * 8 - 6] >= 1) {
									buttonStage03Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                AudioManager.StopMusic();
									StageHandler.currentStage = 3;
									loopNewState = INGAME_STATE;
								}
							}
						}
						else if(eventButtonStage04) {
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE) {
								if(stagesUnlockedList[StageHandler.currentWorld * 8 - 5] >= 1) {
									buttonStage04Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                AudioManager.StopMusic();
									StageHandler.currentStage = 4;
									loopNewState = INGAME_STATE;
								}
							}
						}
						else if(eventButtonStage05) {
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE) {
								if(stagesUnlockedList[StageHandler.currentWorld * 8 - 4] >= 1) {
									buttonStage05Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                AudioManager.StopMusic();
									StageHandler.currentStage = 5;
									loopNewState = INGAME_STATE;
								}
							}
						}
						else if(eventButtonStage06) {
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE) {
								if(stagesUnlockedList[StageHandler.currentWorld * 8 - 3] >= 1) {
									buttonStage06Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                AudioManager.StopMusic();
									StageHandler.currentStage = 6;
									loopNewState = INGAME_STATE;
								}
							}
						}
						else if(eventButtonStage07) {
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE) {
								if(stagesUnlockedList[StageHandler.currentWorld * 8 - 2] >= 1) {
									buttonStage07Script.buttonPressed();
									AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                                AudioManager.StopMusic();
									StageHandler.currentStage = 7;
									loopNewState = INGAME_STATE;
								}
							}
						}
						else if(eventButtonStage08) {
							// Stage 8 folds the unlock check into the same condition, with index
							// w*8 - 1 as the last slot of world w.
							if(camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE && stagesUnlockedList[StageHandler.currentWorld * 8 - 1] >= 1) {
								buttonStage08Script.buttonPressed();
								AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
	                            AudioManager.StopMusic();
								StageHandler.currentStage = 8;
								loopNewState = INGAME_STATE;
							}
						}
						// fade
						if(loopNewState == INGAME_STATE) {
							Color bgBlackRendererColor05 = bgBlackRenderer.material.color;
							bgBlackRendererColor05.a = bgBlackRenderer.material.color.a + dt * 0.5f;
							bgBlackRenderer.material.color = bgBlackRendererColor05;
							if(bgBlackRenderer.material.color.a >= 1) {
								needInGameFadeIn = true;
								Color bgBlackRendererColor06 = bgBlackRenderer.material.color;
								bgBlackRendererColor06.a = 1;
								bgBlackRenderer.material.color = bgBlackRendererColor06;
								textLoading.enabled = true;
								ActivateUI(false, true);
								shootingStarGeneratorScript.Clear();
								loopSubState = EXIT_STATE;
							}
						}
						break;
					// exit state
					case EXIT_STATE:
						// Going back to worlds clears currentStage. Going in-game clears both
						// arrows, unloads menu assets, frees memory and loads in-game assets, in
						// that order, while the screen is fully black.
						if(loopNewState == WORLDS_STATE) {
							loopMainState = WORLDS_STATE;
							StageHandler.currentStage = StageHandler.NONE;
						}
						else if(loopNewState == INGAME_STATE) {
							loopMainState = INGAME_STATE;
							buttonArrowLXScript.Clear();
							buttonArrowRXScript.Clear();
							UnloadMenuAssets();
							Resources.UnloadUnusedAssets();
							System.GC.Collect();
							LoadInGameAssets();
						}
						loopSubState = ENTER_STATE;
						loopPrevState = STAGES_STATE;
						loopNewState = NONE;
						break;
					default:
						break;
				}
				break;
			// in-game state
			case INGAME_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// A fresh stage (stageState NONE) is initialised. A stage still UPDATING
						// means a resume from pause, which only re-enables the HUD and music. For
						// any other stageState the screen stays in ENTER_STATE and repeats this
						// check each frame.
						if(StageHandler.stageState == StageHandler.NONE) {
							// stage things
							if(loopPrevState == STAGES_STATE) stageScript.Init(true);
							else stageScript.Init(false);
							// audio
							AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
							// texts or buttons management
							textLevelCounter.text = "." + StageHandler.currentStage;
							// textLevelCounter shows "." followed by currentStage, so stage 3
							// reads ".3". The shoot counter starts at "x 0" in red at its start
							// scale.
							textShootCounter.text = "x 0";
							textShootCounter.material.color = new Color(1, 0, 0);
							textShootCounter.transform.localScale = new Vector3(TextShootCounterHandler.START_X_SCALE, TextShootCounterHandler.START_Y_SCALE, 1);
							// -1 forces the shoot counter block below to refresh on the first
							// update, since the clamped value it compares with is never negative.
							lastShootCounterValue = -1;
							// texts or buttons active or not
							textLevel.enabled = true;
							textLevelCounter.enabled = true;
							textLoading.enabled = false;
							textShootCounter.enabled = true;
                            buttonPauseRenderer.enabled = true;
                            buttonPauseCollider.enabled = true;
							// finally
							if(devicePlatform == PLATFORM_IOS && SocialGaming.state == SocialGaming.CONNECTED && currentAchievementIndex != -1) {
								eCupRenderer.enabled = false;
								textCurrentUnlockedAchievement.enabled = false;
								achievementsUnlocked[currentAchievementIndex] = false;
								timer4 = -1;
								currentAchievementIndex = -1;
							}
                            // During play, hideBanner is called with true. The sub-menu enter
                            // phases call it with false.
                            if(devicePlatform == PLATFORM_ANDROID && isBannerCreated) AdMobAndroid.hideBanner(true);
                            else if(devicePlatform == PLATFORM_IOS && isBannerCreated) {}
                            // From stage select, the mobile sleep timeout is set to 0, and
                            // needInGameFadeIn is already set by the stage fade. From a sub-menu,
                            // needInGameFadeIn is set here so the black overlay those screens
                            // raised is faded away.
                            if(loopPrevState == STAGES_STATE) {
                                if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID) Screen.sleepTimeout = 0;
                            }
                            else if(loopPrevState == PAUSE_STATE || loopPrevState == GAMEOVER_STATE || loopPrevState == STAGECLEAR_STATE) needInGameFadeIn = true;
							loopSubState = UPDATE_STATE;
						}
						else if(StageHandler.stageState == StageHandler.UPDATING) {
                            // audio
                            AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
							// texts or buttons active or not
							textLevel.enabled = true;
							textLevelCounter.enabled = true;
							// The combo texts get back the visibility that the exit phase saved in
							// needTextCombo.
							textCombo.enabled = needTextCombo;
							textCombo2.enabled = needTextCombo;
							textShootCounter.enabled = true;
                            buttonPauseRenderer.enabled = true;
                            buttonPauseCollider.enabled = true;
							// finally
							if(devicePlatform == PLATFORM_IOS && SocialGaming.state == SocialGaming.CONNECTED && currentAchievementIndex != -1) {
								eCupRenderer.enabled = true;
								textCurrentUnlockedAchievement.enabled = true;
							}
                            if(devicePlatform == PLATFORM_ANDROID && isBannerCreated) AdMobAndroid.hideBanner(true);
                            else if(devicePlatform == PLATFORM_IOS && isBannerCreated) {}
							loopSubState = UPDATE_STATE;
						}
						break;
					// update state
					case UPDATE_STATE:
						// Checks run in priority order: the black fade-in, then game over, then
						// stage clear, then pause, the how-to pause and the shoot counter. A game
						// over that arrives during the fade waits until it ends.
						if(needInGameFadeIn) {
							Color bgBlackRendererColor07 = bgBlackRenderer.material.color;
							// The overlay fades out at 0.75 per second, so about 1.33 seconds from
							// fully black. At 0 its renderer is disabled, so later fades must
							// enable it again first.
							bgBlackRendererColor07.a = bgBlackRenderer.material.color.a - dt * 0.75f;
							bgBlackRenderer.material.color = bgBlackRendererColor07;
							if(bgBlackRenderer.material.color.a <= 0) {
								needInGameFadeIn = false;
								bgBlackRenderer.enabled = false;
								Color bgBlackRendererColor08 = bgBlackRenderer.material.color;
								bgBlackRendererColor08.a = 0;
								bgBlackRenderer.material.color = bgBlackRendererColor08;
							}
						}
						else
						if(needGameoverState) {
							// Game over stops the music at once. Stage clear below leaves it
							// playing.
							loopSubState = EXIT_STATE;
							loopNewState = GAMEOVER_STATE;
							AudioManager.StopMusic();
						}
						else
						if(needStageclearState) {
							// The Next Stage button is made available only while currentStage is
							// below STAGES_COUNT.
							if(StageHandler.currentStage < StageHandler.STAGES_COUNT) isNextStageAvailable = true;
							else isNextStageAvailable = false;
							loopSubState = EXIT_STATE;
							loopNewState = STAGECLEAR_STATE;
						}
						else {
                            // Pause cannot start during the how-to pause, because gameInPause is
                            // true then. needPauseState is forced true here and stays true until
                            // the pause screen's exit phase clears it, and the black fade there is
                            // held back while it is set.
                            if(!gameInPause && (needPauseState || eventButtonPause || Input.GetKeyDown(KeyCode.Escape))) {
                                if(!needPauseState) needPauseState = true;
                                if(eventButtonPause) buttonPauseScript.buttonPressed();
							    loopSubState = EXIT_STATE;
							    loopNewState = PAUSE_STATE;
							    AudioManager.PauseMusic();
							}
							else {
	                            // Resume2 ends the how-to pause by restoring timeScale 1 and the
	                            // HUD. Starting the how-to pause freezes time, saves the combo
	                            // visibility in needTextCombo and swaps the pause button for
	                            // Resume2.
	                            if(eventButtonResume2 && gameInPause == true) {
									howToScript.Clear();
	                                gameInPause = false;
	                                Time.timeScale = 1;
	                                textCombo.enabled = needTextCombo;
	                                textCombo2.enabled = needTextCombo;
	                                textShootCounter.enabled = true;
	                                buttonResume2Renderer.enabled = false;
	                                buttonResume2Collider.enabled = false;
	                                buttonPauseRenderer.enabled = true;
	                                buttonPauseCollider.enabled = true;
	                            }
	                            else if(needHowToPlayPause && !gameInPause) {
	                                howToScript.Init();
	                                needHowToPlayPause = false;
	                                gameInPause = true;
	                                Time.timeScale = 0;
	                                needTextCombo = textCombo.enabled;
	                                textCombo.enabled = false;
	                                textCombo2.enabled = false;
	                                textShootCounter.enabled = false;
	                                buttonResume2Renderer.enabled = true;
	                                buttonResume2Collider.enabled = true;
	                                buttonPauseRenderer.enabled = false;
	                                buttonPauseCollider.enabled = false;
	                            }
								// Remaining shots are maxCometsOnScreen minus
								// currentCometsOnScreen, floored at 0. Example: 5 and 3 give 2,
								// which is shown in green, while 1 is yellow and 0 is red. The
								// text is only redrawn on a change, and
								// textShootCounterScript.Init runs when the previous value was 0
								// or the -1 start value.
								int currentShootCounterValue = CannonHandler.maxCometsOnScreen - CannonHandler.currentCometsOnScreen;
								if(currentShootCounterValue < 0) currentShootCounterValue = 0;
								if(currentShootCounterValue != lastShootCounterValue) {
									if(lastShootCounterValue <= 0) textShootCounterScript.Init();
									lastShootCounterValue = currentShootCounterValue;
									if(lastShootCounterValue == 0) textShootCounter.material.color = new Color(1, 0, 0);
									else if(lastShootCounterValue == 1) textShootCounter.material.color = new Color(1, 1, 0);
									else textShootCounter.material.color = new Color(0, 1, 0);
									textShootCounter.text = "x " + currentShootCounterValue;
								}
							}
						}
						// social gaming updates
						if(SocialGaming.state == SocialGaming.CONNECTED)
							SocialGaming.UpdateSocialGaming();
						// timer4 equal to -1 means no achievement banner is showing. When idle,
						// the lowest-index true entry of achievementsUnlocked is shown. Scaled dt
						// accumulates until 3.5 seconds, then the banner hides, the entry is
						// cleared and the next one is picked on the following frame.
						if(devicePlatform == PLATFORM_IOS && SocialGaming.state == SocialGaming.CONNECTED) {
							if(timer4 != -1) timer4 = timer4 + dt;
							if(timer4 == -1 && currentAchievementIndex == -1) {
								string unlockAchievementName = null;
								// Names are hard-coded for indices 0 to 21. Entries beyond that
								// are never picked, and unlockAchievementName stays null if none
								// is pending.
								if(achievementsUnlocked[0]) { unlockAchievementName = "Energy Novice"; currentAchievementIndex = 0; }
								else if(achievementsUnlocked[1]) { unlockAchievementName = "Energy Advance"; currentAchievementIndex = 1; }
								else if(achievementsUnlocked[2]) { unlockAchievementName = "Energy Expert"; currentAchievementIndex = 2;	}
								else if(achievementsUnlocked[3]) { unlockAchievementName = "Energy Master"; currentAchievementIndex = 3; }
								else if(achievementsUnlocked[4]) { unlockAchievementName = "Energy God"; currentAchievementIndex = 4; }
								else if(achievementsUnlocked[5]) { unlockAchievementName = "Energy Combo Novice"; currentAchievementIndex = 5; }
								else if(achievementsUnlocked[6]) { unlockAchievementName = "Energy Combo Advance"; currentAchievementIndex = 6; }
								else if(achievementsUnlocked[7]) { unlockAchievementName = "Energy Combo Expert"; currentAchievementIndex = 7; }
								else if(achievementsUnlocked[8]) { unlockAchievementName = "Energy Combo Master"; currentAchievementIndex = 8; }
								else if(achievementsUnlocked[9]) { unlockAchievementName = "Energy Combo God"; currentAchievementIndex = 9; }
								else if(achievementsUnlocked[10]) { unlockAchievementName = "Dark Hills Complete"; currentAchievementIndex = 10; }
								else if(achievementsUnlocked[11]) { unlockAchievementName = "Spectral Ocean Complete"; currentAchievementIndex = 11; }
								else if(achievementsUnlocked[12]) { unlockAchievementName = "Black Jungle Complete"; currentAchievementIndex = 12; }
								else if(achievementsUnlocked[13]) { unlockAchievementName = "Cold Desert Complete"; currentAchievementIndex = 13; }
								else if(achievementsUnlocked[14]) { unlockAchievementName = "Winter Peaks Complete"; currentAchievementIndex = 14; }
								else if(achievementsUnlocked[15]) { unlockAchievementName = "Beyond Earth Complete"; currentAchievementIndex = 15; }
								else if(achievementsUnlocked[16]) { unlockAchievementName = "Dark Hills Perfect"; currentAchievementIndex = 16; }
								else if(achievementsUnlocked[17]) { unlockAchievementName = "Spectral Ocean Perfect"; currentAchievementIndex = 17; }
								else if(achievementsUnlocked[18]) { unlockAchievementName = "Black Jungle Perfect"; currentAchievementIndex = 18; }
								else if(achievementsUnlocked[19]) { unlockAchievementName = "Cold Desert Perfect"; currentAchievementIndex = 19; }
								else if(achievementsUnlocked[20]) { unlockAchievementName = "Winter Peaks Perfect"; currentAchievementIndex = 20; }
								else if(achievementsUnlocked[21]) { unlockAchievementName = "Beyond Earth Perfect"; currentAchievementIndex = 21; }
								if(currentAchievementIndex != -1) {
									timer4 = 0;
									eCupRenderer.enabled = true;
									textCurrentUnlockedAchievement.enabled = true;
									textCurrentUnlockedAchievement.text = unlockAchievementName;
								}
							}
							else if(timer4 >= 3.5f) {
								eCupRenderer.enabled = false;
								textCurrentUnlockedAchievement.enabled = false;
								achievementsUnlocked[currentAchievementIndex] = false;
								timer4 = -1;
								currentAchievementIndex = -1;
							}
						}
						break;
					// exit state
					case EXIT_STATE:
                        // texts or buttons active or not
						textLevel.enabled = false;
						textLevelCounter.enabled = false;
						needTextCombo = textCombo.enabled;
						textCombo.enabled = false;
						textCombo2.enabled = false;
						textShootCounter.enabled = false;
                        buttonPauseRenderer.enabled = false;
                        buttonPauseCollider.enabled = false;
						// finally
						if(devicePlatform == PLATFORM_IOS && SocialGaming.state == SocialGaming.CONNECTED) {
							eCupRenderer.enabled = false;
							textCurrentUnlockedAchievement.enabled = false;
						}
						// Only pause, game over and stage clear are committed as targets. Any
						// other value re-enters the in-game screen.
						if(loopNewState == PAUSE_STATE) loopMainState = PAUSE_STATE;
						else if(loopNewState == GAMEOVER_STATE) loopMainState = GAMEOVER_STATE;
						else if(loopNewState == STAGECLEAR_STATE) loopMainState = STAGECLEAR_STATE;
						loopSubState = ENTER_STATE;
						loopPrevState = INGAME_STATE;
						loopNewState = NONE;
						break;
					default:
						break;
				}
                break;
			// pause state
			case PAUSE_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// ShowInGameSubMenu is polled every frame until it returns true. Only then
						// is the game frozen with timeScale 0 and the banner call made with false.
						if(ShowInGameSubMenu()) {
	                        gameInPause = true;
	                        Time.timeScale = 0;
                            if(devicePlatform == PLATFORM_ANDROID && isBannerCreated) AdMobAndroid.hideBanner(false);
                            else if(devicePlatform == PLATFORM_IOS && isBannerCreated) {}
                            loopSubState = UPDATE_STATE;
						}
						break;
					// update state
					case UPDATE_STATE:
                        // Escape resumes just like the Resume button. timeScale returns to 1
                        // before the exit phase so that dt-driven fades there advance.
                        if(eventButtonResume || Input.GetKeyDown(KeyCode.Escape)) {
                            gameInPause = false;
                            Time.timeScale = 1;
                            if(eventButtonResume) buttonResumeScript.buttonPressed();
							loopSubState = EXIT_STATE;
							loopNewState = INGAME_STATE;
						}
						else if(eventButtonMenu) {
							// Going to the menu clears the world and stage and stops the music.
							// The exit phase below starts menu music once the screen is black.
							gameInPause = false;
							Time.timeScale = 1;
							buttonMenuScript.buttonPressed();
							stageScript.Clear();
							StageHandler.currentWorld = StageHandler.NONE;
							StageHandler.currentStage = StageHandler.NONE;
							AudioManager.StopMusic();
							loopSubState = EXIT_STATE;
							loopNewState = MAIN_STATE;
						}
						else if(eventButtonRetry) {
							gameInPause = false;
							Time.timeScale = 1;
							buttonRetryScript.buttonPressed();
							stageScript.Clear();
							// This subtracts 8 stages for every world before the current one.
							// Example: currentStage 19 in world 3 gives 3, and in world 1 the
							// value is unchanged.
							StageHandler.currentStage = StageHandler.currentStage - 8 * (StageHandler.currentWorld - 1);
							AudioManager.StopMusic();
							loopSubState = EXIT_STATE;
							loopNewState = INGAME_STATE;
						}
						if(SocialGaming.state == SocialGaming.CONNECTED)
							SocialGaming.UpdateSocialGaming();
						break;
					// exit state
					case EXIT_STATE:
						// HideInGameSubMenu is polled each frame. When it returns true and the
						// stage is still UPDATING, the screen returns straight to the in-game
						// enter phase without a fade. If the stage is not UPDATING, the black
						// overlay renderer is enabled instead.
						if(HideInGameSubMenu()) {
							needPauseState = false;
							if(StageHandler.stageState == StageHandler.UPDATING) {
								if(loopNewState == INGAME_STATE) loopMainState = INGAME_STATE;
								loopSubState = ENTER_STATE;
						        loopPrevState = PAUSE_STATE;
						        loopNewState = NONE;
							}
							else {
								bgBlackRenderer.enabled = true;
							}
						}
						else {
							// On frames where the sub-menu is not yet reported hidden and
							// needPauseState has been cleared, the overlay fades in at 0.5 per
							// second. Loading text appears above 0.8, and an overshoot is clamped
							// to exactly 1.
							if(!needPauseState) {
							Color bgBlackRendererColor09 = bgBlackRenderer.material.color;
							bgBlackRendererColor09.a = bgBlackRenderer.material.color.a + dt * 0.5f;
							bgBlackRenderer.material.color = bgBlackRendererColor09;
							if(bgBlackRenderer.material.color.a > 1) {
								Color bgBlackRendererColor10 = bgBlackRenderer.material.color;
								bgBlackRendererColor10.a = 1;
								bgBlackRenderer.material.color = bgBlackRendererColor10;
								textLoading.enabled = true;
							}
							else if(bgBlackRenderer.material.color.a > 0.8f)
								textLoading.enabled = true;
							// The transition waits until stageState equals NONE and alpha is
							// exactly 1. The clamp above makes that equality reachable.
							if(StageHandler.stageState == NONE) {
								if(bgBlackRenderer.material.color.a == 1) {
									// Going to the menu clears the camera and the stage, sets the
									// mobile sleep timeout to 1 and swaps in-game assets for menu
									// assets before starting menu music. The main menu's enter
									// phase then fades the black out, because loopPrevState is
									// PAUSE_STATE.
									if(loopNewState == MAIN_STATE) {
										loopMainState = MAIN_STATE;
										camScript.Clear(false);
										stageScript.ClearFinal(true);
                                        if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID) Screen.sleepTimeout = 1;
										UnloadInGameAssets();
										Resources.UnloadUnusedAssets();
										System.GC.Collect();
										LoadMenuAssets();
										AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
									}
									else if(loopNewState == INGAME_STATE) {
										// A restart resets the camera and the stage but keeps the
										// in-game assets loaded. The in-game enter phase then
										// calls Init(false) and fades the black away.
										loopMainState = INGAME_STATE;
										camScript.Clear(true);
										stageScript.ClearFinal(false);
										Resources.UnloadUnusedAssets();
										System.GC.Collect();
									}
									loopSubState = ENTER_STATE;
									loopPrevState = PAUSE_STATE;
									loopNewState = NONE;
								}
							}
							}
						}
						break;
					default:
						break;
				}
                break;
			// game over state
			case GAMEOVER_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// Entering game over works like pause: it is polled until the sub-menu is
						// shown, then the game freezes and the banner call is made with false.
						if(ShowInGameSubMenu()) {
	                        gameInPause = true;
	                        Time.timeScale = 0;
                            if(devicePlatform == PLATFORM_ANDROID && isBannerCreated) AdMobAndroid.hideBanner(false);
                            else if(devicePlatform == PLATFORM_IOS && isBannerCreated) {}
                            loopSubState = UPDATE_STATE;
						}
						break;
					// update state
					case UPDATE_STATE:
						// Unlike pause, game over has no Escape handling and no StopMusic here,
						// since the music already stopped when game over began.
						if(eventButtonMenu) {
							gameInPause = false;
							Time.timeScale = 1;
							buttonMenuScript.buttonPressed();
							stageScript.Clear();
							StageHandler.currentWorld = StageHandler.NONE;
							StageHandler.currentStage = StageHandler.NONE;
							loopSubState = EXIT_STATE;
							loopNewState = MAIN_STATE;
						}
						else if(eventButtonRetry) {
							gameInPause = false;
							Time.timeScale = 1;
							buttonRetryScript.buttonPressed();
							stageScript.Clear();
							// This uses the same conversion to a stage within the world as the
							// pause retry: 19 in world 3 gives 3.
							StageHandler.currentStage = StageHandler.currentStage - 8 * (StageHandler.currentWorld - 1);
							loopSubState = EXIT_STATE;
							loopNewState = INGAME_STATE;
						}
						if(SocialGaming.state == SocialGaming.CONNECTED)
							SocialGaming.UpdateSocialGaming();
						break;
					// exit state
					case EXIT_STATE:
						// Once the sub-menu is hidden, needGameoverState is cleared and the
						// overlay is enabled. Later frames then run the fade branch, since the
						// flag is now false.
						if(HideInGameSubMenu()) {
							needGameoverState = false;
							bgBlackRenderer.enabled = true;
						}
						else {
							// The fade and transition match the pause exit, but loopPrevState
							// becomes GAMEOVER_STATE. The main menu and in-game enter phases both
							// treat that as a return from a sub-menu.
							if(!needGameoverState) {
							Color bgBlackRendererColor11 = bgBlackRenderer.material.color;
							bgBlackRendererColor11.a = bgBlackRenderer.material.color.a + dt * 0.5f;
							bgBlackRenderer.material.color = bgBlackRendererColor11;
							if(bgBlackRenderer.material.color.a > 1) {
								Color bgBlackRendererColor12 = bgBlackRenderer.material.color;
								bgBlackRendererColor12.a = 1;
								bgBlackRenderer.material.color = bgBlackRendererColor12;
								textLoading.enabled = true;
							}
							else if(bgBlackRenderer.material.color.a > 0.8f)
								textLoading.enabled = true;
							if(StageHandler.stageState == NONE) {
								if(bgBlackRenderer.material.color.a == 1) {
									if(loopNewState == MAIN_STATE) {
										loopMainState = MAIN_STATE;
										camScript.Clear(false);
										stageScript.ClearFinal(true);
                                        if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID) Screen.sleepTimeout = 1;
										UnloadInGameAssets();
										Resources.UnloadUnusedAssets();
										System.GC.Collect();
										LoadMenuAssets();
										AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
									}
									else if(loopNewState == INGAME_STATE) {
										loopMainState = INGAME_STATE;
										camScript.Clear(true);
										stageScript.ClearFinal(false);
										Resources.UnloadUnusedAssets();
										System.GC.Collect();
									}
									loopSubState = ENTER_STATE;
									loopPrevState = GAMEOVER_STATE;
									loopNewState = NONE;
								}
							}
							}
						}
						break;
					default:
						break;
				}
                break;
			// stage clear state
			case STAGECLEAR_STATE:
				switch (loopSubState) {
					// enter state
					case ENTER_STATE:
						// Entering stage clear works like pause and game over: the game freezes
						// once ShowInGameSubMenu reports true.
						if(ShowInGameSubMenu()) {
	                        gameInPause = true;
	                        Time.timeScale = 0;
                            if(devicePlatform == PLATFORM_ANDROID && isBannerCreated) AdMobAndroid.hideBanner(false);
                            else if(devicePlatform == PLATFORM_IOS && isBannerCreated) {}
                            loopSubState = UPDATE_STATE;
						}
						break;
					// update state
					case UPDATE_STATE:
						// The menu button does not stop the music here. The exit phase starts menu
						// music after the fade.
						if(eventButtonMenu) {
							gameInPause = false;
							Time.timeScale = 1;
							buttonMenuScript.buttonPressed();
							stageScript.Clear();
							StageHandler.currentWorld = StageHandler.NONE;
							StageHandler.currentStage = StageHandler.NONE;
							loopSubState = EXIT_STATE;
							loopNewState = MAIN_STATE;
						}
						else if(eventButtonRetry) {
							gameInPause = false;
							Time.timeScale = 1;
							buttonRetryScript.buttonPressed();
							stageScript.Clear();
							StageHandler.currentStage = StageHandler.currentStage - 8 * (StageHandler.currentWorld - 1);
							loopSubState = EXIT_STATE;
							loopNewState = INGAME_STATE;
						}
						else if(eventButtonNextStage && isNextStageAvailable) {
							gameInPause = false;
							Time.timeScale = 1;
							buttonNextStageScript.buttonPressed();
							stageScript.Clear();
							StageHandler.currentStage = StageHandler.currentStage - 8 * (StageHandler.currentWorld - 1);
							if(StageHandler.currentStage == 8) {
								StageHandler.currentWorld += 1;
								StageHandler.currentStage = 1;
							}
							else StageHandler.currentStage = StageHandler.currentStage + 1;
							loopSubState = EXIT_STATE;
							loopNewState = INGAME_STATE;
						}
						if(SocialGaming.state == SocialGaming.CONNECTED)
							SocialGaming.UpdateSocialGaming();
						break;
					// exit state
					case EXIT_STATE:
						// Once the sub-menu is hidden, both stage-clear flags are cleared, so a
						// later stage clear computes isNextStageAvailable afresh.
						if(HideInGameSubMenu()) {
							needStageclearState = false;
							isNextStageAvailable = false;
							bgBlackRenderer.enabled = true;
						}
						else {
							if(!needStageclearState) {
							Color bgBlackRendererColor13 = bgBlackRenderer.material.color;
							bgBlackRendererColor13.a = bgBlackRenderer.material.color.a + dt * 0.5f;
							bgBlackRenderer.material.color = bgBlackRendererColor13;
							if(bgBlackRenderer.material.color.a > 1) {
								Color bgBlackRendererColor14 = bgBlackRenderer.material.color;
								bgBlackRendererColor14.a = 1;
								bgBlackRenderer.material.color = bgBlackRendererColor14;
								textLoading.enabled = true;
							}
							else if(bgBlackRenderer.material.color.a > 0.8f)
								textLoading.enabled = true;
							// The fade and transition match the pause exit, with loopPrevState set
							// to STAGECLEAR_STATE.
							if(StageHandler.stageState == NONE) {
								if(bgBlackRenderer.material.color.a == 1) {
									if(loopNewState == MAIN_STATE) {
										loopMainState = MAIN_STATE;
										camScript.Clear(false);
										stageScript.ClearFinal(true);
                                        if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID) Screen.sleepTimeout = 1;
										UnloadInGameAssets();
										Resources.UnloadUnusedAssets();
										System.GC.Collect();
										LoadMenuAssets();
										AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
									}
									else if(loopNewState == INGAME_STATE) {
										loopMainState = INGAME_STATE;
										camScript.Clear(true);
										stageScript.ClearFinal(false);
										Resources.UnloadUnusedAssets();
										System.GC.Collect();
									}
									loopSubState = ENTER_STATE;
									loopPrevState = STAGECLEAR_STATE;
									loopNewState = NONE;
								}
							}
							}
						}
						break;
					default:
						break;
				}
                break;
            default:
				break;
        }
    }
}

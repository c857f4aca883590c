/*
 * Holds the fields of the LoopHandler component: static screen-state values and progress data
 * shared by every instance, plus per-instance references to the renderers, colliders, texts,
 * textures and helper scripts the menus and in-game screens use. Screen flow is tracked by two
 * statics, a main state and a phase within it, with previous and new state slots that start empty.
 * Public instance fields are serialized by Unity and set in the Inspector. Private references are
 * not serialized, so other parts of the class must fill them at runtime before use. Each of the 34
 * buttons has a parallel renderer, transform, collider and handler script, kept in the same order
 * in every block.
 */
using System;
using UnityEngine;
using Prime31;

[Serializable]
public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// PLATFORM_IOS has no initializer, so it holds 0, and the three platform codes are 0, 1 and 2.
	/// These are static fields, not constants, so code can reassign them and they cannot serve as
	/// switch case labels.
	/// </summary>
	public static int PLATFORM_ANDROID = 1;
	public static int PLATFORM_IOS;
	public static int PLATFORM_DESKTOP = 2;
	/// <summary>
	/// Width-over-height ratios are cut to two decimals, e.g. 16/9 = 1.777… is kept as 1.77 and 4/3
	/// = 1.333… as 1.33, so a ratio computed from real screen sizes will rarely equal these
	/// exactly.
	/// </summary>
	public static float SCREEN_AR_3_2 = 1.5f;
	public static float SCREEN_AR_4_3 = 1.33f;
	public static float SCREEN_AR_5_3 = 1.66f;
	public static float SCREEN_AR_5_3_B = 1.7f;
	public static float SCREEN_AR_16_9 = 1.77f;
	public static float SCREEN_AR_16_10 = 1.6f;
	public static float SCREEN_AR_9_5 = 1.8f;
	/// <summary>
	/// These are the main screen states. They are constants because Update switches on them. Each
	/// value must stay unique, because loopMainState holds exactly one of them.
	/// </summary>
	public const int MAIN_STATE = 1;
	public const int WORLDS_STATE = 2;
	public const int STAGES_STATE = 3;
	public const int INGAME_STATE = 4;
	public const int OPTIONS_STATE = 5;
	public const int STORE_STATE = 6;
	public const int PAUSE_STATE = 7;
	public const int GAMEOVER_STATE = 8;
	/// <summary>
	/// With SPLASH_STATE set to 0 below, the main states cover 0 through 9 with no gaps.
	/// </summary>
	public const int STAGECLEAR_STATE = 9;
	/// <summary>
	/// loopMainState below starts from it, so the loop begins on the splash screen.
	/// </summary>
	public const int SPLASH_STATE = 0;
	/// <summary>
	/// These are the phases within a screen state: ENTER is 0, UPDATE is 1 and EXIT is 2.
	/// loopSubState starts at ENTER so the first screen gets its entry step.
	/// </summary>
	public const int UPDATE_STATE = 1;
	public const int ENTER_STATE = 0;
	public const int EXIT_STATE = 2;
	/// <summary>
	/// SHOW_SUBMENU has no initializer, so it is 0, HIDE_SUBMENU is 1 and NONE is -1, which lies
	/// outside both these codes and every state constant.
	/// </summary>
	public static int SHOW_SUBMENU;
	public static int HIDE_SUBMENU = 1;
	public static int NONE = -1;
	/// <summary>
	/// As statics these belong to the type, not to a component, so every LoopHandler instance sees
	/// the same values and destroying the component does not reset them.
	/// </summary>
	public static int loopMainState = SPLASH_STATE;
	public static int loopSubState = ENTER_STATE;
	/// <summary>
	/// Both start at NONE (-1), a value no state constant uses, so they can be told apart from any
	/// real state.
	/// </summary>
	public static int loopPrevState = NONE;
	public static int loopNewState = NONE;
	/// <summary>
	/// Both stay 0 until assigned, as does deviceScreenAR.
	/// </summary>
	public static float xWidth;
	public static float yHeight;
	/// <summary>
	/// Starts at 0, which equals PLATFORM_IOS until code sets the real platform.
	/// </summary>
	public static int devicePlatform;
	public static float deviceScreenAR;
	public static bool gameInPause = false;
	public static bool needPauseState = false;
	public static bool needGameoverState = false;
	public static bool needStageclearState = false;
	/// <summary>
	/// These are ints used as on/off flags with 1 as the starting value, and they pair with the
	/// On/Off texture fields further down.
	/// </summary>
	public static int enableHowToPlay = 1;
	public static bool needHowToPlayPause = false;
	public static int enableMusic = 1;
	public static int enableSound = 1;
	/// <summary>
	/// All of these arrays are null until assigned, so reading one earlier throws a
	/// NullReferenceException.
	/// </summary>
	public static int[] worldsUnlockedList;
	public static int[] stagesUnlockedList;
	public static int[] worldsStarsCollectedList;
	public static int[] stagesStarsCollectedList;
	public static int[] howToTextsNeededList;
	public static bool[] achievementsUnlocked;
	/// <summary>
	/// Unlike the statics above, these private fields belong to each component and start over with
	/// a new instance; isAppLicensed is the only one here that starts true.
	/// </summary>
	private bool isAppLicensed = true;
	private bool isAmazonVersion = false;
	private bool isSamsungVersion = false;
	private bool isNextStageAvailable = false;
	private bool isBannerCreated = false;
	private bool isIADAvailable = false;
	private bool needInGameFadeIn = false;
	private bool needTextCombo = false;
	private bool needTwitterPost = false;
	private bool needFacebookPost = false;
	private float timer1 = 0;
	private float timer2 = 0;
	private float timer3 = 0;
	/// <summary>
	/// timer4 starts at -1 while the other three timers start at 0.
	/// </summary>
	private float timer4 = -1;
	private int currentWorldSnapshot = 0;
	private int currentAchievementIndex = -1;
	/// <summary>
	/// Starting at -1 instead of 0 means a first counter value of 0 still differs from the stored
	/// one.
	/// </summary>
	private int lastShootCounterValue = -1;
	/// <summary>
	/// Starts at NONE (-1), which matches neither SHOW_SUBMENU (0) nor HIDE_SUBMENU (1).
	/// </summary>
	private int subMenuState = NONE;
	/// <summary>
	/// Public fields are serialized by Unity and shown in the Inspector, so these references come
	/// from the scene setup, not from code in this file.
	/// </summary>
	public Renderer eLogoRenderer;
	public Renderer eTitleRenderer;
	public Renderer eWorldStarsCollectedRenderer;
	public Renderer eWorldPadlockRenderer;
	/// <summary>
	/// Three star renderers per stage for stages 01 to 08 give 24 fields, numbered to match the
	/// stage button fields.
	/// </summary>
	public Renderer eStage01Star1Renderer;
	public Renderer eStage01Star2Renderer;
	public Renderer eStage01Star3Renderer;
	public Renderer eStage02Star1Renderer;
	public Renderer eStage02Star2Renderer;
	public Renderer eStage02Star3Renderer;
	public Renderer eStage03Star1Renderer;
	public Renderer eStage03Star2Renderer;
	public Renderer eStage03Star3Renderer;
	public Renderer eStage04Star1Renderer;
	public Renderer eStage04Star2Renderer;
	public Renderer eStage04Star3Renderer;
	public Renderer eStage05Star1Renderer;
	public Renderer eStage05Star2Renderer;
	public Renderer eStage05Star3Renderer;
	public Renderer eStage06Star1Renderer;
	public Renderer eStage06Star2Renderer;
	public Renderer eStage06Star3Renderer;
	public Renderer eStage07Star1Renderer;
	public Renderer eStage07Star2Renderer;
	public Renderer eStage07Star3Renderer;
	public Renderer eStage08Star1Renderer;
	public Renderer eStage08Star2Renderer;
	public Renderer eStage08Star3Renderer;
	public Renderer eCupRenderer;
	public Renderer bgMain01Renderer;
	public Renderer bgMain02Renderer;
	public Renderer bgBlackRenderer;
	/// <summary>
	/// These 34 button renderers are listed in the same order as the transform, collider and script
	/// blocks below.
	/// </summary>
	public Renderer buttonStartRenderer;
	public Renderer buttonStoreRenderer;
	public Renderer buttonMoreGamesRenderer;
	public Renderer buttonOptionsRenderer;
	public Renderer buttonSocialCometRenderer;
	public Renderer buttonSocialGamingRenderer;
	public Renderer buttonSocialTwitterRenderer;
	public Renderer buttonSocialFacebookRenderer;
	public Renderer buttonQuitRenderer;
	public Renderer buttonBack1Renderer;
	public Renderer buttonBack2Renderer;
	public Renderer buttonBack3Renderer;
	public Renderer buttonBack4Renderer;
	public Renderer buttonClearRenderer;
	public Renderer buttonHowToRenderer;
	public Renderer buttonMusicRenderer;
	public Renderer buttonSoundRenderer;
	public Renderer buttonWorldSnapRenderer;
	public Renderer buttonArrowRXRenderer;
	public Renderer buttonArrowLXRenderer;
	public Renderer buttonStage01Renderer;
	public Renderer buttonStage02Renderer;
	public Renderer buttonStage03Renderer;
	public Renderer buttonStage04Renderer;
	public Renderer buttonStage05Renderer;
	public Renderer buttonStage06Renderer;
	public Renderer buttonStage07Renderer;
	public Renderer buttonStage08Renderer;
	public Renderer buttonMenuRenderer;
	public Renderer buttonResumeRenderer;
	public Renderer buttonResume2Renderer;
	public Renderer buttonRetryRenderer;
	public Renderer buttonNextStageRenderer;
	public Renderer buttonPauseRenderer;
	public Renderer eFrameInGameRenderer;
	public Renderer eStar1InGameRenderer;
	public Renderer eStar2InGameRenderer;
	public Renderer eStar3InGameRenderer;
	/// <summary>
	/// buttonDialogTransform is public, unlike every other transform here, so it is the only one
	/// set from the Inspector.
	/// </summary>
	public Transform buttonDialogTransform;
	/// <summary>
	/// Private fields without SerializeField are not serialized by Unity, so these stay null until
	/// code assigns them.
	/// </summary>
	private Transform buttonStartTransform;
	private Transform buttonStoreTransform;
	private Transform buttonMoreGamesTransform;
	private Transform buttonOptionsTransform;
	private Transform buttonSocialCometTransform;
	private Transform buttonSocialGamingTransform;
	private Transform buttonSocialTwitterTransform;
	private Transform buttonSocialFacebookTransform;
	private Transform buttonQuitTransform;
	private Transform buttonBack1Transform;
	private Transform buttonBack2Transform;
	private Transform buttonBack3Transform;
	private Transform buttonBack4Transform;
	private Transform buttonClearTransform;
	private Transform buttonHowToTransform;
	private Transform buttonMusicTransform;
	private Transform buttonSoundTransform;
	private Transform buttonWorldSnapTransform;
	private Transform buttonArrowRXTransform;
	private Transform buttonArrowLXTransform;
	private Transform buttonStage01Transform;
	private Transform buttonStage02Transform;
	private Transform buttonStage03Transform;
	private Transform buttonStage04Transform;
	private Transform buttonStage05Transform;
	private Transform buttonStage06Transform;
	private Transform buttonStage07Transform;
	private Transform buttonStage08Transform;
	private Transform buttonMenuTransform;
	private Transform buttonResumeTransform;
	private Transform buttonResume2Transform;
	private Transform buttonRetryTransform;
	private Transform buttonNextStageTransform;
	private Transform buttonPauseTransform;
	private Transform eFrameInGameTransform;
	/// <summary>
	/// Same 34 buttons as the transforms above; these are private too and stay null until code
	/// assigns them.
	/// </summary>
	private Collider buttonStartCollider;
	private Collider buttonStoreCollider;
	private Collider buttonMoreGamesCollider;
	private Collider buttonOptionsCollider;
	private Collider buttonSocialCometCollider;
	private Collider buttonSocialGamingCollider;
	private Collider buttonSocialTwitterCollider;
	private Collider buttonSocialFacebookCollider;
	private Collider buttonQuitCollider;
	private Collider buttonBack1Collider;
	private Collider buttonBack2Collider;
	private Collider buttonBack3Collider;
	private Collider buttonBack4Collider;
	private Collider buttonClearCollider;
	private Collider buttonHowToCollider;
	private Collider buttonMusicCollider;
	private Collider buttonSoundCollider;
	private Collider buttonWorldSnapCollider;
	private Collider buttonArrowRXCollider;
	private Collider buttonArrowLXCollider;
	private Collider buttonStage01Collider;
	private Collider buttonStage02Collider;
	private Collider buttonStage03Collider;
	private Collider buttonStage04Collider;
	private Collider buttonStage05Collider;
	private Collider buttonStage06Collider;
	private Collider buttonStage07Collider;
	private Collider buttonStage08Collider;
	private Collider buttonMenuCollider;
	private Collider buttonResumeCollider;
	private Collider buttonResume2Collider;
	private Collider buttonRetryCollider;
	private Collider buttonNextStageCollider;
	private Collider buttonPauseCollider;
	/// <summary>
	/// TextMesh draws text as an object in the 3D scene, while the GUIText fields below draw in
	/// screen space.
	/// </summary>
	public TextMesh textWorldName;
	public TextMesh textWorldNumber;
	public TextMesh textWorldStarsCollected;
	public TextMesh textStages;
	public TextMesh textStageNumber01;
	public TextMesh textStageNumber02;
	public TextMesh textStageNumber03;
	public TextMesh textStageNumber04;
	public TextMesh textStageNumber05;
	public TextMesh textStageNumber06;
	public TextMesh textStageNumber07;
	public TextMesh textStageNumber08;
	public TextMesh textCreditsCode;
	public TextMesh textCreditsCoder1;
	public TextMesh textCreditsCoder2;
	public TextMesh textCreditsGraphics;
	public TextMesh textCreditsArtist1;
	public TextMesh textCreditsMusic;
	public TextMesh textCreditsMusician1;
	public TextMesh textCreditsMusician2;
	public TextMesh textCreditsSpecialThx;
	public TextMesh textCreditsThx1;
	public TextMesh textCreditsThx2;
	public TextMesh textGameVersion;
	/// <summary>
	/// GUIText is Unity's legacy screen-space text component, placed by viewport position, not by
	/// scene transform.
	/// </summary>
	public GUIText textPause;
	public GUIText textGameOver;
	public GUIText textStageClear;
	public GUIText textLevel;
	public GUIText textLevelCounter;
	public GUIText textCombo;
	public GUIText textCombo2;
	public GUIText textLoading;
	public GUIText textShootCounter;
	public GUIText textStatEnergyAbsorb;
	public GUIText textStatMaxCombo;
	public GUIText textStatMaxHit;
	public GUIText textCurrentUnlockedAchievement;
	/// <summary>
	/// Private and unserialized, so these textures must be loaded or assigned in code before any
	/// renderer uses them.
	/// </summary>
	private Texture2D fillStarTexture;
	private Texture2D emptyStarTexture;
	private Texture2D cupTex;
	/// <summary>
	/// Null until filled, so indexing it before then throws.
	/// </summary>
	private Texture2D[] worldsSnapTexList;
	private Texture2D buttonStageUnlockedTex;
	private Texture2D buttonStageLockedTex;
	/// <summary>
	/// The On/Off pairs match the enableMusic, enableSound and enableHowToPlay flags above.
	/// </summary>
	private Texture2D buttonMusicOnTex;
	private Texture2D buttonMusicOffTex;
	private Texture2D buttonSoundOnTex;
	private Texture2D buttonSoundOffTex;
	private Texture2D buttonHowToOnTex;
	private Texture2D buttonHowToOffTex;
	/// <summary>
	/// These helper script references are public and set in the Inspector.
	/// </summary>
	public CameraHandler camScript;
	public StageHandler stageScript;
	public ShootingStarGenerator shootingStarGeneratorScript;
	public HowToManager howToScript;
	/// <summary>
	/// Private, so unlike the four references above it must be looked up in code.
	/// </summary>
	private TitleHandler titleScript;
	private ButtonStandardHandler buttonStartScript;
	private ButtonStandardHandler buttonStoreScript;
	private ButtonStandardHandler buttonMoreGamesScript;
	private ButtonStandardHandler buttonOptionsScript;
	private ButtonStandardHandler buttonSocialCometScript;
	private ButtonStandardHandler buttonSocialGamingScript;
	private ButtonStandardHandler buttonSocialTwitterScript;
	private ButtonStandardHandler buttonSocialFacebookScript;
	private ButtonStandardHandler buttonQuitScript;
	private ButtonStandardHandler buttonBack1Script;
	private ButtonStandardHandler buttonBack2Script;
	private ButtonStandardHandler buttonBack3Script;
	private ButtonStandardHandler buttonBack4Script;
	private ButtonStandardHandler buttonClearScript;
	private ButtonStandardHandler buttonHowToScript;
	private ButtonStandardHandler buttonMusicScript;
	private ButtonStandardHandler buttonSoundScript;
	private ButtonStandardHandler buttonWorldSnapScript;
	/// <summary>
	/// The two arrow buttons use ButtonArrowHandler, while every other button uses
	/// ButtonStandardHandler.
	/// </summary>
	private ButtonArrowHandler buttonArrowRXScript;
	private ButtonArrowHandler buttonArrowLXScript;
	private ButtonStandardHandler buttonStage01Script;
	private ButtonStandardHandler buttonStage02Script;
	private ButtonStandardHandler buttonStage03Script;
	private ButtonStandardHandler buttonStage04Script;
	private ButtonStandardHandler buttonStage05Script;
	private ButtonStandardHandler buttonStage06Script;
	private ButtonStandardHandler buttonStage07Script;
	private ButtonStandardHandler buttonStage08Script;
	private ButtonStandardHandler buttonMenuScript;
	private ButtonStandardHandler buttonResumeScript;
	private ButtonStandardHandler buttonResume2Script;
	private ButtonStandardHandler buttonRetryScript;
	private ButtonStandardHandler buttonNextStageScript;
	private ButtonStandardHandler buttonPauseScript;
	/// <summary>
	/// Private like the button scripts, so it stays null until code assigns it.
	/// </summary>
	private TextShootCounterHandler textShootCounterScript;
}

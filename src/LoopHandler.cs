/*
 * Awake sets up the title-menu state for the scene. It makes the menu, world-select and credits
 * elements visible and hides the in-game overlay, then caches each button's Transform, Collider
 * and handler script in fields that the rest of the partial class can use. It then normalises the
 * screen aspect ratio to a fixed set of values and works out the platform, which decides the
 * social, alert and ad setup. The order matters at the end: InitUserData, PlaceUIElementsBasedOnAR
 * (after deviceScreenAR is snapped) and ActivateUI run before a temporary 2 MB allocation is
 * dropped and UnloadUnusedGameAssets is called.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// Unity calls Awake once when the component is loaded, before Start, so every cached reference
    /// below is filled in before any other per-frame code on this object runs. Because it is
    /// virtual, a subclass that overrides it must call base.Awake() or none of this setup happens.
    /// </summary>
    public virtual void Awake()
    {
        // The visibility below is the starting menu state. Logo, world padlock and all in-game
        // controls (menu, resume, retry, next stage, pause, frame, in-game stars, cup) start
        // hidden. The title, backgrounds, menu buttons, the eight stage buttons and their three
        // stars each start shown.
        eLogoRenderer.enabled = false;
        eTitleRenderer.enabled = true;
        eWorldStarsCollectedRenderer.enabled = true;
        eWorldPadlockRenderer.enabled = false;
        eStage01Star1Renderer.enabled = true;
        eStage01Star2Renderer.enabled = true;
        eStage01Star3Renderer.enabled = true;
        eStage02Star1Renderer.enabled = true;
        eStage02Star2Renderer.enabled = true;
        eStage02Star3Renderer.enabled = true;
        eStage03Star1Renderer.enabled = true;
        eStage03Star2Renderer.enabled = true;
        eStage03Star3Renderer.enabled = true;
        eStage04Star1Renderer.enabled = true;
        eStage04Star2Renderer.enabled = true;
        eStage04Star3Renderer.enabled = true;
        eStage05Star1Renderer.enabled = true;
        eStage05Star2Renderer.enabled = true;
        eStage05Star3Renderer.enabled = true;
        eStage06Star1Renderer.enabled = true;
        eStage06Star2Renderer.enabled = true;
        eStage06Star3Renderer.enabled = true;
        eStage07Star1Renderer.enabled = true;
        eStage07Star2Renderer.enabled = true;
        eStage07Star3Renderer.enabled = true;
        eStage08Star1Renderer.enabled = true;
        eStage08Star2Renderer.enabled = true;
        eStage08Star3Renderer.enabled = true;
        bgMain01Renderer.enabled = true;
        bgMain02Renderer.enabled = true;
        bgBlackRenderer.enabled = true;
        buttonStartRenderer.enabled = true;
        buttonStoreRenderer.enabled = true;
        buttonMoreGamesRenderer.enabled = true;
        buttonOptionsRenderer.enabled = true;
        buttonSocialCometRenderer.enabled = true;
        buttonSocialGamingRenderer.enabled = true;
        buttonSocialTwitterRenderer.enabled = true;
        buttonSocialFacebookRenderer.enabled = true;
        buttonQuitRenderer.enabled = true;
        buttonBack1Renderer.enabled = true;
        buttonBack2Renderer.enabled = true;
        buttonBack3Renderer.enabled = true;
        buttonBack4Renderer.enabled = true;
        buttonClearRenderer.enabled = true;
        buttonHowToRenderer.enabled = true;
        buttonMusicRenderer.enabled = true;
        buttonSoundRenderer.enabled = true;
        buttonWorldSnapRenderer.enabled = true;
        buttonArrowRXRenderer.enabled = true;
        buttonArrowLXRenderer.enabled = true;
        buttonStage01Renderer.enabled = true;
        buttonStage02Renderer.enabled = true;
        buttonStage03Renderer.enabled = true;
        buttonStage04Renderer.enabled = true;
        buttonStage05Renderer.enabled = true;
        buttonStage06Renderer.enabled = true;
        buttonStage07Renderer.enabled = true;
        buttonStage08Renderer.enabled = true;
        // In-game buttons start hidden here but still get their Transform, Collider and script
        // cached below, because caching does not depend on the renderer being enabled.
        buttonMenuRenderer.enabled = false;
        buttonResumeRenderer.enabled = false;
        buttonResume2Renderer.enabled = false;
        buttonRetryRenderer.enabled = false;
        buttonNextStageRenderer.enabled = false;
        buttonPauseRenderer.enabled = false;
        eFrameInGameRenderer.enabled = false;
        eStar1InGameRenderer.enabled = false;
        eStar2InGameRenderer.enabled = false;
        eStar3InGameRenderer.enabled = false;
        eCupRenderer.enabled = false;
        // These text objects are reached through their .renderer shortcut, while the in-game texts
        // from textPause on set enabled on the field itself, so the two groups are held as
        // different component types.
        textWorldName.renderer.enabled = true;
        textWorldNumber.renderer.enabled = true;
        textWorldStarsCollected.renderer.enabled = true;
        textStages.renderer.enabled = true;
        textStageNumber01.renderer.enabled = true;
        textStageNumber02.renderer.enabled = true;
        textStageNumber03.renderer.enabled = true;
        textStageNumber04.renderer.enabled = true;
        textStageNumber05.renderer.enabled = true;
        textStageNumber06.renderer.enabled = true;
        textStageNumber07.renderer.enabled = true;
        textStageNumber08.renderer.enabled = true;
        textCreditsCode.renderer.enabled = true;
        textCreditsCoder1.renderer.enabled = true;
        textCreditsCoder2.renderer.enabled = true;
        textCreditsGraphics.renderer.enabled = true;
        textCreditsArtist1.renderer.enabled = true;
        textCreditsMusic.renderer.enabled = true;
        textCreditsMusician1.renderer.enabled = true;
        textCreditsMusician2.renderer.enabled = true;
        textCreditsSpecialThx.renderer.enabled = true;
        textCreditsThx1.renderer.enabled = true;
        textCreditsThx2.renderer.enabled = true;
        textGameVersion.renderer.enabled = true;
        // The in-game HUD text, including pause, game-over, stage-clear, combo, stats and
        // achievement labels, starts hidden so that none of it shows over the menu.
        textPause.enabled = false;
        textGameOver.enabled = false;
        textStageClear.enabled = false;
        textLevel.enabled = false;
        textLevelCounter.enabled = false;
        textCombo.enabled = false;
        textCombo2.enabled = false;
        textShootCounter.enabled = false;
        textStatEnergyAbsorb.enabled = false;
        textStatMaxCombo.enabled = false;
        textStatMaxHit.enabled = false;
        textCurrentUnlockedAchievement.enabled = false;

        // Caching each Transform once means later code does not repeat the Renderer.transform
        // lookup. Each Transform belongs to the same GameObject as its renderer.
        buttonStartTransform = buttonStartRenderer.transform;
        buttonStoreTransform = buttonStoreRenderer.transform;
        buttonMoreGamesTransform = buttonMoreGamesRenderer.transform;
        buttonOptionsTransform = buttonOptionsRenderer.transform;
        buttonSocialCometTransform = buttonSocialCometRenderer.transform;
        buttonSocialGamingTransform = buttonSocialGamingRenderer.transform;
        buttonSocialTwitterTransform = buttonSocialTwitterRenderer.transform;
        buttonSocialFacebookTransform = buttonSocialFacebookRenderer.transform;
        buttonQuitTransform = buttonQuitRenderer.transform;
        buttonBack1Transform = buttonBack1Renderer.transform;
        buttonBack2Transform = buttonBack2Renderer.transform;
        buttonBack3Transform = buttonBack3Renderer.transform;
        buttonBack4Transform = buttonBack4Renderer.transform;
        buttonClearTransform = buttonClearRenderer.transform;
        buttonHowToTransform = buttonHowToRenderer.transform;
        buttonMusicTransform = buttonMusicRenderer.transform;
        buttonSoundTransform = buttonSoundRenderer.transform;
        buttonWorldSnapTransform = buttonWorldSnapRenderer.transform;
        buttonArrowRXTransform = buttonArrowRXRenderer.transform;
        buttonArrowLXTransform = buttonArrowLXRenderer.transform;
        buttonStage01Transform = buttonStage01Renderer.transform;
        buttonStage02Transform = buttonStage02Renderer.transform;
        buttonStage03Transform = buttonStage03Renderer.transform;
        buttonStage04Transform = buttonStage04Renderer.transform;
        buttonStage05Transform = buttonStage05Renderer.transform;
        buttonStage06Transform = buttonStage06Renderer.transform;
        buttonStage07Transform = buttonStage07Renderer.transform;
        buttonStage08Transform = buttonStage08Renderer.transform;
        buttonMenuTransform = buttonMenuRenderer.transform;
        buttonResumeTransform = buttonResumeRenderer.transform;
        buttonResume2Transform = buttonResume2Renderer.transform;
        buttonRetryTransform = buttonRetryRenderer.transform;
        buttonNextStageTransform = buttonNextStageRenderer.transform;
        buttonPauseTransform = buttonPauseRenderer.transform;
        // The in-game frame is the only non-button element whose Transform is cached. It gets no
        // Collider or script.
        eFrameInGameTransform = eFrameInGameRenderer.transform;

        // Colliders come from the same GameObject as the renderer. If an object has no Collider,
        // the legacy shortcut yields null, and code that later tests hits against that field gets
        // null.
        buttonStartCollider = buttonStartRenderer.collider;
        buttonStoreCollider = buttonStoreRenderer.collider;
        buttonMoreGamesCollider = buttonMoreGamesRenderer.collider;
        buttonOptionsCollider = buttonOptionsRenderer.collider;
        buttonSocialCometCollider = buttonSocialCometRenderer.collider;
        buttonSocialGamingCollider = buttonSocialGamingRenderer.collider;
        buttonSocialTwitterCollider = buttonSocialTwitterRenderer.collider;
        buttonSocialFacebookCollider = buttonSocialFacebookRenderer.collider;
        buttonQuitCollider = buttonQuitRenderer.collider;
        buttonBack1Collider = buttonBack1Renderer.collider;
        buttonBack2Collider = buttonBack2Renderer.collider;
        buttonBack3Collider = buttonBack3Renderer.collider;
        buttonBack4Collider = buttonBack4Renderer.collider;
        buttonClearCollider = buttonClearRenderer.collider;
        buttonHowToCollider = buttonHowToRenderer.collider;
        buttonMusicCollider = buttonMusicRenderer.collider;
        buttonSoundCollider = buttonSoundRenderer.collider;
        buttonWorldSnapCollider = buttonWorldSnapRenderer.collider;
        buttonArrowRXCollider = buttonArrowRXRenderer.collider;
        buttonArrowLXCollider = buttonArrowLXRenderer.collider;
        // The stage colliders are read through the Transforms cached above rather than through the
        // renderers. This gives the same GameObject, but it only works because the stage
        // Transforms were assigned first.
        buttonStage01Collider = buttonStage01Transform.collider;
        buttonStage02Collider = buttonStage02Transform.collider;
        buttonStage03Collider = buttonStage03Transform.collider;
        buttonStage04Collider = buttonStage04Transform.collider;
        buttonStage05Collider = buttonStage05Transform.collider;
        buttonStage06Collider = buttonStage06Transform.collider;
        buttonStage07Collider = buttonStage07Transform.collider;
        buttonStage08Collider = buttonStage08Transform.collider;
        buttonMenuCollider = buttonMenuRenderer.collider;
        buttonResumeCollider = buttonResumeRenderer.collider;
        buttonResume2Collider = buttonResume2Renderer.collider;
        buttonRetryCollider = buttonRetryRenderer.collider;
        buttonNextStageCollider = buttonNextStageRenderer.collider;
        buttonPauseCollider = buttonPauseRenderer.collider;

        // GetComponent(typeof(...)) returns a Component, so a cast is needed. If the component is
        // missing, the result is null and the cast passes null through without throwing.
        titleScript = (TitleHandler)eTitleRenderer.transform.GetComponent(typeof(TitleHandler));
        buttonStartScript = (ButtonStandardHandler)buttonStartTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonStoreScript = (ButtonStandardHandler)buttonStoreTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonMoreGamesScript = (ButtonStandardHandler)buttonMoreGamesTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonOptionsScript = (ButtonStandardHandler)buttonOptionsTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonSocialCometScript = (ButtonStandardHandler)buttonSocialCometTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonSocialGamingScript = (ButtonStandardHandler)buttonSocialGamingTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonSocialTwitterScript = (ButtonStandardHandler)buttonSocialTwitterTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonSocialFacebookScript = (ButtonStandardHandler)buttonSocialFacebookTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonQuitScript = (ButtonStandardHandler)buttonQuitTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonBack1Script = (ButtonStandardHandler)buttonBack1Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonBack2Script = (ButtonStandardHandler)buttonBack2Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonBack3Script = (ButtonStandardHandler)buttonBack3Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonBack4Script = (ButtonStandardHandler)buttonBack4Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonClearScript = (ButtonStandardHandler)buttonClearTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonHowToScript = (ButtonStandardHandler)buttonHowToTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonMusicScript = (ButtonStandardHandler)buttonMusicTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonSoundScript = (ButtonStandardHandler)buttonSoundTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonWorldSnapScript = (ButtonStandardHandler)buttonWorldSnapTransform.GetComponent(typeof(ButtonStandardHandler));
        // Only the two arrow buttons use ButtonArrowHandler. A cast to ButtonStandardHandler here
        // would give null, so these fields must keep their own type.
        buttonArrowRXScript = (ButtonArrowHandler)buttonArrowRXTransform.GetComponent(typeof(ButtonArrowHandler));
        buttonArrowLXScript = (ButtonArrowHandler)buttonArrowLXTransform.GetComponent(typeof(ButtonArrowHandler));
        buttonStage01Script = (ButtonStandardHandler)buttonStage01Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage02Script = (ButtonStandardHandler)buttonStage02Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage03Script = (ButtonStandardHandler)buttonStage03Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage04Script = (ButtonStandardHandler)buttonStage04Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage05Script = (ButtonStandardHandler)buttonStage05Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage06Script = (ButtonStandardHandler)buttonStage06Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage07Script = (ButtonStandardHandler)buttonStage07Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage08Script = (ButtonStandardHandler)buttonStage08Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonMenuScript = (ButtonStandardHandler)buttonMenuTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonResumeScript = (ButtonStandardHandler)buttonResumeTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonResume2Script = (ButtonStandardHandler)buttonResume2Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonRetryScript = (ButtonStandardHandler)buttonRetryTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonNextStageScript = (ButtonStandardHandler)buttonNextStageTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonPauseScript = (ButtonStandardHandler)buttonPauseTransform.GetComponent(typeof(ButtonStandardHandler));
        // The shoot counter's script is fetched from the text object itself, not from a button
        // Transform.
        textShootCounterScript = (TextShootCounterHandler)textShootCounter.GetComponent(typeof(TextShootCounterHandler));

        // xWidth is always the longer screen side and yHeight the shorter, so the ratio below does
        // not depend on orientation. For example, a portrait 640x960 screen and a landscape
        // 960x640 screen both give xWidth 960 and yHeight 640.
        if (Screen.width >= Screen.height)
        {
            xWidth = Screen.width;
            yHeight = Screen.height;
        }
        else
        {
            xWidth = Screen.height;
            yHeight = Screen.width;
        }

        // This is the long-side to short-side ratio. It is compared against the known ratio
        // constants below.
        deviceScreenAR = xWidth / yHeight;

        // Each test replaces the measured ratio r with constant c when c-0.01 <= r <= c+0.01. The
        // tests run in order, so if two windows overlap, the earlier constant wins. Layout code
        // then compares against exact constants instead of raw floats.
        if (deviceScreenAR >= SCREEN_AR_3_2 - 0.01f && deviceScreenAR <= SCREEN_AR_3_2 + 0.01f)
        {
            deviceScreenAR = SCREEN_AR_3_2;
        }
        else if (deviceScreenAR >= SCREEN_AR_4_3 - 0.01f && deviceScreenAR <= SCREEN_AR_4_3 + 0.01f)
        {
            deviceScreenAR = SCREEN_AR_4_3;
        }
        else if (deviceScreenAR >= SCREEN_AR_5_3 - 0.01f && deviceScreenAR <= SCREEN_AR_5_3 + 0.01f)
        {
            deviceScreenAR = SCREEN_AR_5_3;
        }
        else if (deviceScreenAR >= SCREEN_AR_5_3_B - 0.01f && deviceScreenAR <= SCREEN_AR_5_3_B + 0.01f)
        {
            deviceScreenAR = SCREEN_AR_5_3_B;
        }
        else if (deviceScreenAR >= SCREEN_AR_16_9 - 0.01f && deviceScreenAR <= SCREEN_AR_16_9 + 0.01f)
        {
            deviceScreenAR = SCREEN_AR_16_9;
        }
        else if (deviceScreenAR >= SCREEN_AR_16_10 - 0.01f && deviceScreenAR <= SCREEN_AR_16_10 + 0.01f)
        {
            deviceScreenAR = SCREEN_AR_16_10;
        }
        else if (deviceScreenAR >= SCREEN_AR_9_5 - 0.01f && deviceScreenAR <= SCREEN_AR_9_5 + 0.01f)
        {
            // A 9:5 match is deliberately stored as the 16:9 constant, so deviceScreenAR never
            // holds SCREEN_AR_9_5 after this chain.
            deviceScreenAR = SCREEN_AR_16_9;
        }
        else
        {
            // Any ratio outside every window falls back to 3:2. After this chain, deviceScreenAR
            // always equals one of six constants.
            deviceScreenAR = SCREEN_AR_3_2;
        }

        // Only iPhone, Android, OS X and Windows players map directly. The default branch sets
        // desktop only in the editor or web player. On any other platform devicePlatform keeps
        // whatever value it already had, and the mobile-only branches below are skipped.
        switch (Application.platform)
        {
            case (RuntimePlatform.IPhonePlayer):
                devicePlatform = PLATFORM_IOS;
                break;
            case (RuntimePlatform.Android):
                devicePlatform = PLATFORM_ANDROID;
                break;
            case (RuntimePlatform.OSXPlayer):
            case (RuntimePlatform.WindowsPlayer):
                devicePlatform = PLATFORM_DESKTOP;
                break;
            default:
                if (Application.isEditor || Application.isWebPlayer) devicePlatform = PLATFORM_DESKTOP;
                break;
        }

        if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
        {
            // On iOS and Android the sleep timeout is set and only portrait is allowed to
            // autorotate. Upside-down and both landscape orientations are turned off.
            Screen.sleepTimeout = 1;
            iPhoneKeyboard.autorotateToPortrait = true;
            iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
            iPhoneKeyboard.autorotateToLandscapeLeft = false;
            iPhoneKeyboard.autorotateToLandscapeRight = false;
        }

        // The social gaming service is chosen per platform, OPEN_FEINT on Android and GAME_CENTER
        // on iOS. Desktop starts no session.
        if (devicePlatform == PLATFORM_ANDROID) SocialGaming.InitGameSession(SocialGaming.OPEN_FEINT);
        else if (devicePlatform == PLATFORM_IOS) SocialGaming.InitGameSession(SocialGaming.GAME_CENTER);

        if (devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_IOS)
        {
            // Twitter and Facebook are initialised on both mobile platforms, after the gaming
            // session call above.
            SocialNetworks.InitSocialNetwork(SocialNetworks.TWITTER);
            SocialNetworks.InitSocialNetwork(SocialNetworks.FACEBOOK);
        }

        // The alert callback is hooked only on Android. Each run of Awake adds another
        // subscription with +=, so a second Awake on the same instance would make
        // AlertButtonClickedEvent fire twice per alert.
        if (devicePlatform == PLATFORM_ANDROID)
            EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;

        if (devicePlatform == PLATFORM_ANDROID)
        {
            // The flag is set before the AdMob calls, so it records that a banner was requested
            // even if a later call fails.
            isBannerCreated = true;
            AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
            var screenDensity = AdMobAndroid.getScreenDensity();
            // The banner position uses the orientation-normalised sizes scaled by screen density.
            // For example, with yHeight 640, xWidth 960 and density 2, the arguments are 320-320=0
            // and 960-100=860.
            AdMobAndroid.createBanner(AdMobAndroidAd.phone_320x50, (yHeight / 2) - (160 * screenDensity), xWidth - (50 * screenDensity));
            AdMobAndroid.hideBanner(false);
        }
        else if (devicePlatform == PLATFORM_IOS)
        {
            // On iOS no ad call is made here. Only the banner and iAd flags are set, so other code
            // that checks them decides what happens next.
            isBannerCreated = true;
            isIADAvailable = true;
        }

        // This caps rendering at 60 frames per second on platforms that honour targetFrameRate.
        Application.targetFrameRate = 60;

        // The array has six empty texture slots. Every entry is null until something assigns it,
        // so readers must handle null.
        worldsSnapTexList = new Texture2D[6];

        // Gravity points up along +y with strength 15, the opposite direction to Unity's default
        // downward pull. It applies to every Rigidbody that uses gravity in the scene.
        Physics.gravity = new Vector3(0, 15, 0);

        // These three calls run after the platform and aspect-ratio fields are final.
        // PlaceUIElementsBasedOnAR reads a deviceScreenAR that has already been snapped to a known
        // constant.
        InitUserData();
        PlaceUIElementsBasedOnAR();
        ActivateUI(true, false);

        // This allocates 2048 separate byte arrays of 1024 bytes each, 2,097,152 bytes in total,
        // and then drops the only reference. The whole block becomes garbage that the managed heap
        // can reclaim.
        var nullArray = new object[2048];
        for (int i = 0; i < 2048; i++) nullArray[i] = new byte[1024];
        nullArray = null;

        // UnloadUnusedGameAssets is the last step, called after the temporary block has been
        // released and all UI setup is done.
        UnloadUnusedGameAssets();
    }
}

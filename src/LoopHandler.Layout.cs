/*
 * Positions the menu, world-select, stage-select and in-game UI elements of LoopHandler for the
 * current screen shape by writing fixed world-space positions and scales onto their transforms.
 * PlaceUIElementsBasedOnAR reads deviceScreenAR to pick one of six branches, and each branch
 * assigns the same set of elements. Inside a branch, devicePlatform and the flag tested together
 * with PLATFORM_ANDROID move a few menu buttons. The branches differ only in the backgrounds and
 * frame, a few horizontal offsets, and the pause, resume and result elements. Every value written
 * is a constant or a copy of one just written, so calling the method again with the same flags
 * reapplies the same layout.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// There is no final else and no guard: if deviceScreenAR matches none of the six constants,
    /// nothing is written and every element keeps the position and scale it already had. Inside a
    /// matched branch the assignments do not depend on one another, except the stage-number texts,
    /// which copy button positions and so must stay after the stage buttons. No values are shared
    /// between branches, so supporting a new aspect ratio means copying a whole branch.
    /// </summary>
    private void PlaceUIElementsBasedOnAR()
    {
        // 3:2 branch. Its right-hand menu column sits at x 1.35 and its social buttons at x -1.35
        // and -0.6, the same as the 4:3 branch. The four remaining branches pull these in to 1.1,
        // -1.3 and -0.55.
        if (deviceScreenAR == SCREEN_AR_3_2)
        {
            // The stars icon and its count text, set further down, are offset from each other. The
            // icon is at x -0.5 and the text at x 0.3, with the text 0.07 lower (y -13.2 against
            // -13.13).
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.5f, -13.13f, 0);
            // The padlock is given exactly the same point as the world-snap button, (0, -11.5),
            // between the two arrows.
            eWorldPadlockRenderer.transform.position = new Vector3(0, -11.5f, 0);
            // The two background renderers are the only elements given a non-zero z (0.15), and
            // the only ones whose scale is set along with their position. bgMain02 sits 6 units
            // below centre, while bgMain01 is set just above it at y 0.03.
            bgMain01Renderer.transform.position = new Vector3(0, 0.03f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            bgMain02Renderer.transform.position = new Vector3(0, -6f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            // Start can take one of three places. The desktop test comes first, so a desktop build
            // never reaches the Android flag check. Otherwise flagged Android centres it at (0,
            // -6.2), and any other platform puts it at (1.35, -6.75).
            if (devicePlatform == PLATFORM_DESKTOP) buttonStartTransform.position = new Vector3(1.35f, -6.15f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonStartTransform.position = new Vector3(0, -6.2f, 0);
                else buttonStartTransform.position = new Vector3(1.35f, -6.75f, 0);
            }
            // Store and More Games, and the social button opposite them at x -1.35, have no
            // platform variants. The right column steps down 0.6 per row, from -6.75 to -7.35,
            // before the bottom row at -8.05.
            buttonStoreTransform.position = new Vector3(1.35f, -6.75f, 0);
            buttonMoreGamesTransform.position = new Vector3(1.35f, -7.35f, 0);
            // On flagged Android, Options, SocialGaming and Quit all go on the bottom row y -8.05,
            // at x 0, -1 and 1, giving a centred row of three. Without the flag, Options stays in
            // the right column at x 1.35.
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonOptionsTransform.position = new Vector3(0, -8.05f, 0);
            else buttonOptionsTransform.position = new Vector3(1.35f, -8.05f, 0);
            buttonSocialCometTransform.position = new Vector3(-1.35f, -7.35f, 0);
            // Only flagged Android moves this button to x -1. Otherwise it sits at x 0.15, to the
            // right of the two social buttons at -1.35 and -0.6 on the same row.
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonSocialGamingTransform.position = new Vector3(-1f, -8.05f, 0);
            else buttonSocialGamingTransform.position = new Vector3(0.15f, -8.05f, 0);
            // These two social buttons have no platform variants. With the one above they give
            // three buttons on row -8.05, at x -1.35, -0.6 and 0.15, spaced 0.75 apart.
            buttonSocialTwitterTransform.position = new Vector3(-1.35f, -8.05f, 0);
            buttonSocialFacebookTransform.position = new Vector3(-0.6f, -8.05f, 0);
            // Quit follows the same test as Start, checking desktop first. Desktop puts it at
            // (1.35, -5.45), 0.7 above desktop Start at -6.15. Flagged Android puts it on the
            // bottom row at (1, -8.05). Every other platform gets (1.35, -6.05), 0.7 above the
            // non-desktop Start at -6.75.
            if (devicePlatform == PLATFORM_DESKTOP) buttonQuitTransform.position = new Vector3(1.35f, -5.45f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonQuitTransform.position = new Vector3(1f, -8.05f, 0);
                else buttonQuitTransform.position = new Vector3(1.35f, -6.05f, 0);
            }
            // The four back buttons are set identically in every branch. Two are centred at y
            // -14.05 and -20.05, and two sit at x 6 and -6 on row -8.05, the same row as the
            // bottom menu buttons.
            buttonBack1Transform.position = new Vector3(0, -14.05f, 0);
            buttonBack2Transform.position = new Vector3(0, -20.05f, 0);
            buttonBack3Transform.position = new Vector3(6f, -8.05f, 0);
            buttonBack4Transform.position = new Vector3(-6f, -8.05f, 0);
            // The snap button is centred at (0, -11.5) with the arrows 1.4 either side in this
            // branch. The arrow offset varies more across branches than any other value, narrowing
            // to 1.35, 1.32 or 1.25 or widening to 1.375 elsewhere.
            buttonWorldSnapTransform.position = new Vector3(0, -11.5f, 0);
            buttonArrowRXTransform.position = new Vector3(1.4f, -11.5f, 0);
            buttonArrowLXTransform.position = new Vector3(-1.4f, -11.5f, 0);
            // Stage buttons form a 2 by 4 grid, the same in every branch. Stages 01 to 04 run down
            // the left column (x -0.75) and 05 to 08 down the right (x 0.75), with rows 1 unit
            // apart from -16.25 to -19.25. Stage 06, for example, lands at (0.75, -17.25).
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0);
            // The world number sits at -9.5 and the name 0.4 below it at -9.9, above the selector
            // row at -11.5. The stages label at -15.5 is 0.75 above the first stage row.
            textWorldName.transform.position = new Vector3(0, -9.9f, 0);
            textWorldNumber.transform.position = new Vector3(0, -9.5f, 0);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.2f, 0);
            textStages.transform.position = new Vector3(0, -15.5f, 0);
            // Each stage number copies its button's position. Transform.position returns a Vector3
            // struct, so this is a one-off copy, and the text does not follow the button if the
            // button moves later. These lines must stay below the stage button assignments, or
            // they would pick up the previous positions.
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;
            // The in-game frame gets only a scale, 12.2 here, and this method never sets its
            // position. Only the 4:3 branch uses a different scale.
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1f);
            // The second resume button is always centred on x 0. Its height and the pause button's
            // position are tuned per branch: here -19.59 and (1.63, -15.4).
            buttonResume2Transform.position = new Vector3(0, -19.59f, 0);
            buttonPauseTransform.position = new Vector3(1.63f, -15.4f, 0);
            // The pause, game-over and stage-clear texts take values near (0.5, 0.69), a far
            // smaller range than the world-unit positions set above. x is 0.5 in every branch, and
            // only y changes, by a few thousandths.
            textPause.transform.position = new Vector3(0.5f, 0.69f, 0);
            textGameOver.transform.position = new Vector3(0.5f, 0.685f, 0);
            textStageClear.transform.position = new Vector3(0.5f, 0.685f, 0);
        }
        else if (deviceScreenAR == SCREEN_AR_4_3)
        {
            // 4:3 branch. Apart from the lines noted below, it repeats the 3:2 values exactly,
            // including the 1.35 right column, the ±1.4 arrows and resume at -19.59.
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.5f, -13.13f, 0);
            eWorldPadlockRenderer.transform.position = new Vector3(0, -11.5f, 0);
            // Both backgrounds scale up from 24 to 29 in this branch, and bgMain01 moves up from y
            // 0.03 to 1.285. bgMain02 keeps y -6.
            bgMain01Renderer.transform.position = new Vector3(0, 1.285f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(29f, 29f, 1f);
            bgMain02Renderer.transform.position = new Vector3(0, -6f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(29f, 29f, 1f);
            if (devicePlatform == PLATFORM_DESKTOP) buttonStartTransform.position = new Vector3(1.35f, -6.15f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonStartTransform.position = new Vector3(0, -6.2f, 0);
                else buttonStartTransform.position = new Vector3(1.35f, -6.75f, 0);
            }
            buttonStoreTransform.position = new Vector3(1.35f, -6.75f, 0);
            buttonMoreGamesTransform.position = new Vector3(1.35f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonOptionsTransform.position = new Vector3(0, -8.05f, 0);
            else buttonOptionsTransform.position = new Vector3(1.35f, -8.05f, 0);
            buttonSocialCometTransform.position = new Vector3(-1.35f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonSocialGamingTransform.position = new Vector3(-1f, -8.05f, 0);
            else buttonSocialGamingTransform.position = new Vector3(0.15f, -8.05f, 0);
            buttonSocialTwitterTransform.position = new Vector3(-1.35f, -8.05f, 0);
            buttonSocialFacebookTransform.position = new Vector3(-0.6f, -8.05f, 0);
            if (devicePlatform == PLATFORM_DESKTOP) buttonQuitTransform.position = new Vector3(1.35f, -5.45f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonQuitTransform.position = new Vector3(1f, -8.05f, 0);
                else buttonQuitTransform.position = new Vector3(1.35f, -6.05f, 0);
            }
            buttonBack1Transform.position = new Vector3(0, -14.05f, 0);
            buttonBack2Transform.position = new Vector3(0, -20.05f, 0);
            buttonBack3Transform.position = new Vector3(6f, -8.05f, 0);
            buttonBack4Transform.position = new Vector3(-6f, -8.05f, 0);
            buttonWorldSnapTransform.position = new Vector3(0, -11.5f, 0);
            buttonArrowRXTransform.position = new Vector3(1.4f, -11.5f, 0);
            buttonArrowLXTransform.position = new Vector3(-1.4f, -11.5f, 0);
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0);
            textWorldName.transform.position = new Vector3(0, -9.9f, 0);
            textWorldNumber.transform.position = new Vector3(0, -9.5f, 0);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.2f, 0);
            textStages.transform.position = new Vector3(0, -15.5f, 0);
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;
            // The 4:3 frame scale is 13.2, one unit more than the 12.2 used by every other branch.
            eFrameInGameTransform.localScale = new Vector3(13.2f, 13.2f, 1f);
            buttonResume2Transform.position = new Vector3(0, -19.59f, 0);
            // Pause sits at (1.81, -15.47), further right and lower than in any other branch;
            // compare 1.63 for 3:2 and 1.55 for 16:9.
            buttonPauseTransform.position = new Vector3(1.81f, -15.47f, 0);
            // The result texts here use heights of 0.705 for pause, 0.7 for game over and 0.705
            // for stage clear.
            textPause.transform.position = new Vector3(0.5f, 0.705f, 0);
            textGameOver.transform.position = new Vector3(0.5f, 0.7f, 0);
            textStageClear.transform.position = new Vector3(0.5f, 0.705f, 0);
        }
        else if (deviceScreenAR == SCREEN_AR_5_3)
        {
            // 5:3 branch. From here on the right column moves in from x 1.35 to 1.1, and the
            // social buttons shift to -1.3, -0.55 and 0.2, still 0.75 apart. Both backgrounds
            // return to scale 24. The flagged Android positions (0, -6.2), (0, -8.05), (-1, -8.05)
            // and (1, -8.05) are the same in every branch.
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.5f, -13.13f, 0);
            eWorldPadlockRenderer.transform.position = new Vector3(0, -11.5f, 0);
            bgMain01Renderer.transform.position = new Vector3(0, 0.03f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            bgMain02Renderer.transform.position = new Vector3(0, -6f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            // Desktop Start and Quit keep their 0.7 vertical gap (-6.15 and -5.45) but move to x
            // 1.1 with the rest of the column.
            if (devicePlatform == PLATFORM_DESKTOP) buttonStartTransform.position = new Vector3(1.1f, -6.15f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonStartTransform.position = new Vector3(0, -6.2f, 0);
                else buttonStartTransform.position = new Vector3(1.1f, -6.75f, 0);
            }
            buttonStoreTransform.position = new Vector3(1.1f, -6.75f, 0);
            buttonMoreGamesTransform.position = new Vector3(1.1f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonOptionsTransform.position = new Vector3(0, -8.05f, 0);
            else buttonOptionsTransform.position = new Vector3(1.1f, -8.05f, 0);
            buttonSocialCometTransform.position = new Vector3(-1.3f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonSocialGamingTransform.position = new Vector3(-1f, -8.05f, 0);
            else buttonSocialGamingTransform.position = new Vector3(0.2f, -8.05f, 0);
            buttonSocialTwitterTransform.position = new Vector3(-1.3f, -8.05f, 0);
            buttonSocialFacebookTransform.position = new Vector3(-0.55f, -8.05f, 0);
            if (devicePlatform == PLATFORM_DESKTOP) buttonQuitTransform.position = new Vector3(1.1f, -5.45f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonQuitTransform.position = new Vector3(1f, -8.05f, 0);
                else buttonQuitTransform.position = new Vector3(1.1f, -6.05f, 0);
            }
            buttonBack1Transform.position = new Vector3(0, -14.05f, 0);
            buttonBack2Transform.position = new Vector3(0, -20.05f, 0);
            buttonBack3Transform.position = new Vector3(6f, -8.05f, 0);
            buttonBack4Transform.position = new Vector3(-6f, -8.05f, 0);
            buttonWorldSnapTransform.position = new Vector3(0, -11.5f, 0);
            // The arrows sit at ±1.35 in the 5:3 branch, 0.05 in from the 3:2 and 4:3 value.
            buttonArrowRXTransform.position = new Vector3(1.35f, -11.5f, 0);
            buttonArrowLXTransform.position = new Vector3(-1.35f, -11.5f, 0);
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0);
            textWorldName.transform.position = new Vector3(0, -9.9f, 0);
            textWorldNumber.transform.position = new Vector3(0, -9.5f, 0);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.2f, 0);
            textStages.transform.position = new Vector3(0, -15.5f, 0);
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1f);
            // Resume sits at -19.85 and pause at (1.621, -15.116). The result texts use 0.68,
            // 0.675 and 0.675.
            buttonResume2Transform.position = new Vector3(0, -19.85f, 0);
            buttonPauseTransform.position = new Vector3(1.621f, -15.116f, 0);
            textPause.transform.position = new Vector3(0.5f, 0.68f, 0);
            textGameOver.transform.position = new Vector3(0.5f, 0.675f, 0);
            textStageClear.transform.position = new Vector3(0.5f, 0.675f, 0);
        }
        else if (deviceScreenAR == SCREEN_AR_5_3_B)
        {
            // 5:3_B branch. It matches the 5:3 branch except for the arrows, the pause button and
            // the three result-text heights; resume also stays at -19.85.
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.5f, -13.13f, 0);
            eWorldPadlockRenderer.transform.position = new Vector3(0, -11.5f, 0);
            bgMain01Renderer.transform.position = new Vector3(0, 0.03f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            bgMain02Renderer.transform.position = new Vector3(0, -6f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            if (devicePlatform == PLATFORM_DESKTOP) buttonStartTransform.position = new Vector3(1.1f, -6.15f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonStartTransform.position = new Vector3(0, -6.2f, 0);
                else buttonStartTransform.position = new Vector3(1.1f, -6.75f, 0);
            }
            buttonStoreTransform.position = new Vector3(1.1f, -6.75f, 0);
            buttonMoreGamesTransform.position = new Vector3(1.1f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonOptionsTransform.position = new Vector3(0, -8.05f, 0);
            else buttonOptionsTransform.position = new Vector3(1.1f, -8.05f, 0);
            buttonSocialCometTransform.position = new Vector3(-1.3f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonSocialGamingTransform.position = new Vector3(-1f, -8.05f, 0);
            else buttonSocialGamingTransform.position = new Vector3(0.2f, -8.05f, 0);
            buttonSocialTwitterTransform.position = new Vector3(-1.3f, -8.05f, 0);
            buttonSocialFacebookTransform.position = new Vector3(-0.55f, -8.05f, 0);
            if (devicePlatform == PLATFORM_DESKTOP) buttonQuitTransform.position = new Vector3(1.1f, -5.45f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonQuitTransform.position = new Vector3(1f, -8.05f, 0);
                else buttonQuitTransform.position = new Vector3(1.1f, -6.05f, 0);
            }
            buttonBack1Transform.position = new Vector3(0, -14.05f, 0);
            buttonBack2Transform.position = new Vector3(0, -20.05f, 0);
            buttonBack3Transform.position = new Vector3(6f, -8.05f, 0);
            buttonBack4Transform.position = new Vector3(-6f, -8.05f, 0);
            buttonWorldSnapTransform.position = new Vector3(0, -11.5f, 0);
            // The arrows sit at ±1.32, between the 5:3 value (1.35) and the 16:9 value (1.25).
            buttonArrowRXTransform.position = new Vector3(1.32f, -11.5f, 0);
            buttonArrowLXTransform.position = new Vector3(-1.32f, -11.5f, 0);
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0);
            textWorldName.transform.position = new Vector3(0, -9.9f, 0);
            textWorldNumber.transform.position = new Vector3(0, -9.5f, 0);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.2f, 0);
            textStages.transform.position = new Vector3(0, -15.5f, 0);
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1f);
            buttonResume2Transform.position = new Vector3(0, -19.85f, 0);
            // Pause is at x 1.59, 0.031 left of the 5:3 branch. The result texts use 0.685, 0.677
            // and 0.6775.
            buttonPauseTransform.position = new Vector3(1.59f, -15.117f, 0);
            textPause.transform.position = new Vector3(0.5f, 0.685f, 0);
            textGameOver.transform.position = new Vector3(0.5f, 0.677f, 0);
            textStageClear.transform.position = new Vector3(0.5f, 0.6775f, 0);
        }
        else if (deviceScreenAR == SCREEN_AR_16_9)
        {
            // 16:9 branch. It matches the 5:3 branch except for the arrows, resume at -19.9 (the
            // lowest of any branch), pause at (1.55, -15.05) and result heights of 0.68, 0.677 and
            // 0.677.
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.5f, -13.13f, 0);
            eWorldPadlockRenderer.transform.position = new Vector3(0, -11.5f, 0);
            bgMain01Renderer.transform.position = new Vector3(0, 0.03f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            bgMain02Renderer.transform.position = new Vector3(0, -6f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            if (devicePlatform == PLATFORM_DESKTOP) buttonStartTransform.position = new Vector3(1.1f, -6.15f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonStartTransform.position = new Vector3(0, -6.2f, 0);
                else buttonStartTransform.position = new Vector3(1.1f, -6.75f, 0);
            }
            buttonStoreTransform.position = new Vector3(1.1f, -6.75f, 0);
            buttonMoreGamesTransform.position = new Vector3(1.1f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonOptionsTransform.position = new Vector3(0, -8.05f, 0);
            else buttonOptionsTransform.position = new Vector3(1.1f, -8.05f, 0);
            buttonSocialCometTransform.position = new Vector3(-1.3f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonSocialGamingTransform.position = new Vector3(-1f, -8.05f, 0);
            else buttonSocialGamingTransform.position = new Vector3(0.2f, -8.05f, 0);
            buttonSocialTwitterTransform.position = new Vector3(-1.3f, -8.05f, 0);
            buttonSocialFacebookTransform.position = new Vector3(-0.55f, -8.05f, 0);
            if (devicePlatform == PLATFORM_DESKTOP) buttonQuitTransform.position = new Vector3(1.1f, -5.45f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonQuitTransform.position = new Vector3(1f, -8.05f, 0);
                else buttonQuitTransform.position = new Vector3(1.1f, -6.05f, 0);
            }
            buttonBack1Transform.position = new Vector3(0, -14.05f, 0);
            buttonBack2Transform.position = new Vector3(0, -20.05f, 0);
            buttonBack3Transform.position = new Vector3(6f, -8.05f, 0);
            buttonBack4Transform.position = new Vector3(-6f, -8.05f, 0);
            buttonWorldSnapTransform.position = new Vector3(0, -11.5f, 0);
            // This is the narrowest arrow spacing of all branches: at ±1.25 the arrows sit 2.5
            // apart around the snap button at x 0.
            buttonArrowRXTransform.position = new Vector3(1.25f, -11.5f, 0);
            buttonArrowLXTransform.position = new Vector3(-1.25f, -11.5f, 0);
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0);
            textWorldName.transform.position = new Vector3(0, -9.9f, 0);
            textWorldNumber.transform.position = new Vector3(0, -9.5f, 0);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.2f, 0);
            textStages.transform.position = new Vector3(0, -15.5f, 0);
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1f);
            buttonResume2Transform.position = new Vector3(0, -19.9f, 0);
            buttonPauseTransform.position = new Vector3(1.55f, -15.05f, 0);
            textPause.transform.position = new Vector3(0.5f, 0.68f, 0);
            textGameOver.transform.position = new Vector3(0.5f, 0.677f, 0);
            textStageClear.transform.position = new Vector3(0.5f, 0.677f, 0);
        }
        else if (deviceScreenAR == SCREEN_AR_16_10)
        {
            // 16:10 branch. It matches the 5:3 branch except for the arrows at ±1.375, resume at
            // -19.7, pause at (1.557, -15.363) and a single result-text height.
            eWorldStarsCollectedRenderer.transform.position = new Vector3(-0.5f, -13.13f, 0);
            eWorldPadlockRenderer.transform.position = new Vector3(0, -11.5f, 0);
            bgMain01Renderer.transform.position = new Vector3(0, 0.03f, 0.15f);
            bgMain01Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            bgMain02Renderer.transform.position = new Vector3(0, -6f, 0.15f);
            bgMain02Renderer.transform.localScale = new Vector3(24f, 24f, 1f);
            if (devicePlatform == PLATFORM_DESKTOP) buttonStartTransform.position = new Vector3(1.1f, -6.15f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonStartTransform.position = new Vector3(0, -6.2f, 0);
                else buttonStartTransform.position = new Vector3(1.1f, -6.75f, 0);
            }
            buttonStoreTransform.position = new Vector3(1.1f, -6.75f, 0);
            buttonMoreGamesTransform.position = new Vector3(1.1f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonOptionsTransform.position = new Vector3(0, -8.05f, 0);
            else buttonOptionsTransform.position = new Vector3(1.1f, -8.05f, 0);
            buttonSocialCometTransform.position = new Vector3(-1.3f, -7.35f, 0);
            if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonSocialGamingTransform.position = new Vector3(-1f, -8.05f, 0);
            else buttonSocialGamingTransform.position = new Vector3(0.2f, -8.05f, 0);
            buttonSocialTwitterTransform.position = new Vector3(-1.3f, -8.05f, 0);
            buttonSocialFacebookTransform.position = new Vector3(-0.55f, -8.05f, 0);
            if (devicePlatform == PLATFORM_DESKTOP) buttonQuitTransform.position = new Vector3(1.1f, -5.45f, 0);
            else
            {
                if ((devicePlatform == PLATFORM_ANDROID) && isSamsungVersion) buttonQuitTransform.position = new Vector3(1f, -8.05f, 0);
                else buttonQuitTransform.position = new Vector3(1.1f, -6.05f, 0);
            }
            buttonBack1Transform.position = new Vector3(0, -14.05f, 0);
            buttonBack2Transform.position = new Vector3(0, -20.05f, 0);
            buttonBack3Transform.position = new Vector3(6f, -8.05f, 0);
            buttonBack4Transform.position = new Vector3(-6f, -8.05f, 0);
            buttonWorldSnapTransform.position = new Vector3(0, -11.5f, 0);
            // ±1.375 is the widest arrow spacing among the branches that use the 1.1 column, 0.025
            // short of the 3:2 and 4:3 value.
            buttonArrowRXTransform.position = new Vector3(1.375f, -11.5f, 0);
            buttonArrowLXTransform.position = new Vector3(-1.375f, -11.5f, 0);
            buttonStage01Transform.position = new Vector3(-0.75f, -16.25f, 0);
            buttonStage02Transform.position = new Vector3(-0.75f, -17.25f, 0);
            buttonStage03Transform.position = new Vector3(-0.75f, -18.25f, 0);
            buttonStage04Transform.position = new Vector3(-0.75f, -19.25f, 0);
            buttonStage05Transform.position = new Vector3(0.75f, -16.25f, 0);
            buttonStage06Transform.position = new Vector3(0.75f, -17.25f, 0);
            buttonStage07Transform.position = new Vector3(0.75f, -18.25f, 0);
            buttonStage08Transform.position = new Vector3(0.75f, -19.25f, 0);
            textWorldName.transform.position = new Vector3(0, -9.9f, 0);
            textWorldNumber.transform.position = new Vector3(0, -9.5f, 0);
            textWorldStarsCollected.transform.position = new Vector3(0.3f, -13.2f, 0);
            textStages.transform.position = new Vector3(0, -15.5f, 0);
            textStageNumber01.transform.position = buttonStage01Transform.position;
            textStageNumber02.transform.position = buttonStage02Transform.position;
            textStageNumber03.transform.position = buttonStage03Transform.position;
            textStageNumber04.transform.position = buttonStage04Transform.position;
            textStageNumber05.transform.position = buttonStage05Transform.position;
            textStageNumber06.transform.position = buttonStage06Transform.position;
            textStageNumber07.transform.position = buttonStage07Transform.position;
            textStageNumber08.transform.position = buttonStage08Transform.position;
            eFrameInGameTransform.localScale = new Vector3(12.2f, 12.2f, 1f);
            // Resume at -19.7 falls between the 3:2 value (-19.59) and the 5:3 value (-19.85). The
            // pause height of -15.363 likewise lies between the 3:2 height (-15.4) and the 5:3
            // height (-15.116).
            buttonResume2Transform.position = new Vector3(0, -19.7f, 0);
            buttonPauseTransform.position = new Vector3(1.557f, -15.363f, 0);
            // Unlike the other branches, pause, game over and stage clear share a single y of
            // 0.69, the pause height the 3:2 branch uses.
            textPause.transform.position = new Vector3(0.5f, 0.69f, 0);
            textGameOver.transform.position = new Vector3(0.5f, 0.69f, 0);
            textStageClear.transform.position = new Vector3(0.5f, 0.69f, 0);
        }
    }
}

/*
 * Plays the game's background music and sound effects through two AudioSources that an instance
 * hands over in Awake, after which the static methods work only on static state. Clips are pulled
 * from Resources in two groups, menu and in-game, and the effect clips are dropped again by the
 * unload methods. PlayMusic, PauseMusic and StopMusic only set fadeState and currentMusic. Update
 * then runs the fade each frame: it lowers the volume to zero, switches the clip and then plays,
 * pauses or stops, with a fade back up to 0.6 after a play. Sound effects skip the fades and play
 * at once as one-shots on the second source.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[SerializableAttribute()]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Must run before PlayMusic, Update or PlaySoundFX are used, since they all work on the static
    /// sources copied here; with more than one instance, the last Awake to run decides which
    /// sources are used.
    /// </summary>
    public virtual void Awake()
    {
        // With fadeState at NONE, Update does nothing while the game is paused and no fade is
        // pending; currentMusic at NONE means no clip switch is queued.
        fadeState = NONE;
        currentMusic = NONE;
        aSourceMusic = ASMusic;
        aSourceSounds = ASSounds;
    }
    
    /// <summary>
    /// Menu music is loaded at most once and kept across unloads, while the two UI effect clips are
    /// reloaded on every call because UnloadMenuAssets clears them.
    /// </summary>
    public static void LoadMenuAssets()
    {
        if(menuMusicClip == null)
            {
            menuMusicClip = (AudioClip)Resources.Load("Audio/crazy_kangaroo_full_loop");
        }
        uiButtonPressedSFX = (AudioClip)Resources.Load("Audio/Effects/ui_button_pressed");
        uiClearDataSFX = (AudioClip)Resources.Load("Audio/Effects/ui_clear_data");
    }
    
    /// <summary>
    /// Must follow LoadMenuAssets for the in-game track to exist: the in-game music is the menu
    /// clip itself, so if menuMusicClip is still null, inGameMusicClip stays null until a later
    /// call.
    /// </summary>
    public static void LoadInGameAssets()
    {
        if(inGameMusicClip == null)
            {
            inGameMusicClip = menuMusicClip;
        }
        cannonShootSFX = (AudioClip)Resources.Load("Audio/Effects/cannon_shoot");
        cometBounceSFX = (AudioClip)Resources.Load("Audio/Effects/comet_bounce");
        energyAbsorbSFX = (AudioClip)Resources.Load("Audio/Effects/energy_absorb");
        powerupSFX = (AudioClip)Resources.Load("Audio/Effects/power_up");
        generatorSFX = (AudioClip)Resources.Load("Audio/Effects/generator");
        wallSFX = (AudioClip)Resources.Load("Audio/Effects/wall_impact");
        // The star effect is loaded from the same resource as the UI clear-data sound.
        starSFX = (AudioClip)Resources.Load("Audio/Effects/ui_clear_data");
        kingAbsorbSFX = (AudioClip)Resources.Load("Audio/Effects/king_absorb");
        energyBalloonSFX = (AudioClip)Resources.Load("Audio/Effects/energy_balloon");
        energyGhostSFX = (AudioClip)Resources.Load("Audio/Effects/ghost_moan");
        screenFreezeSFX = (AudioClip)Resources.Load("Audio/Effects/screen_freeze");
        laserBeamSFX = (AudioClip)Resources.Load("Audio/Effects/laser_beam");
        vortexBombSFX = (AudioClip)Resources.Load("Audio/Effects/vortex_bomb");
    }
    
    
    /// <summary>
    /// Only effect references are cleared; both music clip fields stay set, so later PlayMusic
    /// calls need no reload.
    /// </summary>
    public static void UnloadMenuAssets()
    {
        uiButtonPressedSFX = null;
        uiClearDataSFX = null;
    }
    
    /// <summary>
    /// After this, PlaySoundFX calls for in-game ids pass null clips to PlayOneShot until
    /// LoadInGameAssets runs again.
    /// </summary>
    public static void UnloadInGameAssets()
    {
        cannonShootSFX = null;
        cometBounceSFX = null;
        energyAbsorbSFX = null;
        powerupSFX = null;
        generatorSFX = null;
        wallSFX = null;
        starSFX = null;
        kingAbsorbSFX = null;
        energyBalloonSFX = null;
        energyGhostSFX = null;
        screenFreezeSFX = null;
        laserBeamSFX = null;
        vortexBombSFX = null;
    }
    
    /// <summary>
    /// Drives the state machine set by PlayMusic, PauseMusic and StopMusic. Each branch moves the
    /// volume by Time.deltaTime, which is one volume unit per second, so a fade from the 0.6 cap
    /// down to zero, or back up, takes about 0.6 s.
    /// </summary>
    public virtual void Update()
    {
        // A fade already in progress keeps running during pause, so PauseMusic can still silence
        // the track while the game is paused; only the idle state is skipped.
        if(LoopHandler.gameInPause && fadeState == NONE)
            {
            return;
        }
        if(fadeState == MUSIC_FADE_OUT_THEN_PLAY)
            {
            aSourceMusic.volume = aSourceMusic.volume - Time.deltaTime;
            // Example: from volume 0.6 at 60 frames per second, each frame takes off about 0.0167,
            // so the clip switch happens after about 36 frames.
            if(!(aSourceMusic.volume > 0))
                {
                aSourceMusic.volume = 0f;
                fadeState = MUSIC_FADE_IN;
                // currentMusic is NONE when PlayMusic only wants the same clip played again, so
                // the clip on the source is kept.
                if(currentMusic != NONE)
                    {
                    if(currentMusic == MENU_MUSIC)
                        {
                        aSourceMusic.clip = menuMusicClip;
                    }
                    else
                    {
                        if(currentMusic == INGAME_MUSIC)
                            {
                            aSourceMusic.clip = inGameMusicClip;
                        }
                    }
                }
                // The fade-in is entered whether or not music is enabled, so the volume still
                // climbs back to 0.6 on a source that was never started.
                if(LoopHandler.enableMusic == 1)
                    {
                    aSourceMusic.Play();
                }
            }
        }
        else
        {
            // A queued clip switch is applied here too, so a PauseMusic call that replaces a
            // pending fade-out-then-play leaves the new clip set on the source without starting
            // it.
            if(fadeState == MUSIC_FADE_OUT_THEN_PAUSE)
                {
                aSourceMusic.volume = aSourceMusic.volume - Time.deltaTime;
                if(!(aSourceMusic.volume > 0))
                    {
                    aSourceMusic.volume = 0f;
                    fadeState = NONE;
                    if(currentMusic != NONE)
                        {
                        if(currentMusic == MENU_MUSIC)
                            {
                            aSourceMusic.clip = menuMusicClip;
                        }
                        else
                        {
                            if(currentMusic == INGAME_MUSIC)
                                {
                                aSourceMusic.clip = inGameMusicClip;
                            }
                        }
                    }
                    aSourceMusic.Pause();
                }
            }
            else
            {
                // Same as the pause branch, but it ends with Stop instead of Pause.
                if(fadeState == MUSIC_FADE_OUT_THEN_STOP)
                    {
                    aSourceMusic.volume = aSourceMusic.volume - Time.deltaTime;
                    if(!(aSourceMusic.volume > 0))
                        {
                        aSourceMusic.volume = 0f;
                        fadeState = NONE;
                        if(currentMusic != NONE)
                            {
                            if(currentMusic == MENU_MUSIC)
                                {
                                aSourceMusic.clip = menuMusicClip;
                            }
                            else
                            {
                                if(currentMusic == INGAME_MUSIC)
                                    {
                                    aSourceMusic.clip = inGameMusicClip;
                                }
                            }
                        }
                        aSourceMusic.Stop();
                    }
                }
                else
                {
                    // Raises the volume to the 0.6 cap, so a later fade-out started after a
                    // completed fade-in begins from 0.6.
                    if(fadeState == MUSIC_FADE_IN)
                        {
                        aSourceMusic.volume = aSourceMusic.volume + Time.deltaTime;
                        if(!(aSourceMusic.volume < 0.6F))
                            {
                            aSourceMusic.volume = 0.6F;
                            fadeState = NONE;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Decides from the clip now on the source, not from currentMusic, whether a switch is needed.
    /// Calls with an unknown id do nothing. So do calls for a clip that is already playing while no
    /// pause or stop fade is pending.
    /// </summary>
    public static void PlayMusic(int music)
    {
        if(music == MENU_MUSIC)
            {
            // Repeating the call while its fade-out runs only sets the same state again, and the
            // fade continues from the current volume.
            if(aSourceMusic.clip != menuMusicClip)
                {
                fadeState = MUSIC_FADE_OUT_THEN_PLAY;
                currentMusic = music;
            }
            else
            {
                // If the clip is already set but silent, or a pause or stop fade would silence it,
                // it fades out from its current volume and then plays again with no clip change.
                if(aSourceMusic.isPlaying == false || fadeState == MUSIC_FADE_OUT_THEN_PAUSE || fadeState == MUSIC_FADE_OUT_THEN_STOP)
                    {
                    fadeState = MUSIC_FADE_OUT_THEN_PLAY;
                    currentMusic = NONE;
                }
            }
        }
        else
        {
            // LoadInGameAssets makes the in-game track the menu clip, so once both are loaded,
            // switching from menu to in-game music takes the else branch below and does not
            // interrupt a track that is already playing.
            if(music == INGAME_MUSIC)
                {
                if(aSourceMusic.clip != inGameMusicClip)
                    {
                    fadeState = MUSIC_FADE_OUT_THEN_PLAY;
                    currentMusic = music;
                }
                else
                {
                    // While paused, the in-game track is not restarted here. Otherwise a stopped
                    // track, or one that a pause or stop fade would silence, plays again.
                    if(LoopHandler.gameInPause == false)
                        {
                        if(aSourceMusic.isPlaying == false || fadeState == MUSIC_FADE_OUT_THEN_PAUSE || fadeState == MUSIC_FADE_OUT_THEN_STOP)
                            {
                            fadeState = MUSIC_FADE_OUT_THEN_PLAY;
                            currentMusic = NONE;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Only queues a fade. Update pauses the track once the volume reaches zero, and this replaces
    /// any pending fade-in or fade-out-then-play.
    /// </summary>
    public static void PauseMusic()
    {
        fadeState = MUSIC_FADE_OUT_THEN_PAUSE;
    }
    
    /// <summary>
    /// Like PauseMusic, but Update ends the fade with Stop.
    /// </summary>
    public static void StopMusic()
    {
        fadeState = MUSIC_FADE_OUT_THEN_STOP;
    }
    
    /// <summary>
    /// Effects bypass the fade states and play immediately as overlapping one-shots; ids that match
    /// no constant play nothing.
    /// </summary>
    public static void PlaySoundFX(int fx)
    {
        // Only 0 disables effects; any other value of enableSound lets them play.
        if(LoopHandler.enableSound == 0)
            {
            return;
        }
        if(fx == UI_BUTTON_PRESSED)
            {
            aSourceSounds.PlayOneShot(uiButtonPressedSFX);
        }
        else
        {
            if(fx == UI_CLEAR_DATA)
                {
                aSourceSounds.PlayOneShot(uiClearDataSFX);
            }
            else
            {
                if(fx == CANNON_SHOOT)
                    {
                    aSourceSounds.PlayOneShot(cannonShootSFX);
                }
                else
                {
                    if(fx == COMET_BOUNCE)
                        {
                        aSourceSounds.PlayOneShot(cometBounceSFX);
                    }
                    else
                    {
                        if(fx == ENERGY_ABSORB)
                            {
                            aSourceSounds.PlayOneShot(energyAbsorbSFX);
                        }
                        else
                        {
                            if(fx == POWER_UP)
                                {
                                aSourceSounds.PlayOneShot(powerupSFX);
                            }
                            else
                            {
                                if(fx == GENERATOR)
                                    {
                                    aSourceSounds.PlayOneShot(generatorSFX);
                                }
                                else
                                {
                                    if(fx == WALL_IMPACT)
                                        {
                                        aSourceSounds.PlayOneShot(wallSFX);
                                    }
                                    else
                                    {
                                        if(fx == STAR_CATCH)
                                            {
                                            aSourceSounds.PlayOneShot(starSFX);
                                        }
                                        else
                                        {
                                            if(fx == KING_ABSORB)
                                                {
                                                aSourceSounds.PlayOneShot(kingAbsorbSFX);
                                            }
                                            else
                                            {
                                                if(fx == ENERGY_BALLOON)
                                                    {
                                                    aSourceSounds.PlayOneShot(energyBalloonSFX);
                                                }
                                                else
                                                {
                                                    if(fx == ENERGY_GHOST)
                                                        {
                                                        aSourceSounds.PlayOneShot(energyGhostSFX);
                                                    }
                                                    else
                                                    {
                                                        if(fx == SCREEN_FREEZE)
                                                            {
                                                            aSourceSounds.PlayOneShot(screenFreezeSFX);
                                                        }
                                                        else
                                                        {
                                                            if(fx == LASER_BEAM)
                                                                {
                                                                aSourceSounds.PlayOneShot(laserBeamSFX);
                                                            }
                                                            else
                                                            {
                                                                if(fx == VORTEX_BOMB)
                                                                    {
                                                                    aSourceSounds.PlayOneShot(vortexBombSFX);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Music ids, effect ids and fade states are separate numbering spaces that reuse values;
    /// INGAME_MUSIC and UI_CLEAR_DATA, for example, are both 1. Each id only has meaning to the
    /// method it is passed to.
    /// </summary>
    public static int INGAME_MUSIC = 1;
    public static int UI_CLEAR_DATA = 1;
    public static int CANNON_SHOOT = 2;
    public static int COMET_BOUNCE = 3;
    public static int ENERGY_ABSORB = 4;
    public static int POWER_UP = 5;
    public static int GENERATOR = 6;
    public static int WALL_IMPACT = 7;
    public static int STAR_CATCH = 8;
    public static int KING_ABSORB = 9;
    public static int ENERGY_BALLOON = 10;
    public static int ENERGY_GHOST = 11;
    public static int SCREEN_FREEZE = 12;
    public static int LASER_BEAM = 13;
    public static int VORTEX_BOMB = 14;
    public static int NONE = -1;
    public static int MUSIC_FADE_OUT_THEN_PLAY = 1;
    public static int MUSIC_FADE_OUT_THEN_PAUSE = 2;
    public static int MUSIC_FADE_OUT_THEN_STOP = 3;
    /// <summary>
    /// Fields with no initializer hold 0, so MENU_MUSIC, UI_BUTTON_PRESSED and MUSIC_FADE_IN all
    /// equal 0.
    /// </summary>
    public static int MENU_MUSIC;
    public static int UI_BUTTON_PRESSED;
    public static int MUSIC_FADE_IN;
    /// <summary>
    /// Public, so other classes can read or set the fade state directly; NONE (-1) means idle.
    /// </summary>
    public static int fadeState;
    /// <summary>
    /// Clip to switch to when a fade-out reaches silence; NONE keeps the clip that is already on
    /// the source.
    /// </summary>
    private static int currentMusic;
    private static AudioSource aSourceMusic;
    private static AudioSource aSourceSounds;
    private static AudioClip menuMusicClip;
    private static AudioClip inGameMusicClip;
    private static AudioClip uiButtonPressedSFX;
    private static AudioClip uiClearDataSFX;
    private static AudioClip cannonShootSFX;
    private static AudioClip cometBounceSFX;
    private static AudioClip energyAbsorbSFX;
    private static AudioClip powerupSFX;
    private static AudioClip generatorSFX;
    private static AudioClip wallSFX;
    private static AudioClip starSFX;
    private static AudioClip kingAbsorbSFX;
    private static AudioClip energyBalloonSFX;
    private static AudioClip energyGhostSFX;
    private static AudioClip screenFreezeSFX;
    private static AudioClip laserBeamSFX;
    private static AudioClip vortexBombSFX;
    /// <summary>
    /// Instance sources that Awake copies into the static fields used by the static methods.
    /// </summary>
    public AudioSource ASMusic;
    public AudioSource ASSounds;
    public virtual void Main()
    {
    }
}

/*
 * Moves the camera between fixed menu positions on a grid, driven each frame by the shared
 * LoopHandler state machine. loopMainState picks the target position; where a target can be
 * reached from more than one place, loopPrevState picks which bounds and motion rule apply. A move
 * starts only when camState is IDLE and the camera sits on an accepted source position. The
 * handler then stores a unit direction and sets UPDATING; later frames step the camera until it
 * passes the target, snap the moving axis onto it and return to IDLE. Splash moves run at a
 * constant 2 units per second, while the other menu moves ramp the static menuSpeed up and then
 * down per frame. Init, Update and Clear use the transform cached in Awake, and Start adjusts the
 * in-game depth for the device aspect ratio.
 */
using UnityEngine;

#pragma warning disable 0109

/// <summary>
/// The states, positions and speed settings below are static, so every CameraHandler instance
/// shares them; changing one, as Start does with INGAME_POS, changes it for all instances for the
/// rest of the run.
/// </summary>
[System.Serializable]
public class CameraHandler : MonoBehaviour
{
    /// <summary>
    /// Has no initializer, so it is 0. It is the only state from which Update starts a menu move,
    /// and Init(false), Clear and each finished move set it.
    /// </summary>
    public static int IDLE;
    /// <summary>
    /// Update leaves a camera in this state alone: no branch starts or continues a move from it.
    /// The constructor and Init(true) set it.
    /// </summary>
    public static int NONE = -1;
    /// <summary>
    /// A move is in progress: dirVector and, for ramped moves, menuSpeed are in use.
    /// </summary>
    public static int UPDATING = 1;
    
    /// <summary>
    /// Per-instance move state holding IDLE, NONE or UPDATING, compared with == against the static
    /// values above.
    /// </summary>
    public int camState = CameraHandler.NONE;
    
    /// <summary>
    /// Unit direction from the source position to the current target, computed once when a move
    /// starts; each later step adds it times speed and time. Neighbouring positions differ on one
    /// axis only, e.g. STORE_POS to MAIN_POS gives (1, 0, 0), so only that coordinate needs
    /// snapping when the move ends.
    /// </summary>
    private Vector3 dirVector;
    
    /// <summary>
    /// Neighbouring positions are 6 units apart on a single axis, all at z -5 unless Start changes
    /// INGAME_POS. A move starts only when the camera equals one of these by Vector3 ==, which
    /// allows just a tiny tolerance, so anything that shifts the camera off them blocks the next
    /// move.
    /// </summary>
    public static Vector3 INITIAL_POS = new Vector3(0f, 6f, -5.0f);
    public static Vector3 SPLASH_POS = new Vector3(0f, 0f, -5.0f);
    public static Vector3 MAIN_POS = new Vector3(0f, -6.0f, -5.0f);
    public static Vector3 OPTIONS_POS = new Vector3(6f, -6.0f, -5.0f);
    public static Vector3 STORE_POS = new Vector3(-6.0f, -6.0f, -5.0f);
    public static Vector3 WORLDS_POS = new Vector3(0f, -12.0f, -5.0f);
    public static Vector3 STAGES_POS = new Vector3(0f, -18.0f, -5.0f);
    /// <summary>
    /// Shares x and y with STAGES_POS; Start may overwrite its z for the aspect ratio, after which
    /// the two no longer compare equal.
    /// </summary>
    public static Vector3 INGAME_POS = new Vector3(0f, -18.0f, -5.0f);
    
    /// <summary>
    /// Current speed of ramped menu moves, shared by all instances. It changes per frame rather
    /// than per second, and is reset to 0 when a ramped move finishes, in Init(false) and in Clear.
    /// </summary>
    public static float menuSpeed = 0;
    /// <summary>
    /// Limits of the ramp. Because the limit is checked before adding, the speed can pass it by one
    /// step for one frame, e.g. 17.6 becomes 18.4 and only the next frame sets it to 18; likewise
    /// 1.6 drops to 0.8 before being raised to 1.3.
    /// </summary>
    public static float MENU_MAX_SPEED = 18.0f;
    public static float MENU_MIN_SPEED = 1.3f;
    /// <summary>
    /// Per-frame change of menuSpeed: V for moves along y, H for moves along x.
    /// </summary>
    public static float MENU_V_ACC = 0.8f;
    public static float MENU_H_ACC = 0.8f;
    /// <summary>
    /// Distance from the target at which a ramped move switches from speeding up to slowing down;
    /// with 3, a 6-unit move speeds up over its first half and slows over its second.
    /// </summary>
    public static float ACC_RANGE_V = 3f;
    public static float ACC_RANGE_H = 3f;
    
    /// <summary>
    /// Cached in Awake; Init, Update and Clear dereference it, so they need Awake to have run.
    /// </summary>
    private Transform cameraTransform;
    /// <summary>
    /// New parent given to bgMain02 when the splash-to-main move ends; bgMain02 is dereferenced at
    /// that point, so it has to be assigned by then.
    /// </summary>
    public Transform uiExtraTransform;
    public Transform bgMain02;
    
    /// <summary>
    /// Repeats the field initializer's NONE, so a fresh handler ignores Update until Init(false) or
    /// Clear sets IDLE.
    /// </summary>
    public CameraHandler()
    {
        this.camState = CameraHandler.NONE;
    }
    
    public void Awake()
    {
        // Unity calls Awake before Start and before the first Update, so the cache is ready for
        // them.
        this.cameraTransform = base.transform;
    }
    
    /// <summary>
    /// Picks the in-game camera depth for the device aspect ratio by writing INGAME_POS.z; 3:2
    /// returns early and any unlisted ratio falls through, both keeping -5. Only x and y of the
    /// in-game view stay fixed at (0, -18), and the new z takes effect at the next Init(true).
    /// </summary>
    public void Start()
    {
        if (LoopHandler.deviceScreenAR.Equals(LoopHandler.SCREEN_AR_3_2))
        {
            return;
        }
        // 4:3 gives z -4.85; the branches below give -5.5 for both 5:3 variants, -5.6 for 16:9 and
        // -5.05 for 16:10.
        if (LoopHandler.deviceScreenAR.Equals(LoopHandler.SCREEN_AR_4_3))
        {
            CameraHandler.INGAME_POS.z = (-4.85f);
        }
        else
        {
            if (LoopHandler.deviceScreenAR.Equals(LoopHandler.SCREEN_AR_5_3))
            {
                CameraHandler.INGAME_POS.z = (-5.5f);
            }
            else
            {
                // The _B variant gets the same depth as 5:3.
                if (LoopHandler.deviceScreenAR.Equals(LoopHandler.SCREEN_AR_5_3_B))
                {
                    CameraHandler.INGAME_POS.z = (-5.5f);
                }
                else
                {
                    if (LoopHandler.deviceScreenAR.Equals(LoopHandler.SCREEN_AR_16_9))
                    {
                        CameraHandler.INGAME_POS.z = (-5.6f);
                    }
                    else
                    {
                        if (LoopHandler.deviceScreenAR.Equals(LoopHandler.SCREEN_AR_16_10))
                        {
                            CameraHandler.INGAME_POS.z = (-5.05f);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Places the camera at once, without animation. inGame true puts it at INGAME_POS with NONE,
    /// so Update ignores it until Clear or Init(false) sets IDLE. false puts it at INITIAL_POS with
    /// IDLE and zero speed, the only setup from which the splash move can start.
    /// </summary>
    public void Init(bool inGame)
    {
        if (inGame)
        {
            this.camState = CameraHandler.NONE;
            this.cameraTransform.position = CameraHandler.INGAME_POS;
        }
        else
        {
            this.camState = CameraHandler.IDLE;
            this.cameraTransform.position = CameraHandler.INITIAL_POS;
            CameraHandler.menuSpeed = 0;
        }
    }
    
    /// <summary>
    /// Runs each frame and does nothing while paused, so a move resumes with the same position and
    /// speed afterwards. Each branch first tries to start a move, which only sets the direction and
    /// state, so the camera first moves on the following frame.
    /// </summary>
    public void Update()
    {
        if (LoopHandler.gameInPause)
        {
            return;
        }
        // Caps the step time at 0.033 s so a long frame cannot jump the camera far: with deltaTime
        // 0.1 and speed 18 the step is 18 × 0.033 = 0.594 units instead of 1.8. On slow frames the
        // camera therefore moves slower in real time.
        var scaledDeltaTime = Time.deltaTime;
        if (scaledDeltaTime > 0.033f)
        {
            scaledDeltaTime = 0.033f;
        }
        // Splash goes from INITIAL_POS (y 6) down to SPLASH_POS (y 0) at a constant 2 units per
        // second. With the cap each frame moves at most 0.066 units, so the 6 units take at least
        // 91 frames.
        if (LoopHandler.loopMainState.Equals(LoopHandler.SPLASH_STATE))
        {
            if (this.camState == CameraHandler.IDLE && this.cameraTransform.position == CameraHandler.INITIAL_POS)
            {
                this.camState = CameraHandler.UPDATING;
                this.dirVector = CameraHandler.SPLASH_POS - this.cameraTransform.position;
                // Normalized so the step length is speed × time, independent of the 6-unit
                // distance; here the result is (0, -1, 0).
                this.dirVector.Normalize();
            }
            else
            {
                if (this.camState == CameraHandler.UPDATING)
                {
                    this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * 2f;
                    // Ends on the first frame at or below the target y. The last step usually
                    // passes it, so y is set back to exactly 0 to make the position equal
                    // SPLASH_POS for the next move's == check.
                    if (this.cameraTransform.position.y <= CameraHandler.SPLASH_POS.y)
                    {
                        this.camState = CameraHandler.IDLE;
                        // position returns a struct by value, so it is copied, edited and assigned
                        // back.
                        var tmpCamPos = this.cameraTransform.position;
                        tmpCamPos.y = CameraHandler.SPLASH_POS.y;
                        this.cameraTransform.position = tmpCamPos;
                    }
                }
            }
        }
        else
        {
            // The main menu can be entered from four positions. The start check accepts any of
            // them whatever loopPrevState is, and loopPrevState then chooses the bounds used for
            // moving and finishing.
            if (LoopHandler.loopMainState.Equals(LoopHandler.MAIN_STATE))
            {
                if (this.camState == CameraHandler.IDLE && (this.cameraTransform.position == CameraHandler.SPLASH_POS || this.cameraTransform.position == CameraHandler.OPTIONS_POS || this.cameraTransform.position == CameraHandler.STORE_POS || this.cameraTransform.position == CameraHandler.WORLDS_POS))
                {
                    this.camState = CameraHandler.UPDATING;
                    // Direction toward (0, -6, -5), e.g. (-1, 0, 0) from OPTIONS_POS or (0, 1, 0)
                    // from WORLDS_POS.
                    this.dirVector = CameraHandler.MAIN_POS - this.cameraTransform.position;
                    this.dirVector.Normalize();
                }
                else
                {
                    if (this.camState == CameraHandler.UPDATING)
                    {
                        // Coming from the splash screen uses the same constant 2 units per second,
                        // going 6 units down from y 0 to y -6.
                        if (LoopHandler.loopPrevState.Equals(LoopHandler.SPLASH_STATE))
                        {
                            this.cameraTransform.position = this.cameraTransform.position + (this.dirVector * scaledDeltaTime * 2f);
                            if (this.cameraTransform.position.y <= CameraHandler.MAIN_POS.y)
                            {
                                this.camState = CameraHandler.IDLE;
                                var tmpCamPos = this.cameraTransform.position;
                                tmpCamPos.y = CameraHandler.MAIN_POS.y;
                                this.cameraTransform.position = tmpCamPos;
                                // Runs only when this splash-to-main move ends, not on the other
                                // routes back to the main menu; the Transform.parent setter keeps
                                // bgMain02's world position.
                                this.bgMain02.parent = this.uiExtraTransform;
                            }
                        }
                        else
                        {
                            // From the store, x goes from -6 up to 0. The speed rises while x is
                            // at most -3 and falls to no less than 1.3 over the last 3 units. On
                            // capped 0.033 s frames the first step is 0.8 × 0.033 = 0.0264 units.
                            if (LoopHandler.loopPrevState.Equals(LoopHandler.STORE_STATE))
                            {
                                if (this.cameraTransform.position.x <= CameraHandler.MAIN_POS.x - CameraHandler.ACC_RANGE_H)
                                {
                                    if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED)
                                    {
                                        // Adds 0.8 per frame, so the ramp length depends on frame
                                        // rate, not on elapsed seconds.
                                        CameraHandler.menuSpeed = CameraHandler.menuSpeed + CameraHandler.MENU_H_ACC;
                                    }
                                    else
                                    {
                                        CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                                    }
                                    this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                }
                                else
                                {
                                    // Slowing zone, reached once x has passed -3. If x is already
                                    // past 0, neither zone moves the camera and the finish check
                                    // below ends the move.
                                    if (this.cameraTransform.position.x <= CameraHandler.MAIN_POS.x)
                                    {
                                        if (this.cameraTransform.position.x >= CameraHandler.MAIN_POS.x - CameraHandler.ACC_RANGE_H)
                                        {
                                            if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED)
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.menuSpeed - CameraHandler.MENU_H_ACC;
                                            }
                                            else
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                                            }
                                            this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                        }
                                    }
                                }
                                // Checked after the step on every frame: once x is past 0, x is
                                // set to exactly 0, the move ends, and menuSpeed returns to 0 so
                                // the next ramp starts from rest.
                                if (!(this.cameraTransform.position.x <= CameraHandler.MAIN_POS.x))
                                {
                                    this.camState = CameraHandler.IDLE;
                                    var tmpCamPos = this.cameraTransform.position;
                                    tmpCamPos.x = CameraHandler.MAIN_POS.x;
                                    this.cameraTransform.position = tmpCamPos;
                                    CameraHandler.menuSpeed = 0;
                                }
                            }
                            else
                            {
                                // From options, the mirror image: x goes from 6 down to 0,
                                // speeding up while x is at least 3 and slowing over the last 3
                                // units.
                                if (LoopHandler.loopPrevState.Equals(LoopHandler.OPTIONS_STATE))
                                {
                                    if (this.cameraTransform.position.x >= CameraHandler.MAIN_POS.x + CameraHandler.ACC_RANGE_H)
                                    {
                                        if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED)
                                        {
                                            CameraHandler.menuSpeed = CameraHandler.menuSpeed + CameraHandler.MENU_H_ACC;
                                        }
                                        else
                                        {
                                            CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                                        }
                                        this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                    }
                                    else
                                    {
                                        if (this.cameraTransform.position.x >= CameraHandler.MAIN_POS.x)
                                        {
                                            if (this.cameraTransform.position.x <= CameraHandler.MAIN_POS.x + CameraHandler.ACC_RANGE_H)
                                            {
                                                if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED)
                                                {
                                                    CameraHandler.menuSpeed = CameraHandler.menuSpeed - CameraHandler.MENU_H_ACC;
                                                }
                                                else
                                                {
                                                    CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                                                }
                                                this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                            }
                                        }
                                    }
                                    // Finishes once the step takes x below 0, setting it back to
                                    // exactly 0.
                                    if (!(this.cameraTransform.position.x >= CameraHandler.MAIN_POS.x))
                                    {
                                        this.camState = CameraHandler.IDLE;
                                        var tmpCamPos = this.cameraTransform.position;
                                        tmpCamPos.x = CameraHandler.MAIN_POS.x;
                                        this.cameraTransform.position = tmpCamPos;
                                        CameraHandler.menuSpeed = 0;
                                    }
                                }
                                else
                                {
                                    // From the worlds screen, y rises from -12 to -6 using the
                                    // vertical step: faster while y is at most -9, slower above
                                    // it.
                                    if (LoopHandler.loopPrevState.Equals(LoopHandler.WORLDS_STATE))
                                    {
                                        if (this.cameraTransform.position.y <= CameraHandler.MAIN_POS.y - CameraHandler.ACC_RANGE_V)
                                        {
                                            if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED)
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.menuSpeed + CameraHandler.MENU_V_ACC;
                                            }
                                            else
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                                            }
                                            this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                        }
                                        else
                                        {
                                            if (this.cameraTransform.position.y <= CameraHandler.MAIN_POS.y)
                                            {
                                                if (this.cameraTransform.position.y >= CameraHandler.MAIN_POS.y - CameraHandler.ACC_RANGE_V)
                                                {
                                                    if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED)
                                                    {
                                                        CameraHandler.menuSpeed = CameraHandler.menuSpeed - CameraHandler.MENU_V_ACC;
                                                    }
                                                    else
                                                    {
                                                        CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                                                    }
                                                    this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                                }
                                            }
                                        }
                                        // Finishes once y passes -6, snapping it to exactly -6.
                                        if (!(this.cameraTransform.position.y <= CameraHandler.MAIN_POS.y))
                                        {
                                            this.camState = CameraHandler.IDLE;
                                            var tmpCamPos = this.cameraTransform.position;
                                            tmpCamPos.y = CameraHandler.MAIN_POS.y;
                                            this.cameraTransform.position = tmpCamPos;
                                            CameraHandler.menuSpeed = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Options is entered only from MAIN_POS, with x going from 0 to 6: faster while x
                // is at most 3, slower for 3 < x ≤ 6, snapped once x passes 6.
                if (LoopHandler.loopMainState.Equals(LoopHandler.OPTIONS_STATE))
                {
                    if (this.camState == CameraHandler.IDLE && this.cameraTransform.position == CameraHandler.MAIN_POS)
                    {
                        this.camState = CameraHandler.UPDATING;
                        this.dirVector = CameraHandler.OPTIONS_POS - this.cameraTransform.position;
                        this.dirVector.Normalize();
                    }
                    else
                    {
                        if (this.camState == CameraHandler.UPDATING)
                        {
                            // Starting from rest on capped 0.033 s frames, the speed reaches 12
                            // after 15 frames, having covered 0.0264 × 120 = 3.168 units, and only
                            // then enters the slowing zone; it never reaches the 18 limit on such
                            // frames.
                            if (this.cameraTransform.position.x <= CameraHandler.OPTIONS_POS.x - CameraHandler.ACC_RANGE_H)
                            {
                                if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED)
                                {
                                    CameraHandler.menuSpeed = CameraHandler.menuSpeed + CameraHandler.MENU_H_ACC;
                                }
                                else
                                {
                                    CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                                }
                                this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                            }
                            else
                            {
                                if (this.cameraTransform.position.x <= CameraHandler.OPTIONS_POS.x)
                                {
                                    if (this.cameraTransform.position.x >= CameraHandler.OPTIONS_POS.x - CameraHandler.ACC_RANGE_H)
                                    {
                                        if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED)
                                        {
                                            CameraHandler.menuSpeed = CameraHandler.menuSpeed - CameraHandler.MENU_H_ACC;
                                        }
                                        else
                                        {
                                            CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                                        }
                                        this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                    }
                                }
                            }
                            // Ends only when x exceeds 6; setting x to exactly 6 makes the later
                            // return to the main menu pass its OPTIONS_POS == check.
                            if (!(this.cameraTransform.position.x <= CameraHandler.OPTIONS_POS.x))
                            {
                                this.camState = CameraHandler.IDLE;
                                var tmpCamPos = this.cameraTransform.position;
                                tmpCamPos.x = CameraHandler.OPTIONS_POS.x;
                                this.cameraTransform.position = tmpCamPos;
                                CameraHandler.menuSpeed = 0;
                            }
                        }
                    }
                }
                else
                {
                    // The store is entered only from MAIN_POS, with x going from 0 down to -6:
                    // faster while x is at least -3, slower between -6 and -3, snapped once x
                    // drops below -6.
                    if (LoopHandler.loopMainState.Equals(LoopHandler.STORE_STATE))
                    {
                        if (this.camState == CameraHandler.IDLE && this.cameraTransform.position == CameraHandler.MAIN_POS)
                        {
                            this.camState = CameraHandler.UPDATING;
                            this.dirVector = CameraHandler.STORE_POS - this.cameraTransform.position;
                            this.dirVector.Normalize();
                        }
                        else
                        {
                            if (this.camState == CameraHandler.UPDATING)
                            {
                                if (this.cameraTransform.position.x >= CameraHandler.STORE_POS.x + CameraHandler.ACC_RANGE_H)
                                {
                                    if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED)
                                    {
                                        CameraHandler.menuSpeed = CameraHandler.menuSpeed + CameraHandler.MENU_H_ACC;
                                    }
                                    else
                                    {
                                        CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                                    }
                                    this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                }
                                else
                                {
                                    if (this.cameraTransform.position.x >= CameraHandler.STORE_POS.x)
                                    {
                                        if (this.cameraTransform.position.x <= CameraHandler.STORE_POS.x + CameraHandler.ACC_RANGE_H)
                                        {
                                            if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED)
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.menuSpeed - CameraHandler.MENU_H_ACC;
                                            }
                                            else
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                                            }
                                            this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                        }
                                    }
                                }
                                // Finishes once x drops below -6, snapping it to exactly -6 and
                                // clearing the speed.
                                if (!(this.cameraTransform.position.x >= CameraHandler.STORE_POS.x))
                                {
                                    this.camState = CameraHandler.IDLE;
                                    var tmpCamPos = this.cameraTransform.position;
                                    tmpCamPos.x = CameraHandler.STORE_POS.x;
                                    this.cameraTransform.position = tmpCamPos;
                                    CameraHandler.menuSpeed = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Worlds is entered from MAIN_POS (moving down) or from STAGES_POS (moving
                        // up). dirVector is (0, -1, 0) or (0, 1, 0), and loopPrevState decides
                        // which bounds are checked.
                        if (LoopHandler.loopMainState.Equals(LoopHandler.WORLDS_STATE))
                        {
                            // A camera left at INGAME_POS matches STAGES_POS here only while Start
                            // has kept z at -5.
                            if (this.camState == CameraHandler.IDLE && (this.cameraTransform.position == CameraHandler.MAIN_POS || this.cameraTransform.position == CameraHandler.STAGES_POS))
                            {
                                this.camState = CameraHandler.UPDATING;
                                this.dirVector = CameraHandler.WORLDS_POS - this.cameraTransform.position;
                                this.dirVector.Normalize();
                            }
                            else
                            {
                                if (this.camState == CameraHandler.UPDATING)
                                {
                                    // From the main menu, y goes from -6 down to -12: faster while
                                    // y is at least -9, slower for the last 3 units, snapped once
                                    // y drops below -12.
                                    if (LoopHandler.loopPrevState.Equals(LoopHandler.MAIN_STATE))
                                    {
                                        if (this.cameraTransform.position.y >= CameraHandler.WORLDS_POS.y + CameraHandler.ACC_RANGE_V)
                                        {
                                            if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED)
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.menuSpeed + CameraHandler.MENU_V_ACC;
                                            }
                                            else
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                                            }
                                            this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                        }
                                        else
                                        {
                                            if (this.cameraTransform.position.y >= CameraHandler.WORLDS_POS.y)
                                            {
                                                if (this.cameraTransform.position.y <= CameraHandler.WORLDS_POS.y + CameraHandler.ACC_RANGE_V)
                                                {
                                                    if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED)
                                                    {
                                                        CameraHandler.menuSpeed = CameraHandler.menuSpeed - CameraHandler.MENU_V_ACC;
                                                    }
                                                    else
                                                    {
                                                        CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                                                    }
                                                    this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                                }
                                            }
                                        }
                                        if (!(this.cameraTransform.position.y >= CameraHandler.WORLDS_POS.y))
                                        {
                                            this.camState = CameraHandler.IDLE;
                                            var tmpCamPos = this.cameraTransform.position;
                                            tmpCamPos.y = CameraHandler.WORLDS_POS.y;
                                            this.cameraTransform.position = tmpCamPos;
                                            CameraHandler.menuSpeed = 0;
                                        }
                                    }
                                    else
                                    {
                                        // From the stages screen, y goes from -18 up to -12:
                                        // faster while y is at most -15, snapped once y passes
                                        // -12.
                                        if (LoopHandler.loopPrevState.Equals(LoopHandler.STAGES_STATE))
                                        {
                                            if (this.cameraTransform.position.y <= CameraHandler.WORLDS_POS.y - CameraHandler.ACC_RANGE_V)
                                            {
                                                if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED)
                                                {
                                                    CameraHandler.menuSpeed = CameraHandler.menuSpeed + CameraHandler.MENU_V_ACC;
                                                }
                                                else
                                                {
                                                    CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                                                }
                                                this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                            }
                                            else
                                            {
                                                if (this.cameraTransform.position.y <= CameraHandler.WORLDS_POS.y)
                                                {
                                                    if (this.cameraTransform.position.y >= CameraHandler.WORLDS_POS.y - CameraHandler.ACC_RANGE_V)
                                                    {
                                                        if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED)
                                                        {
                                                            CameraHandler.menuSpeed = CameraHandler.menuSpeed - CameraHandler.MENU_V_ACC;
                                                        }
                                                        else
                                                        {
                                                            CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                                                        }
                                                        this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                                    }
                                                }
                                            }
                                            if (!(this.cameraTransform.position.y <= CameraHandler.WORLDS_POS.y))
                                            {
                                                this.camState = CameraHandler.IDLE;
                                                var tmpCamPos = this.cameraTransform.position;
                                                tmpCamPos.y = CameraHandler.WORLDS_POS.y;
                                                this.cameraTransform.position = tmpCamPos;
                                                CameraHandler.menuSpeed = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Stages is entered only from WORLDS_POS, with y going from -12 down
                            // to -18 on the same ramp and snapped to -18. STAGES_POS shares x and
                            // y with INGAME_POS, so entering the game afterwards changes z at
                            // most.
                            if (LoopHandler.loopMainState.Equals(LoopHandler.STAGES_STATE))
                            {
                                if (this.camState == CameraHandler.IDLE && this.cameraTransform.position == CameraHandler.WORLDS_POS)
                                {
                                    this.camState = CameraHandler.UPDATING;
                                    this.dirVector = CameraHandler.STAGES_POS - this.cameraTransform.position;
                                    this.dirVector.Normalize();
                                }
                                else
                                {
                                    if (this.camState == CameraHandler.UPDATING)
                                    {
                                        if (this.cameraTransform.position.y >= CameraHandler.STAGES_POS.y + CameraHandler.ACC_RANGE_V)
                                        {
                                            if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED)
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.menuSpeed + CameraHandler.MENU_V_ACC;
                                            }
                                            else
                                            {
                                                CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                                            }
                                            this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                        }
                                        else
                                        {
                                            if (this.cameraTransform.position.y >= CameraHandler.STAGES_POS.y)
                                            {
                                                if (this.cameraTransform.position.y <= CameraHandler.STAGES_POS.y + CameraHandler.ACC_RANGE_V)
                                                {
                                                    if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED)
                                                    {
                                                        CameraHandler.menuSpeed = CameraHandler.menuSpeed - CameraHandler.MENU_V_ACC;
                                                    }
                                                    else
                                                    {
                                                        CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                                                    }
                                                    this.cameraTransform.position = this.cameraTransform.position + this.dirVector * scaledDeltaTime * CameraHandler.menuSpeed;
                                                }
                                            }
                                        }
                                        if (!(this.cameraTransform.position.y >= CameraHandler.STAGES_POS.y))
                                        {
                                            this.camState = CameraHandler.IDLE;
                                            var tmpCamPos = this.cameraTransform.position;
                                            tmpCamPos.y = CameraHandler.STAGES_POS.y;
                                            this.cameraTransform.position = tmpCamPos;
                                            CameraHandler.menuSpeed = 0;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // On the ENTER sub-state with an IDLE camera, Init(true) jumps to
                                // INGAME_POS and sets NONE, so this fires once per entry rather
                                // than on every ENTER frame. A camera still UPDATING at this point
                                // is not placed.
                                if (LoopHandler.loopMainState.Equals(LoopHandler.INGAME_STATE))
                                {
                                    if (LoopHandler.loopSubState.Equals(LoopHandler.ENTER_STATE) && this.camState == CameraHandler.IDLE)
                                    {
                                        this.Init(true);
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
    /// Resets to IDLE with zero speed. With inGame false it also jumps to MAIN_POS so a main-menu
    /// move can start from there; with true the camera stays where it is, and being IDLE again, the
    /// next INGAME ENTER frame places it once more.
    /// </summary>
    public void Clear(bool inGame)
    {
        this.camState = CameraHandler.IDLE;
        if (!inGame)
        {
            this.cameraTransform.position = CameraHandler.MAIN_POS;
        }
        CameraHandler.menuSpeed = 0;
    }
    
    /// <summary>
    /// Has an empty body; calling it has no effect.
    /// </summary>
    public void Main()
    {
    }
}

/*
 * Animates a bomb blast that spins while it grows to scale 4, then shrinks and fades out before
 * destroying its own game object. While its collider exists, OnTriggerStay clears each eligible
 * element the blast touches during stage updating and adds that element's score through
 * ScoreHandler. The collider is destroyed when growth reaches 4, which ends scoring. Clear(false)
 * jumps straight to the shrink-and-fade phase, and Clear(true) destroys the object at once. Update
 * does nothing while the game is paused.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[SerializableAttribute()]
public class BombFXHandler : MonoBehaviour
{
    /// <summary>
    /// Starts in LIVE at x scale 0; y and z are overwritten with x on the first frame, so the blast
    /// grows evenly from nothing.
    /// </summary>
    public BombFXHandler()
    {
        bombFXState = LIVE;
        scaleVector = new Vector3(0, 2, 1);
    }
    
    public virtual void Awake()
    {
        bombFXTransform = transform;
        bombFXRenderer = renderer;
    }
    
    public virtual void Update()
    {
        if(LoopHandler.gameInPause)
            {
            return;
        }
        var elapsed = Time.deltaTime;
        if(bombFXState == LIVE)
            {
            // Growing at SCALE_SPEED (6) units per second, the blast goes from 0 to 4 in about
            // 0.67 s. The check comes before the increment, so the last growth frame can show
            // slightly more than 4 before this branch clamps it on the next frame.
            if(scaleVector.x >= 4)
                {
                scaleVector.x = scaleVector.y = scaleVector.z = 4;
                // Destroying the collider here ends OnTriggerStay scoring for the rest of the
                // blast's life; Clear(false) switches to ZOMBIE without doing this.
                Destroy(collider);
                bombFXTransform.localScale = scaleVector;
                bombFXState = ZOMBIE;
            }
            else
            {
                scaleVector.x += elapsed * SCALE_SPEED;
                scaleVector.y = scaleVector.z = scaleVector.x;
                bombFXTransform.localScale = scaleVector;
            }
        }
        else
        {
            if(bombFXState == ZOMBIE)
                {
                // Shrinks at the same rate, so going from 4 back to 0 also takes about 0.67 s.
                scaleVector.x -= elapsed * SCALE_SPEED;
                scaleVector.y = scaleVector.z = scaleVector.x;
                bombFXTransform.localScale = scaleVector;
                if(scaleVector.x < 0)
                    {
                    scaleVector.x = scaleVector.y = scaleVector.z = 0;
                }
                // Alpha drops by one per second, independently of the shrink. The object is
                // destroyed only when alpha reaches zero, so a blast can sit at scale zero until
                // its fade ends.
                if(bombFXRenderer.material.color.a > 0)
                    {
                    var newColor = bombFXRenderer.material.color;
                    newColor.a = bombFXRenderer.material.color.a - elapsed;
                    bombFXRenderer.material.color = newColor;
                }
                else
                {
                    if(bombFXRenderer.material.color.a <= 0)
                        {
                        Clear(true);
                    }
                }
            }
        }
        // Spins at 200 degrees per second about z in both phases.
        bombFXTransform.Rotate(0, 0, elapsed * 200);
    }
    
    /// <summary>
    /// false starts the shrink-and-fade from the current scale; true destroys the whole game object
    /// immediately.
    /// </summary>
    public virtual void Clear(bool total)
    {
        if(!total)
            {
            bombFXState = ZOMBIE;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    /// <summary>
    /// The blast scores on every frame that an element stays in the trigger, so an element that
    /// Clear(false) has already turned ZOMBIE is skipped, or it would be scored again.
    /// </summary>
    public virtual void OnTriggerStay(Collider other)
    {
        // Scoring is limited to the in-game or paused main states and to the stage's UPDATING
        // state; contacts with objects not tagged ET1 or ET2 are ignored.
        if(LoopHandler.loopMainState == LoopHandler.INGAME_STATE || LoopHandler.loopMainState == LoopHandler.PAUSE_STATE)
            {
            if(StageHandler.stageState == StageHandler.UPDATING)
                {
                if(other.CompareTag("ET1") || other.CompareTag("ET2"))
                    {
                    // Every ET1 or ET2 object is expected to carry an ElementHandler.
                    var elementHandler = (ElementHandler)other.gameObject.GetComponent(typeof(ElementHandler));
                    // Elements still in their BORN state, and those already cleared, are left
                    // untouched and not scored.
                    if(elementHandler.elementState == ElementHandler.BORN || elementHandler.elementState == ElementHandler.ZOMBIE)
                        {
                        return;
                    }
                    // Stars are left to the comets: the blast neither clears nor scores them.
                    if(elementHandler.elementType == ElementHandler.STAR)
                        {
                        return;
                    }
                    elementHandler.Clear(false);
                    // Energies of one kind share one score constant whatever their colour; all
                    // five standard colours use STD_ENERGY_SCORE, for example.
                    if(elementHandler.elementType == ElementHandler.STD_BLUE_ENERGY || elementHandler.elementType == ElementHandler.STD_RED_ENERGY || elementHandler.elementType == ElementHandler.STD_GREEN_ENERGY || elementHandler.elementType == ElementHandler.STD_PURPLE_ENERGY || elementHandler.elementType == ElementHandler.STD_YELLOW_ENERGY)
                        {
                        ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
                    }
                    else
                    {
                        if(elementHandler.elementType == ElementHandler.KING_BLUE_ENERGY || elementHandler.elementType == ElementHandler.KING_RED_ENERGY || elementHandler.elementType == ElementHandler.KING_GREEN_ENERGY || elementHandler.elementType == ElementHandler.KING_PURPLE_ENERGY || elementHandler.elementType == ElementHandler.KING_YELLOW_ENERGY)
                            {
                            ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
                        }
                        else
                        {
                            if(elementHandler.elementType == ElementHandler.BALLOON_BLUE_ENERGY || elementHandler.elementType == ElementHandler.BALLOON_RED_ENERGY || elementHandler.elementType == ElementHandler.BALLOON_GREEN_ENERGY || elementHandler.elementType == ElementHandler.BALLOON_PURPLE_ENERGY || elementHandler.elementType == ElementHandler.BALLOON_YELLOW_ENERGY)
                                {
                                ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
                            }
                            else
                            {
                                if(elementHandler.elementType == ElementHandler.GHOST_ENERGY)
                                    {
                                    ScoreHandler.ComputeScore(ElementHandler.GHOST_ENERGY_SCORE, true, false);
                                }
                                else
                                {
                                    if(elementHandler.elementType == ElementHandler.RAINBOW_ENERGY)
                                        {
                                        ScoreHandler.ComputeScore(ElementHandler.RAINBOW_ENERGY_SCORE, true, false);
                                    }
                                    else
                                    {
                                        // Any other type is scored with ET2_SCORE and the second
                                        // flag set to false.
                                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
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
    /// LIVE has no initializer and so is 0.
    /// </summary>
    public static int LIVE;
    public static int NONE = -1;
    public static int ZOMBIE = 1;
    private int bombFXState;
    private Vector3 scaleVector;
    public static float SCALE_SPEED = 6f;
    private Transform bombFXTransform;
    private Renderer bombFXRenderer;
    public virtual void Main()
    {
    }
}

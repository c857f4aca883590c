/*
 * Makes an arrow button bob horizontally between 0.15 units on either side of its resting x
 * position eXPos. Each cycle has a slow leg at 1 unit per second toward the slideDir side, then a
 * fast leg at 3 units per second to the opposite limit. slideDir 0 makes the slow leg go left; any
 * other value mirrors it. Init switches the animation on, and Clear switches it off and parks the
 * arrow at the slow leg's limit.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[SerializableAttribute()]
public class ButtonArrowHandler : MonoBehaviour
{
    /// <summary>
    /// SLIDE_LEFT and SLIDE_RIGHT name the slow and fast legs; the actual direction of each depends
    /// on slideDir.
    /// </summary>
    public ButtonArrowHandler()
    {
        slideAnimState = SLIDE_LEFT;
    }
    
    /// <summary>
    /// Start shares this capture with Clear: whichever runs first records eXPos. The resting
    /// position is therefore read before Clear can shift the arrow by 0.15, and it is never read
    /// again.
    /// </summary>
    public virtual void Start()
    {
        if(eTransform == null)
            {
            eTransform = transform;
            eXPos = eTransform.position.x;
        }
    }
    
    public virtual void Init()
    {
        enabled = true;
    }
    
    public virtual void Update()
    {
        var elapsed = Time.deltaTime;
        float moveLimit = default(float);
        Vector3 toSet = default(Vector3);
        // Example with slideDir 0 and eXPos 1: the slow leg runs from 1.15 down to 0.85 in 0.3 s,
        // then the fast leg returns to 1.15 in 0.1 s. The very first slow leg starts at 1, so it
        // takes 0.15 s.
        if(slideAnimState == SLIDE_LEFT)
            {
            if(slideDir == 0)
                {
                moveLimit = (eXPos - 0.15F);
                toSet = eTransform.position;
                toSet.x = eTransform.position.x - elapsed;
                eTransform.position = toSet;
                // Overshoot from a long frame is clamped back to the limit before the leg
                // switches, so the arrow never goes past eXPos ± 0.15.
                if(eTransform.position.x <= moveLimit)
                    {
                    toSet = eTransform.position;
                    toSet.x = moveLimit;
                    eTransform.position = toSet;
                    slideAnimState = SLIDE_RIGHT;
                }
            }
            else
            {
                moveLimit = (eXPos + 0.15F);
                toSet = eTransform.position;
                toSet.x = eTransform.position.x + elapsed;
                eTransform.position = toSet;
                if(eTransform.position.x >= moveLimit)
                    {
                    toSet = eTransform.position;
                    toSet.x = moveLimit;
                    eTransform.position = toSet;
                    slideAnimState = SLIDE_RIGHT;
                }
            }
        }
        else
        {
            if(slideAnimState == SLIDE_RIGHT)
                {
                if(slideDir == 0)
                    {
                    moveLimit = (eXPos + 0.15F);
                    toSet = eTransform.position;
                    toSet.x = eTransform.position.x + (elapsed * 3);
                    eTransform.position = toSet;
                    if(eTransform.position.x >= moveLimit)
                        {
                        toSet = eTransform.position;
                        toSet.x = moveLimit;
                        eTransform.position = toSet;
                        slideAnimState = SLIDE_LEFT;
                    }
                }
                else
                {
                    moveLimit = (eXPos - 0.15F);
                    toSet = eTransform.position;
                    toSet.x = eTransform.position.x - (elapsed * 3);
                    eTransform.position = toSet;
                    if(eTransform.position.x <= moveLimit)
                        {
                        toSet = eTransform.position;
                        toSet.x = moveLimit;
                        eTransform.position = toSet;
                        slideAnimState = SLIDE_LEFT;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Leaves the state on the slow leg with the arrow already at that leg's limit, so after Init
    /// the first frame flips straight into the fast leg.
    /// </summary>
    public virtual void Clear()
    {
        enabled = false;
        slideAnimState = SLIDE_LEFT;
        if(eTransform == null)
            {
            eTransform = transform;
            eXPos = eTransform.position.x;
        }
        if(slideDir == 0)
            {
            var toSet = eTransform.position;
            toSet.x = eXPos - 0.15F;
            eTransform.position = toSet;
        }
        else
        {
            var toSet = eTransform.position;
            toSet.x = eXPos + 0.15F;
            eTransform.position = toSet;
        }
    }
    
    public static int SLIDE_LEFT;
    public static int SLIDE_RIGHT = 1;
    private int slideAnimState;
    private Transform eTransform;
    public int slideDir;
    public float eXPos;
    public virtual void Main()
    {
    }
}

/*
 * Flashes a button red for CHANGECOLOR_TIMER_TTL (0.2 s) when buttonPressed is called. It then
 * restores white and disables the component, so Update stops running.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[SerializableAttribute()]
public class ButtonStandardHandler : MonoBehaviour
{
    public ButtonStandardHandler()
    {
        baseColor = Color.white;
        pressedColor = Color.red;
    }
    
    public virtual void Awake()
    {
        buttonRenderer = renderer;
    }
    
    public virtual void Init()
    {
        enabled = true;
        changeColorTimer = 0;
        renderer.material.color = pressedColor;
    }
    
    public virtual void Update()
    {
        if(state == PRESSED)
            {
            var elapsed = Time.deltaTime;
            changeColorTimer += elapsed;
            // Clear disables the component, so this check ends the per-frame work until the next
            // press.
            if(changeColorTimer >= CHANGECOLOR_TIMER_TTL)
                {
                Clear();
                state = RELEASED;
            }
        }
    }
    
    /// <summary>
    /// Calling this again during a flash restarts the 0.2 s timer from zero.
    /// </summary>
    public virtual void buttonPressed()
    {
        Init();
        state = PRESSED;
    }
    
    public virtual void Clear()
    {
        enabled = false;
        changeColorTimer = 0;
        renderer.material.color = baseColor;
    }
    
    private Color baseColor;
    private Color pressedColor;
    public static int RELEASED;
    public static int PRESSED = 1;
    private int state;
    public static float CHANGECOLOR_TIMER_TTL = 0.2F;
    private float changeColorTimer;
    private Renderer buttonRenderer;
    public virtual void Main()
    {
    }
}

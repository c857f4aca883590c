/*
 * Fades an ice effect's material alpha through a short life cycle, advanced by Update on each
 * unpaused frame. Init shows the renderer and enters BORN, where alpha rises at ALPHA_SPEED per
 * second to 1. LIVE then lowers it to a resting 0.5. Clear switches to ZOMBIE, which fades alpha
 * to 0, then disables the component and its renderer and returns to NONE until Init runs again.
 */
using UnityEngine;

[System.Serializable]
public class IceFXHandler : MonoBehaviour {

public static int NONE = -1;
public static int BORN = 0;
public static int LIVE = 1;
public static int ZOMBIE = 2;
public static float ALPHA_SPEED = 3.0f;

public int iceFXState;

private Renderer iceFXRenderer;

public IceFXHandler () {
iceFXState = NONE;
}

public virtual void Awake () {
iceFXRenderer = GetComponent<Renderer>();
}

public virtual void Init () {
enabled = true;
iceFXRenderer.enabled = true;
iceFXState = BORN;
}

public virtual void Update () {
if(LoopHandler.gameInPause)
return;

float dTime = Time.deltaTime;

Color color;
if(iceFXState == BORN) {
// Any overshoot past 1 from the last step is snapped back to 1 here. Rising from 0 at ALPHA_SPEED
// 3 takes about a third of a second.
if(!(iceFXRenderer.material.color.a < 1)) {
color = iceFXRenderer.material.color;
color.a = 1;

iceFXRenderer.material.color = color;
iceFXState = LIVE;
} else {
color = iceFXRenderer.material.color;
color.a = iceFXRenderer.material.color.a+dTime*ALPHA_SPEED;

iceFXRenderer.material.color = color;
}
} else if(iceFXState == LIVE) {
if(!(iceFXRenderer.material.color.a > 0.5f)) {
color = iceFXRenderer.material.color;
color.a = 0.5f;

iceFXRenderer.material.color = color;
} else {
color = iceFXRenderer.material.color;
color.a = iceFXRenderer.material.color.a-dTime*ALPHA_SPEED;

iceFXRenderer.material.color = color;
}
} else if (iceFXState == ZOMBIE) {
if(!(iceFXRenderer.material.color.a > 0)) {
enabled = false;
iceFXRenderer.enabled = false;
iceFXState = NONE;

color = iceFXRenderer.material.color;
color.a = 0;

iceFXRenderer.material.color = color;
} else {
color = iceFXRenderer.material.color;
color.a = iceFXRenderer.material.color.a-dTime*ALPHA_SPEED;

iceFXRenderer.material.color = color;
}
}
}

public virtual void Clear () {
iceFXState = ZOMBIE;
}
}

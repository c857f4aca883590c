/*
 * Runs the game-over line: it fades in, scrolls its texture, tints toward red during a warning,
 * fades out on Clear(false), and requests game over when an ET1 piece touches it. Init resets the
 * shared static state and enters BORN, where alpha rises by one per second to 1. LIVE then scrolls
 * the texture by currentSpeed per second and blends the color according to lineSubState. This
 * class only ever resets lineSubState, currentSpeed and warningZone to NONE, NORMAL_SPEED and
 * false; it never raises a warning itself.
 */
using UnityEngine;

[System.Serializable]
public class LineHandler : MonoBehaviour {

public static int NONE = -1;
public static int BORN = 0;
public static int LIVE = 1;
public static int ZOMBIE = 2;
public static int WARNING = 3;
public static float NORMAL_SPEED = 0.15f;
public static float WARNING_SPEED = 0.45f;
public static float CHANGE_COLOR_SPEED = 1.5f;
public static int lineSubState = NONE;
public static float currentSpeed = NORMAL_SPEED;
public static bool warningZone = false;

private int lineState;
private float texOffset;
public static Renderer gameoverLineRenderer;
private Vector2 offsetVector;
private Color normalColor;
private Color warningColor;
public static Color currentColor;
public static float t;

public StageHandler stageScript;

public LineHandler () {
lineState = NONE;
texOffset = 0;
offsetVector = Vector2.zero;
normalColor = Color.white;
warningColor = Color.red;
}


public virtual void Awake () {
gameoverLineRenderer = GetComponent<Renderer>();
}

public virtual void LoadInGameAssets () {
gameoverLineRenderer.material.mainTexture = (Texture2D)Resources.Load("Textures/UI_InGame/gameover_line_512");
}

public virtual void UnloadInGameAssets () {
gameoverLineRenderer.material.mainTexture = null;
}

public virtual void Init () {
enabled = true;
gameoverLineRenderer.enabled = true;
lineState = BORN;
lineSubState = NONE;
texOffset = 0;
currentSpeed = NORMAL_SPEED;
warningZone = false;
currentColor = normalColor;
t = 0;

var color = gameoverLineRenderer.material.color;
color.a = 0;
gameoverLineRenderer.material.color = color;
}

public virtual void Update () {
if(LoopHandler.gameInPause)
return;

var dTime = Time.deltaTime;
Color color;
if(lineState == BORN) {
color = gameoverLineRenderer.material.color;
color.a = gameoverLineRenderer.material.color.a+dTime;
gameoverLineRenderer.material.color = color;

if(!(gameoverLineRenderer.material.color.a < 1)) {
color = gameoverLineRenderer.material.color;
color.a = 1;
gameoverLineRenderer.material.color = color;

lineState = LIVE;
}
} else if(lineState == LIVE) {
// t accumulates while the lerp runs from currentColor, so at CHANGE_COLOR_SPEED 1.5 red is reached
// after about 0.67 seconds. Color.Lerp clamps, so the material then equals warningColor exactly,
// which is what the next branch tests for.
if(lineSubState == WARNING && gameoverLineRenderer.material.color != warningColor) {
t += Time.deltaTime;
gameoverLineRenderer.material.color = Color.Lerp(currentColor, warningColor, t*CHANGE_COLOR_SPEED);
} else if (lineSubState == WARNING && gameoverLineRenderer.material.color == warningColor) {
// The warning ends only once red is fully reached and warningZone has not been set again since the
// reset below. currentColor becomes red, so the NONE branch then fades from red back to white.
if(!warningZone) {
lineSubState = NONE;
t = 0;
currentColor = warningColor;
currentSpeed = NORMAL_SPEED;
}
} else if (lineSubState == NONE && gameoverLineRenderer.material.color != normalColor) {
t += Time.deltaTime;
gameoverLineRenderer.material.color = Color.Lerp(currentColor, normalColor, t*CHANGE_COLOR_SPEED);
}
// Reset on every LIVE frame, so the warning lasts only while warningZone is set again each frame.
warningZone = false;

texOffset += dTime*currentSpeed;
offsetVector.x = texOffset;
gameoverLineRenderer.material.mainTextureOffset = offsetVector;
} else if (lineState == ZOMBIE) {
color = gameoverLineRenderer.material.color;
color.a = gameoverLineRenderer.material.color.a-dTime;
gameoverLineRenderer.material.color = color;

if(!(gameoverLineRenderer.material.color.a > 0)) {
color = gameoverLineRenderer.material.color;
color.a = 0;

gameoverLineRenderer.material.color = color;
Clear(true);

}
}
}

public virtual void Clear (bool total) {
if(!total)
lineState = ZOMBIE;
else {
enabled = false;
gameoverLineRenderer.enabled = false;
lineState = NONE;
lineSubState = NONE;
gameoverLineRenderer.material.color = normalColor;
offsetVector = Vector2.zero;
gameoverLineRenderer.material.mainTextureOffset = offsetVector;
}
}

public virtual void OnTriggerStay (Collider other) {
if(other.CompareTag("ET1")) {
// Game over is requested only during the in-game update state, and only when no game-over,
// stage-clear or pause request is already pending.
if(LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE && !LoopHandler.needGameoverState && !LoopHandler.needStageclearState && !LoopHandler.needPauseState)
LoopHandler.needGameoverState = true;
} else if (other.CompareTag("ET2")) {
ElementHandler auxElement = (ElementHandler)other.gameObject.GetComponent(typeof(ElementHandler));
auxElement.Clear(false);
} else if (other.CompareTag("PU")) {
PowerUpHandler auxPowerUp = (PowerUpHandler)other.gameObject.GetComponent(typeof(PowerUpHandler));
auxPowerUp.Clear(false);
}
}
}

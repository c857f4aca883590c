/*
 * Widens a laser beam and clears and scores the pieces it sweeps over. While LIVE, each unpaused
 * Update grows the local x scale at 10*SCALE_SPEED per second up to 10, keeping y at 2 and z at 1.
 * Reaching 10 removes the collider and enters ZOMBIE, which lowers alpha by one per second and
 * then destroys the GameObject. OnTriggerStay acts only in the in-game or pause loop state while
 * the stage is UPDATING. It clears each live ET1 or ET2 piece the beam touches and adds the score
 * for that piece's type.
 */
using UnityEngine;

[System.Serializable]
public class LaserFXHandler : MonoBehaviour {

public static int NONE = -1;
public static int LIVE = 0;
public static int ZOMBIE = 1;
public static float SCALE_SPEED = 2.0f;

private int laserFXState;
private Vector3 scaleVector;
private Transform lfxTransform;
private Renderer lfxRenderer;

public LaserFXHandler () {
laserFXState = LIVE;
scaleVector = new Vector3(0, 2, 1);
}


public virtual void Awake () {
lfxTransform = GetComponent<Transform>();
lfxRenderer = GetComponent<Renderer>();
}

public virtual void Update () {
if(LoopHandler.gameInPause)
return;

var dTime = Time.deltaTime;
if(laserFXState == LIVE) {

// At SCALE_SPEED 2 the width grows 20 per second, so from 0 it reaches 10 after about half a
// second; the step that overshoots is clamped to 10 here.
if(!(scaleVector.x < 10)) {
scaleVector.x = 10;
// With the collider gone, OnTriggerStay stops firing, so the fading beam clears nothing further.
Destroy(GetComponent<Collider>());
lfxTransform.localScale = scaleVector;
laserFXState = ZOMBIE;
} else {
scaleVector.x = scaleVector.x+dTime*10*SCALE_SPEED;
lfxTransform.localScale = scaleVector;
}
} else if(laserFXState == ZOMBIE) {
if(!(lfxRenderer.material.color.a <= 0)) {
var color = lfxRenderer.material.color;
color.a = lfxRenderer.material.color.a - dTime;
lfxRenderer.material.color = color;
} else {
if(!(lfxRenderer.material.color.a > 0))
Clear(true);
}
}
}

/// <summary>
/// Clear(false) only starts the fade, while Clear(true) destroys the whole GameObject at once.
/// </summary>
public virtual void Clear (bool total) {
if(!total)
laserFXState = ZOMBIE;
else
Destroy(gameObject);
}



public virtual void OnTriggerStay (Collider other) {
if(LoopHandler.loopMainState == LoopHandler.INGAME_STATE || LoopHandler.loopMainState == LoopHandler.PAUSE_STATE)
if(StageHandler.stageState == StageHandler.UPDATING)
if(other.CompareTag("ET1") || other.CompareTag("ET2")) {
// Every object tagged ET1 or ET2 is expected to carry an ElementHandler, since the result is used
// without a null check.
ElementHandler auxElement = (ElementHandler)other.gameObject.GetComponent(typeof(ElementHandler));
// Pieces still in BORN are skipped until they are live. OnTriggerStay runs every physics step
// while overlapping, so pieces already cleared (ZOMBIE) are skipped too, or they would be scored
// again.
if(auxElement.elementState == ElementHandler.BORN || auxElement.elementState == ElementHandler.ZOMBIE)
return;
// STAR pieces are left to the comets: the laser neither clears nor scores them.
if(auxElement.elementType == ElementHandler.STAR)
return;
// The piece is cleared before it is scored. Each energy family passes true as the second argument
// to ComputeScore, while a type matched by none of the branches gets ET2_SCORE with false.
auxElement.Clear(false);
// MODE SCORING
if(auxElement.elementType == ElementHandler.STD_BLUE_ENERGY || auxElement.elementType == ElementHandler.STD_RED_ENERGY || auxElement.elementType == ElementHandler.STD_GREEN_ENERGY
|| auxElement.elementType == ElementHandler.STD_PURPLE_ENERGY || auxElement.elementType == ElementHandler.STD_YELLOW_ENERGY)
ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
else if(auxElement.elementType == ElementHandler.KING_BLUE_ENERGY || auxElement.elementType == ElementHandler.KING_RED_ENERGY || auxElement.elementType == ElementHandler.KING_GREEN_ENERGY
|| auxElement.elementType == ElementHandler.KING_PURPLE_ENERGY || auxElement.elementType == ElementHandler.KING_YELLOW_ENERGY)
ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
else if(auxElement.elementType == ElementHandler.BALLOON_BLUE_ENERGY || auxElement.elementType == ElementHandler.BALLOON_RED_ENERGY || auxElement.elementType == ElementHandler.BALLOON_GREEN_ENERGY
|| auxElement.elementType == ElementHandler.BALLOON_PURPLE_ENERGY || auxElement.elementType == ElementHandler.BALLOON_YELLOW_ENERGY)
ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
else if(auxElement.elementType == ElementHandler.GHOST_ENERGY)
ScoreHandler.ComputeScore(ElementHandler.GHOST_ENERGY_SCORE, true, false);
else if(auxElement.elementType == ElementHandler.RAINBOW_ENERGY)
ScoreHandler.ComputeScore(ElementHandler.RAINBOW_ENERGY_SCORE, true, false);
else
ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
// MODE SCORING
}
}
}

/*
 * Runs one in-game stage of the playfield: Awake hides every playfield object, Start lays them out
 * for the device's screen aspect ratio, and Init loads textures, shows the objects and initialises
 * the cannon, score, generator and game-over line. Update then drives a state machine kept in the
 * static stageState. INITING fades the skin and energy bar in, UPDATING grows the energy bar with
 * the score and requests stage clear from LoopHandler, and CLEARING fades out, then switches
 * everything off once the effects and generator have no children left. Clear enters CLEARING and
 * clears the child handlers. ClearFinal hides the background and, when total is true, drops loaded
 * assets.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StageHandler : MonoBehaviour {

 /// <summary>
 /// INITING has no initializer, so it is 0, which keeps it distinct from NONE (-1), UPDATING (1)
 /// and CLEARING (2).
 /// </summary>
 public static int INITING;
 public static int NONE = -1;
 public static int UPDATING = 1;
 public static int CLEARING = 2;
 /// <summary>
 /// Equals 6 worlds times the 8 stages per world that Init uses when it turns currentStage into a
 /// global index.
 /// </summary>
 public static int STAGES_COUNT = 48;
 /// <summary>
 /// These three fields are static, so they are shared by every instance and can be set by other
 /// classes before Init runs; NONE means not chosen yet.
 /// </summary>
 public static int stageState = NONE;
 public static int currentWorld = NONE;
 public static int currentStage = NONE;
 /// <summary>
 /// The x scale of the inner energy bar at full score. Only Start sets it, per aspect ratio, so if
 /// no branch there matches it stays 0 and the bar never grows.
 /// </summary>
 private float maxEnergybarInsideScale;

 public GeneratorHandler generatorScript;
 public CannonHandler cannonScript;
 public ScoreHandler scoreScript;
 public LineHandler gameoverLineScript;
 
 public Transform effectsTransform;
public Renderer worldBGRenderer;
public Renderer skinRenderer;
 public Renderer eEnergybarOutsideRenderer;
 public Renderer eEnergybarInsideRenderer;
 public Transform eEnergybarInsideTransform;

 public MeshFilter energybarOutsideMeshFilter;
 public MeshFilter energybarInsideMeshFilter;
 
 public Transform leftBorderTransform;
 public Transform rightBorderTransform;
 public Transform upBorderTransform;
 public Transform downBorderTransform;

 /// <summary>
 /// Texture cache. UnloadInGameAssets nulls it, so the next LoadInGameAssets loads it again.
 /// </summary>
 private Texture2D worldBGTex;
 private Texture2D skinTex;
 
 public Transform particlesBlueFX;
public Transform particlesRedFX;
public Transform particlesYellowFX;
public Transform particlesGreenFX;
public Transform particlesPurpleFX;
public Transform particlesBounceFX;
public Transform particlesGhostFX;
public Transform particlesRainbowFX;

 /// <summary>
 /// Hides every playfield object and disables the renderers as well, so nothing draws until Init
 /// switches them back on.
 /// </summary>
 public virtual void Awake() {
    effectsTransform.gameObject.active = false; //Deactivate the effects gameObject
    worldBGRenderer.gameObject.active = false;
    skinRenderer.gameObject.active = false;
    eEnergybarOutsideRenderer.gameObject.active = false;
    eEnergybarInsideRenderer.gameObject.active = false;
    leftBorderTransform.gameObject.active = false;
    rightBorderTransform.gameObject.active = false;
    upBorderTransform.gameObject.active = false;
    downBorderTransform.gameObject.active = false;
    generatorScript.gameObject.active = false;
    cannonScript.gameObject.active = false;
    gameoverLineScript.gameObject.active = false;
    GeneratorHandler.iceFXScript.gameObject.active = false;
    worldBGRenderer.enabled = false;
    skinRenderer.enabled = false;
    eEnergybarOutsideRenderer.enabled = false;
    eEnergybarInsideRenderer.enabled = false;
    
     // MeshFilter.mesh returns this filter's own mesh instance, so the edits below affect only
     // this bar.
     Mesh energybarInsideMesh = energybarInsideMeshFilter.mesh;
    // Mesh.vertices returns a copy, so the shifted array must be assigned back, as the line after
    // the loop does.
    Vector3[] vertices = energybarInsideMesh.vertices;
    for (int i = 0; i < vertices.Length; i++ ) {
        // Moves every vertex 0.1255 units along -x relative to the pivot. Because Update changes
        // only scale.x, this shift decides which point stays fixed while the bar grows.
        vertices[i].x = vertices[i].x - 0.1255f;}
    energybarInsideMesh.vertices = vertices;
    
    // Build texture UV
    Vector2[] UVs = new Vector2[4];
    // UVs maps the lower half of the texture (v from 0 to 0.5) and UVs2 maps the upper half (v
    // from 0.5 to 1). Each array has four entries, so each mesh must have exactly four vertices,
    // because Unity requires one uv per vertex.
    Vector2[] UVs2 = new Vector2[4];
    UVs[0] = new Vector2(0, 0);
    UVs[1] = new Vector2(1, 0);
    UVs[2] = new Vector2(1, 0.5f);
    UVs[3] = new Vector2(0, 0.5f);
    UVs2[0] = new Vector2(0, 0.5f);
    UVs2[1] = new Vector2(1, 0.5f);
    UVs2[2] = new Vector2(1, 1);
    UVs2[3] = new Vector2(0, 1);

    //Set uv on mesh
    energybarOutsideMeshFilter.mesh.uv = UVs;
    // Both bars get the same atlas in LoadInGameAssets, so only these uv halves make the inside
    // and outside bars look different.
    energybarInsideMeshFilter.mesh.uv = UVs2;
}

 /// <summary>
 /// Picks one layout per LoopHandler.deviceScreenAR value. If no value matches, every transform
 /// keeps its scene setting. In every branch the right border mirrors the left border's x, and the
 /// down border collider's centre y is -0.6.
 /// </summary>
 public virtual void Start() {
    // The cast throws if the down border's collider is not a BoxCollider.
    BoxCollider downBorderCollider = (BoxCollider)downBorderTransform.collider;
    Vector3 position;
    Vector3 scale;
    Vector3 center;
    if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2) { //3:2
        worldBGRenderer.transform.localScale = new Vector3(1, 1.0f, 1);
        GeneratorHandler.iceFXScript.transform.localScale = new Vector3(1, 1.0f, 1);
        skinRenderer.transform.localScale = new Vector3(1, 1, 1);
        gameoverLineScript.transform.position = new Vector3(0.0f, -20.16f, 0.1f);
        gameoverLineScript.transform.localScale = new Vector3(13, 1, 1);
        // The z term 1.0f - 0.0f is simply 1.
        eEnergybarOutsideRenderer.transform.localScale = new Vector3(8.96f, 1.12f, 1.0f - 0.0f);
        position = eEnergybarInsideTransform.position;
        position.x = -0.959f;
        eEnergybarInsideTransform.position = position;
        scale = eEnergybarInsideTransform.localScale;
        scale.y = 1.12f;
        eEnergybarInsideTransform.localScale = scale;
        // The maximum is slightly below the outside bar's x scale (8.89 against 8.96), so a full
        // inner bar stays inside the frame. Every branch keeps this pattern.
        maxEnergybarInsideScale = 8.89f;
        position = leftBorderTransform.position;
        position.x = 0.05f;
        leftBorderTransform.position = position;
        position = rightBorderTransform.position;
        // Mirroring the left border's x means changing left alone moves both walls symmetrically.
        position.x = -leftBorderTransform.position.x;
        rightBorderTransform.position = position;
        position = upBorderTransform.position;
        position.y = -18.4f;
        upBorderTransform.position = position;
        center = downBorderCollider.center;
        center.y = -0.6f;
        downBorderCollider.center = center;
    } else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3) { //4:3
        // This is the only branch that enlarges the background and ice effect, by 1.11 and 1.1.
        worldBGRenderer.transform.localScale = new Vector3(1.11f, 1.11f, 1);
        skinRenderer.transform.localScale = new Vector3(1.115f, 1, 1);
        GeneratorHandler.iceFXScript.transform.localScale = new Vector3(1.1f, 1.1f, 1);
        gameoverLineScript.transform.position = new Vector3(0.0f, -20.12f, 0.1f);
        gameoverLineScript.transform.localScale = new Vector3(14.1f, 1, 1);
        eEnergybarOutsideRenderer.transform.localScale = new Vector3(10.0f, 1.25f, 1.0f - 0.0f);
        position = eEnergybarInsideTransform.position;
        position.x = -1.07f;
        eEnergybarInsideTransform.position = position;
        scale = eEnergybarInsideTransform.localScale;
        scale.y = 1.25f;
        eEnergybarInsideTransform.localScale = scale;
        maxEnergybarInsideScale = 9.92f;
        position = leftBorderTransform.position;
        position.x = -0.15f;
        leftBorderTransform.position = position;
        position = rightBorderTransform.position;
        position.x = -leftBorderTransform.position.x;
        rightBorderTransform.position = position;
        position = upBorderTransform.position;
        position.y = -18.365f;
        upBorderTransform.position = position;
        center = downBorderCollider.center;
        center.y = -0.6f;
        downBorderCollider.center = center;
    } else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3) { //5:3
        worldBGRenderer.transform.localScale = new Vector3(1, 1.0f, 1);
        GeneratorHandler.iceFXScript.transform.localScale = new Vector3(1, 1.0f, 1);
        skinRenderer.transform.localScale = new Vector3(0.94f, 1, 1);
        gameoverLineScript.transform.position = new Vector3(0.0f, -20.36f, 0.1f);
        gameoverLineScript.transform.localScale = new Vector3(13.3f, 1.0f, 1);
        eEnergybarOutsideRenderer.transform.localScale = new Vector3(8.48f, 1.06f, 1.0f - 0.0f);
        position = eEnergybarInsideTransform.position;
        position.x = -0.906f;
        eEnergybarInsideTransform.position = position;
        scale = eEnergybarInsideTransform.localScale;
        scale.y = 1.06f;
        eEnergybarInsideTransform.localScale = scale;
        maxEnergybarInsideScale = 8.4f;
        position = leftBorderTransform.position;
        position.x = 0.015f;
        leftBorderTransform.position = position;
        position = rightBorderTransform.position;
        position.x = -leftBorderTransform.position.x;
        rightBorderTransform.position = position;
        position = upBorderTransform.position;
        position.y = -18.1f;
        upBorderTransform.position = position;
        center = downBorderCollider.center;
        center.y = -0.6f;
        downBorderCollider.center = center;
    } else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B) { //5:3 b
        worldBGRenderer.transform.localScale = new Vector3(1, 1.0f, 1);
        GeneratorHandler.iceFXScript.transform.localScale = new Vector3(1, 1.0f, 1);
        skinRenderer.transform.localScale = new Vector3(0.94f, 1, 1);
        gameoverLineScript.transform.position = new Vector3(0.0f, -20.36f, 0.1f);
        gameoverLineScript.transform.localScale = new Vector3(13.3f, 1.0f, 1);
        eEnergybarOutsideRenderer.transform.localScale = new Vector3(8.49f, 1.06125f, 1.0f - 0.0f);
        position = eEnergybarInsideTransform.position;
        position.x = -0.908f;
        eEnergybarInsideTransform.position = position;
        scale = eEnergybarInsideTransform.localScale;
        scale.y = 1.06125f;
        eEnergybarInsideTransform.localScale = scale;
        maxEnergybarInsideScale = 8.42f;
        position = leftBorderTransform.position;
        position.x = 0.015f;
        leftBorderTransform.position = position;
        position = rightBorderTransform.position;
        position.x = -leftBorderTransform.position.x;
        rightBorderTransform.position = position;
        position = upBorderTransform.position;
        position.y = -18.1f;
        upBorderTransform.position = position;
        center = downBorderCollider.center;
        center.y = -0.6f;
        downBorderCollider.center = center;
    } else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9) { //16:9
        worldBGRenderer.transform.localScale = new Vector3(1, 1.0f, 1);
        GeneratorHandler.iceFXScript.transform.localScale = new Vector3(1, 1.0f, 1);
        skinRenderer.transform.localScale = new Vector3(0.88f, 1, 1);
        gameoverLineScript.transform.position = new Vector3(0.0f, -20.44f, 0.1f);
        gameoverLineScript.transform.localScale = new Vector3(12.8f, 1, 1);
        eEnergybarOutsideRenderer.transform.localScale = new Vector3(7.96f, 0.995f, 1.0f - 0.0f);
        position = eEnergybarInsideTransform.position;
        position.x = -0.851f;
        eEnergybarInsideTransform.position = position;
        scale = eEnergybarInsideTransform.localScale;
        scale.y = 0.995f;
        eEnergybarInsideTransform.localScale = scale;
        maxEnergybarInsideScale = 7.89f;
        position = leftBorderTransform.position;
        position.x = 0.04f;
        leftBorderTransform.position = position;
        position = rightBorderTransform.position;
        position.x = -leftBorderTransform.position.x;
        rightBorderTransform.position = position;
        position = upBorderTransform.position;
        position.y = -18.15f;
        upBorderTransform.position = position;
        center = downBorderCollider.center;
        center.y = -0.6f;
        downBorderCollider.center = center;
    } else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10) { //16:10
        worldBGRenderer.transform.localScale = new Vector3(1, 1.0f, 1);
        skinRenderer.transform.localScale = new Vector3(0.98f, 1, 1);
        GeneratorHandler.iceFXScript.transform.localScale = new Vector3(1, 1.0f, 1);
        gameoverLineScript.transform.position = new Vector3(0.0f, -20.18f, 0.1f);
        gameoverLineScript.transform.localScale = new Vector3(12.95f, 1, 1);
        eEnergybarOutsideRenderer.transform.localScale = new Vector3(8.8f, 1.1f, 1.0f - 0.0f);
        position = eEnergybarInsideTransform.position;
        position.x = -0.942f;
        eEnergybarInsideTransform.position = position;
        scale = eEnergybarInsideTransform.localScale;
        scale.y = 1.1f;
        eEnergybarInsideTransform.localScale = scale;
        maxEnergybarInsideScale = 8.77f;
        position = leftBorderTransform.position;
        position.x = 0.015f;
        leftBorderTransform.position = position;
        position = rightBorderTransform.position;
        position.x = -leftBorderTransform.position.x;
        rightBorderTransform.position = position;
        position = upBorderTransform.position;
        position.y = -18.38f;
        upBorderTransform.position = position;
        center = downBorderCollider.center;
        center.y = -0.6f;
        downBorderCollider.center = center;
    }

}
 public virtual void LoadInGameAssets() {
// The skin is loaded only when it is not already cached.
if(skinTex == null) skinTex = (Texture2D)Resources.Load("Textures/UI_InGame/Skin_1024");

Texture2D energyIconsTex = null;
// energyIconsTex is a local set to null just above, so the atlas is loaded on every call.
if(energyIconsTex == null) energyIconsTex = (Texture2D)Resources.Load("Textures/UI_InGame/energy_bar_ATLAS_512");

// Worlds 1 to 6 each map to one background. Any other currentWorld leaves worldBGTex as it was,
// which is null after UnloadInGameAssets.
if(currentWorld == 1) worldBGTex = (Texture2D)Resources.Load("Textures/InGame_Backgrounds/Dark_Hills_1024");
else if(currentWorld == 2) worldBGTex = (Texture2D)Resources.Load("Textures/InGame_Backgrounds/Spectral_Ocean_1024");
else if(currentWorld == 3) worldBGTex = (Texture2D)Resources.Load("Textures/InGame_Backgrounds/Black_Jungle_1024");
else if(currentWorld == 4) worldBGTex = (Texture2D)Resources.Load("Textures/InGame_Backgrounds/Cold_Desert_1024");
else if(currentWorld == 5) worldBGTex = (Texture2D)Resources.Load("Textures/InGame_Backgrounds/Winter_Peaks_1024");
else if(currentWorld == 6) worldBGTex = (Texture2D)Resources.Load("Textures/InGame_Backgrounds/Beyond_Earth_1024");
// Resources.Load returns null for a missing path, and the casts keep that null, so a missing
// texture leaves the material with no texture rather than failing here.
worldBGRenderer.material.mainTexture = worldBGTex;
skinRenderer.material.mainTexture = skinTex;
eEnergybarOutsideRenderer.material.mainTexture = energyIconsTex;
eEnergybarInsideRenderer.material.mainTexture = energyIconsTex;

}

 /// <summary>
 /// Drops the cached textures and clears all four materials. worldBGTex is reloaded on the next
 /// LoadInGameAssets through the currentWorld choice.
 /// </summary>
 public virtual void UnloadInGameAssets() {
worldBGTex = null;
skinTex = null;
worldBGRenderer.material.mainTexture = null;
skinRenderer.material.mainTexture = null;
eEnergybarOutsideRenderer.material.mainTexture = null;
eEnergybarInsideRenderer.material.mainTexture = null;

}

 
 /// <summary>
 /// Creates one bomb and one laser effect from their prefabs, keeps them as inert copies for half a
 /// second, then destroys them. This loads and instantiates both prefabs once when the stage
 /// starts.
 /// </summary>
 private IEnumerator WarmUp() {
    
    GameObject bombFXPrefab = (GameObject)Resources.Load("Prefabs/bombFX");
    GameObject laserFXPrefab = (GameObject)Resources.Load("Prefabs/laserFX");
     // The copies are placed 100 units along z from the in-game camera position, with its x and y
     // unchanged.
     Vector3 pos = new Vector3(CameraHandler.INGAME_POS.x,CameraHandler.INGAME_POS.y,CameraHandler.INGAME_POS.z + 100);
 
    Transform bombFX = (Transform)Instantiate(bombFXPrefab.transform,pos,bombFXPrefab.transform.rotation);
    Transform laserFX = (Transform)Instantiate(laserFXPrefab.transform,pos,laserFXPrefab.transform.rotation);
    // Parenting to this object puts the copies under the stage's own transform rather than under
    // effectsTransform, whose child count CLEARING waits on.
    bombFX.parent = transform;
    laserFX.parent = transform;
    BombFXHandler bombFXScript = (BombFXHandler)bombFX.GetComponentInChildren(typeof(BombFXHandler));
    LaserFXHandler laserFXScript = (LaserFXHandler)laserFX.GetComponentInChildren(typeof(LaserFXHandler));
    // The handler, collider and rigidbody are removed so the copies cannot act on the playfield.
    // Destroy is deferred to the end of the frame, so each script can still be read on the next
    // lines.
    Destroy(bombFXScript);
    Destroy(bombFXScript.collider);
    Destroy(bombFXScript.rigidbody);
    Destroy(laserFXScript);
    Destroy(laserFXScript.collider);
    Destroy(laserFXScript.rigidbody);
    
    
    // WaitForSeconds uses scaled time, so a zero time scale would hold the copies longer.
    yield return new WaitForSeconds(0.5f); //Intro time
    Destroy(bombFX.gameObject);
    Destroy(laserFX.gameObject);
}
 /// <summary>
 /// When total is true the audio, cannon, generator and game-over line load their assets first;
 /// this class's own assets load on every call.
 /// </summary>
 public virtual void Init(bool total) {
    enabled = true;
    stageState = INITING;
    if(currentWorld == NONE) currentWorld = 1;
    if(currentStage == NONE) currentStage = 1;
    // Converts the per-world stage number into a global index, for example world 3 stage 2 gives 2
    // + 8 * 2 = 18. Because it adds to currentStage, the caller must reset currentStage to the
    // per-world number before each call, or the offset is added twice.
    currentStage += 8 * (currentWorld - 1);
    
     Color color = skinRenderer.material.color;
    // The skin and both bars start fully transparent and the inner bar starts empty, so the
    // INITING fade in Update begins from zero.
    color.a = 0;
    skinRenderer.material.color = color;
    color = eEnergybarOutsideRenderer.material.color;
    color.a = 0;
    eEnergybarOutsideRenderer.material.color = color;
    color = eEnergybarInsideRenderer.material.color;
    color.a = 0;
    eEnergybarInsideRenderer.material.color = color;
    Vector3 scale = eEnergybarInsideTransform.localScale;
    scale.x = 0;
    eEnergybarInsideTransform.localScale = scale;
    effectsTransform.gameObject.active = true;
    worldBGRenderer.gameObject.active = true;
    skinRenderer.gameObject.active = true;
    eEnergybarOutsideRenderer.gameObject.active = true;
    eEnergybarInsideRenderer.gameObject.active = true;
    leftBorderTransform.gameObject.active = true;
    rightBorderTransform.gameObject.active = true;
    upBorderTransform.gameObject.active = true;
    downBorderTransform.gameObject.active = true;
    generatorScript.gameObject.active = true;
    cannonScript.gameObject.active = true;
    gameoverLineScript.gameObject.active = true;
    GeneratorHandler.iceFXScript.gameObject.active = true;
    worldBGRenderer.enabled = true;
    skinRenderer.enabled = true;
    eEnergybarOutsideRenderer.enabled = true;
    eEnergybarInsideRenderer.enabled = true;
    if(total) {
        AudioManager.LoadInGameAssets();
        cannonScript.LoadInGameAssets();
        generatorScript.LoadInGameAssets();
        gameoverLineScript.LoadInGameAssets();
    }
    // Runs after the child handlers so their assets are in place before this class assigns its own
    // textures.
    LoadInGameAssets();
    cannonScript.Init();
    scoreScript.Init();
    // The generator receives the global stage index, not the per-world number.
    generatorScript.Init(currentStage);
    gameoverLineScript.Init();
    
    // The coroutine runs on this component, so the copies in WarmUp live on their own schedule
    // alongside the fade-in.
    StartCoroutine(WarmUp());
}

 public virtual void Update() {
    // While paused nothing advances, so fades and the bar freeze where they are.
    if(LoopHandler.gameInPause) return;
    float deltaTime = Time.deltaTime;
    Color color;

    if(stageState == INITING) {
        color = skinRenderer.material.color;
        // Alpha rises by 0.5 per second, so a fade from 0 takes about 2 seconds. All three
        // materials start at 0 together, so they stay in step.
        color.a = skinRenderer.material.color.a + deltaTime * 0.5f;
        skinRenderer.material.color = color;
        color = eEnergybarOutsideRenderer.material.color;
        color.a = eEnergybarOutsideRenderer.material.color.a + deltaTime * 0.5f;
        eEnergybarOutsideRenderer.material.color = color;
        color = eEnergybarInsideRenderer.material.color;
        color.a = eEnergybarInsideRenderer.material.color.a + deltaTime * 0.5f;
        eEnergybarInsideRenderer.material.color = color;

        // Only the skin's alpha is tested, and all three are then set to exactly 1 to remove any
        // overshoot from the last frame.
        if(skinRenderer.material.color.a >= 1) {
            stageState = UPDATING;
            color = skinRenderer.material.color;
            color.a = 1;
            skinRenderer.material.color = color;
            color = eEnergybarOutsideRenderer.material.color;
            color.a = 1;
            eEnergybarOutsideRenderer.material.color = color;
            color = eEnergybarInsideRenderer.material.color;
            color.a = 1;
            eEnergybarInsideRenderer.material.color = color;
            
            // The target score is computed here, before the state switches to UPDATING, where the
            // bar divides by scoreToReach. The else-if chain means UPDATING runs from the next
            // frame on.
            ScoreHandler.ComputeScoreToReach(currentStage);
            ScoreHandler.ComputeDeltaStar(currentStage);
            
            GeneratorHandler.generatorState = GeneratorHandler.LIVE; //activate the generator immediately after the fade-in
        }
    } else if(stageState == UPDATING) {
        // The clamp keeps an overshoot in range. For example, totalScore 1500, scoreToReach 1000
        // and a maximum of 8.89 give at least 8.89 here, so the bar is set to 8.89.
        float inScale = (ScoreHandler.totalScore / ScoreHandler.scoreToReach) * maxEnergybarInsideScale;
        if(inScale > maxEnergybarInsideScale) inScale = maxEnergybarInsideScale;
        // The bar is rescaled only on frames where totalScore differs from lastTotalScore.
        if(ScoreHandler.totalScore != ScoreHandler.lastTotalScore) {
            Vector3 scale = eEnergybarInsideTransform.localScale;
            scale.x = inScale;
            eEnergybarInsideTransform.localScale = scale;
        }
        
        //Stage clear!
        if(ScoreHandler.totalScore >= ScoreHandler.scoreToReach && LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE && !LoopHandler.needGameoverState && !LoopHandler.needStageclearState && !LoopHandler.needPauseState){
            LoopHandler.needStageclearState = true;
        }
        
    } else if(stageState == CLEARING) {

        color = skinRenderer.material.color;
        // This fades out at the same rate as the fade-in, 0.5 alpha per second.
        color.a = skinRenderer.material.color.a - deltaTime * 0.5f;
        skinRenderer.material.color = color;
        color = eEnergybarOutsideRenderer.material.color;
        color.a = eEnergybarOutsideRenderer.material.color.a - deltaTime * 0.5f;
        eEnergybarOutsideRenderer.material.color = color;
        color = eEnergybarInsideRenderer.material.color;
        color.a = eEnergybarInsideRenderer.material.color.a - deltaTime * 0.5f;
        eEnergybarInsideRenderer.material.color = color;

        // Clamping to exactly 0 lets the == 0 test below pass.
        if(skinRenderer.material.color.a <= 0) {
            color = skinRenderer.material.color;
            color.a = 0;
            skinRenderer.material.color = color;
            color = eEnergybarOutsideRenderer.material.color;
            color.a = 0;
            eEnergybarOutsideRenderer.material.color = color;
            color = eEnergybarInsideRenderer.material.color;
            color.a = 0;
            eEnergybarInsideRenderer.material.color = color;
        }
        
        // Shutdown waits until the skin is transparent and both effectsTransform and the generator
        // have no children. enabled = false then stops Update. The background stays visible here
        // because ClearFinal is what hides it.
        if(skinRenderer.material.color.a == 0 && effectsTransform.childCount == 0 && generatorScript.transform.childCount == 0) {
            enabled = false;
            stageState = NONE;
            effectsTransform.gameObject.active = false;
            skinRenderer.gameObject.active = false;
            eEnergybarOutsideRenderer.gameObject.active = false;
            eEnergybarInsideRenderer.gameObject.active = false;
            leftBorderTransform.gameObject.active = false;
            rightBorderTransform.gameObject.active = false;
            upBorderTransform.gameObject.active = false;
            downBorderTransform.gameObject.active = false;
            generatorScript.gameObject.active = false;
            cannonScript.gameObject.active = false;
            gameoverLineScript.gameObject.active = false;
            GeneratorHandler.iceFXScript.gameObject.active = false;
            skinRenderer.enabled = false;
            eEnergybarOutsideRenderer.enabled = false;
            eEnergybarInsideRenderer.enabled = false;
        }
    }
}

 /// <summary>
 /// Only sets the state and clears the child handlers. The fade-out and deactivation happen in
 /// Update, so this component must still be enabled.
 /// </summary>
 public virtual void Clear() {
    stageState = CLEARING;
    generatorScript.Clear();
    cannonScript.Clear(false);
    scoreScript.Clear();
    gameoverLineScript.Clear(false);
    GeneratorHandler.iceFXScript.Clear();
}

 /// <summary>
 /// Hides the background that CLEARING leaves on. When total is true it also unloads the audio,
 /// cannon, generator, game-over line and this class's textures, which mirrors what Init loads when
 /// total is true.
 /// </summary>
 public virtual void ClearFinal(bool total) {
    if(total) {
        AudioManager.UnloadInGameAssets();
        cannonScript.UnloadInGameAssets();
        generatorScript.UnloadInGameAssets();
        gameoverLineScript.UnloadInGameAssets();
        UnloadInGameAssets();
    }
    worldBGRenderer.gameObject.active = false;
    worldBGRenderer.enabled = false;
}
}

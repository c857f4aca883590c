/*
 * Drives one game element through three states: it grows from zero scale while BORN, runs
 * type-specific behaviour while LIVE, then fades out as a ZOMBIE until its GameObject is
 * destroyed. Update reads and writes shared static state in LoopHandler (pause and how-to
 * prompts), LineHandler (the bottom warning line), GeneratorHandler (colour counts, clear-all
 * flags, effects parent, ice) and ScoreHandler. Awake must cache the transform and renderer before
 * Start and Update use them. Clear(false) is the soft kill that moves an element to ZOMBIE; only
 * Clear(true), reached once the fade ends, destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class ElementHandler: MonoBehaviour
{
	/// <summary>
	/// BORN has no initializer, so it is 0. The state codes BORN, LIVE and ZOMBIE are compared only
	/// with elementState, and the remaining codes only with elementType.
	/// </summary>
	public static int BORN;
	public static int NONE = -1;
	public static int LIVE = 1;
	public static int ZOMBIE = 2;
	public static int STD_BLUE_ENERGY = 3;
	public static int STD_RED_ENERGY = 4;
	public static int STD_YELLOW_ENERGY = 5;
	public static int STD_GREEN_ENERGY = 6;
	public static int STD_PURPLE_ENERGY = 7;
	public static int RAINBOW_ENERGY = 8;
	public static int KING_BLUE_ENERGY = 9;
	public static int KING_RED_ENERGY = 10;
	public static int KING_YELLOW_ENERGY = 11;
	public static int KING_GREEN_ENERGY = 12;
	public static int KING_PURPLE_ENERGY = 13;
	public static int GHOST_ENERGY = 14;
	public static int BALLOON_BLUE_ENERGY = 15;
	public static int BALLOON_RED_ENERGY = 16;
	public static int BALLOON_YELLOW_ENERGY = 17;
	public static int BALLOON_GREEN_ENERGY = 18;
	public static int BALLOON_PURPLE_ENERGY = 19;
	public static int WALL = 20;
	public static int LASER = 21;
	public static int BOMB = 22;
	public static int ICE = 23;
	public static int DEFLECTOR = 24;
	public static int MULTIPLIER = 25;
	public static int GENERATOR = 26;
	public static int STAR = 27;
	
	/// <summary>
	/// Points per element kind. Within this class only STD_ENERGY_SCORE is passed to ScoreHandler,
	/// when a clear-all flag removes a standard energy.
	/// </summary>
	public static int STD_ENERGY_SCORE = 5;
	public static int RAINBOW_ENERGY_SCORE = 10;
	public static int KING_ENERGY_SCORE = 15;
	public static int GHOST_ENERGY_SCORE = 12;
	public static int BALLOON_ENERGY_SCORE = 13;
	public static int ET2_SCORE = 10;
	public static int STAR_SCORE = 100;
	
	/// <summary>
	/// Constants for Bounce. P1_BOUNCE is 4π, so over one second the cosine completes two full
	/// periods. P2_BOUNCE is 3π/2, where the cosine is 0, so the bounce starts at scale 1.
	/// MAX_SCALE is the starting amplitude.
	/// </summary>
	public static int BOUNCE = 4;
    public static float MAX_SCALE = 0.7F;
	public static float P1_BOUNCE = Mathf.PI*BOUNCE;
	public static float P2_BOUNCE = (Mathf.PI*3)/2;
 	
	public int elementType;
	public int elementState;
	/// <summary>
	/// Counts seconds spent LIVE. Walls, generators and power-ups compare it with lifeTimerTTL (15
	/// s); stars compare it with starTimerTTL (7 s).
	/// </summary>
	private float lifeTimer;
	private float lifeTimerTTL = 15.0F;
	/// <summary>
	/// The ghost's visibility flips each time this passes ghostTimerTTL, which is every 3 s.
	/// </summary>
	private float ghostTimer;
	private float ghostTimerTTL = 3.0F;
	public bool disappear;
	/// <summary>
	/// Set once a balloon reaches scale 2.8, after which it stops growing.
	/// </summary>
	private bool maxSizeReached;
	/// <summary>
	/// For walls and generators this selects the grown size: 1 gives 1.0, 2 gives 1.5 and 3 gives
	/// 1.9. While LIVE, a value below 1 clears the element.
	/// </summary>
	public int resistance;
	public int currentResistance;
	private float starTimerTTL = 7.0F;
	private float maxStarScale = 1.2F;
	private float minStarScale = 0.8F;
	/// <summary>
	/// Direction of the star's pulse, toggled at minStarScale and maxStarScale.
	/// </summary>
	private bool scaleUp = true;
	
	/// <summary>
	/// Bounce progress in seconds within the current one-second cycle, and a reusable scale vector;
	/// both are used only by Bounce.
	/// </summary>
	private float t = 0.0F;
	private Vector3 tmpVec = new Vector3(0, 0, 0);
	
	/// <summary>
	/// When true, a fading (ZOMBIE) star bounces instead of only fading.
	/// </summary>
	public bool starCatched = false;
	
	/// <summary>
	/// Current uniform scale, the single value that every grow, shrink and pulse step edits. It
	/// starts at zero, so elements spawn invisible.
	/// </summary>
	private Vector3 scaleVector = Vector3.zero;
	private Transform elementTransform;
	
	private Renderer elementRenderer;
		
	public Transform laserFX;
	public Transform bombFX;
	public Transform particlesFX;
	
	public virtual void Awake(){
		elementTransform = transform;
		elementRenderer = renderer;
	}

	/// <summary>
	/// The tiny mass keeps the body light while its scale is still zero; Update then ties the mass
	/// to the scale.
	/// </summary>
	public virtual void Start(){
		elementState = BORN;
		rigidbody.mass = 0.001F;
		elementTransform.localScale = scaleVector;
	}
	
	/// <summary>
	/// Returning early during pause means neither timers nor scale advance while the game is
	/// paused.
	/// </summary>
	public virtual void Update(){
		if(LoopHandler.gameInPause) return;
		
		float elapsedTime = Time.deltaTime;
		
		// howToTextNum stays -1 unless this frame finishes growth, so a how-to prompt is raised at
		// most on the frame the element becomes LIVE.
		if(elementState == BORN) {
			int howToTextNum = -1;
			
			// Power-ups grow at 1 unit per second, taking 1 s to reach scale and mass 1. Gravity
			// is switched on only when they are fully grown.
			if(elementType == BOMB || elementType == LASER || elementType == ICE || elementType == DEFLECTOR || elementType == MULTIPLIER){	
				scaleVector.x += elapsedTime;
				scaleVector.y = scaleVector.z = scaleVector.x;
				
				if(scaleVector.x != 0) rigidbody.mass = scaleVector.x;
				
				if(scaleVector.x >= 1.0F) {
					rigidbody.useGravity = true;
					scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.0F;
					elementTransform.localScale = scaleVector;
					elementState = LIVE;
					
					if(elementType == BOMB) howToTextNum = 9;
					else if(elementType == LASER) howToTextNum = 10;
					else if(elementType == ICE) howToTextNum = 12;
					else if(elementType == DEFLECTOR) howToTextNum = 15;
					else if(elementType == MULTIPLIER) howToTextNum = 16;
				}
				else{
					elementTransform.localScale = scaleVector;
				}
			}
			else if(elementType == WALL || elementType == GENERATOR) {
				// The growth rate and final size depend on resistance. At 1 the element grows 1
				// unit/s to 1.0, taking 1 s. At 2 it grows 1.8 units/s to 1.5, about 0.83 s. At 3
				// it grows 1.8 units/s to 1.9, about 1.06 s. Any other resistance leaves the
				// element unchanged in BORN.
				if(resistance == 1){
					scaleVector.x += elapsedTime;
					scaleVector.y = scaleVector.z = scaleVector.x;
				
					if(scaleVector.x != 0) rigidbody.mass = scaleVector.x;
				
					if(scaleVector.x >= 1.0F) {
						rigidbody.useGravity = true;
						scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.0F;
						elementTransform.localScale = scaleVector;
						elementState = LIVE;
						
						if(elementType == WALL) howToTextNum = 5;
						else if(elementType == GENERATOR) howToTextNum = 7;
					}
					else{
						elementTransform.localScale = scaleVector;
					}
				}
				else if(resistance == 2){
					scaleVector.x += elapsedTime*1.8F;
					scaleVector.y = scaleVector.z = scaleVector.x;
				
					if(scaleVector.x != 0) rigidbody.mass = scaleVector.x;
				
					if(scaleVector.x >= 1.5F) {
						rigidbody.useGravity = true;
						scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.5F;
						elementTransform.localScale = scaleVector;
						elementState = LIVE;
						
						if(elementType == WALL) howToTextNum = 5;
						else if(elementType == GENERATOR) howToTextNum = 7;
					}
					else{
						elementTransform.localScale = scaleVector;
					}
				}	
				else if(resistance == 3){
					scaleVector.x += elapsedTime*1.8F;
					scaleVector.y = scaleVector.z = scaleVector.x;
				
					if(scaleVector.x != 0) rigidbody.mass = scaleVector.x;
				
					if(scaleVector.x >= 1.9F) {
						rigidbody.useGravity = true;
						scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.9F;
						elementTransform.localScale = scaleVector;
						elementState = LIVE;
						
						if(elementType == WALL) howToTextNum = 5;
						else if(elementType == GENERATOR) howToTextNum = 7;
					}
					else{
						elementTransform.localScale = scaleVector;
					}
				}
			}
			else{
				
				// An energy still growing below y = -19.5 puts the LineHandler line into its
				// warning sub-state and restarts its animation time.
				if(elementType != STAR && elementTransform.position.y <= -19.5F)
				{
					LineHandler.lineSubState = LineHandler.WARNING;
					LineHandler.currentColor = LineHandler.gameoverLineRenderer.material.color;
					LineHandler.currentSpeed = LineHandler.WARNING_SPEED;
					LineHandler.t = 0;
					LineHandler.warningZone = true;
				}
					
				scaleVector.x += elapsedTime;
				scaleVector.y = scaleVector.z = scaleVector.x;
				
				// Energy mass is five times the scale, reaching 5 at full size. Gravity is not
				// touched here.
				if(scaleVector.x != 0) rigidbody.mass = scaleVector.x*5.0F;
				
				if(scaleVector.x >= 1.0F) {
					rigidbody.mass = 5.0F;
					scaleVector.x = scaleVector.y = scaleVector.z = 1.0F;
					elementTransform.localScale = scaleVector;
					elementState = LIVE;
					
					if(elementType == STD_BLUE_ENERGY || elementType == STD_RED_ENERGY ||
						elementType == STD_GREEN_ENERGY || elementType == STD_YELLOW_ENERGY ||
						elementType == STD_PURPLE_ENERGY)
					{ 
						howToTextNum = 2;
					}
					else if(elementType == STAR) howToTextNum = 3;
					else if(elementType == RAINBOW_ENERGY) howToTextNum = 4;
					else if(elementType == KING_BLUE_ENERGY || elementType == KING_RED_ENERGY ||
						elementType == KING_GREEN_ENERGY || elementType == KING_YELLOW_ENERGY ||
						elementType == KING_PURPLE_ENERGY)
					{ 
						howToTextNum = 6;
					}
					else if(elementType == GHOST_ENERGY) howToTextNum = 8;
					else if(elementType == BALLOON_BLUE_ENERGY || elementType == BALLOON_RED_ENERGY ||
						elementType == BALLOON_GREEN_ENERGY || elementType == BALLOON_YELLOW_ENERGY ||
						elementType == BALLOON_PURPLE_ENERGY)
					{ 
						howToTextNum = 14;
					}
				}
				else{
					elementTransform.localScale = scaleVector;
				}
			}
			
			// Prompt numbers are 1-based, hence the -1 index. For example, BOMB gives 9, which
			// reads slot 8 and saves under the key "howTo9-show". A prompt is requested only when
			// how-to is enabled and that prompt is still NOT_SHOWN; the game is then flagged to
			// pause, and the new state is saved to PlayerPrefs.
			if(howToTextNum != -1 && LoopHandler.enableHowToPlay != 0 && LoopHandler.howToTextsNeededList[howToTextNum-1] == HowToManager.NOT_SHOWN){
				LoopHandler.needHowToPlayPause = true;
				LoopHandler.howToTextsNeededList[howToTextNum-1] = HowToManager.REQUESTED;
				
				PlayerPrefs.SetInt("howTo" + howToTextNum + "-show", LoopHandler.howToTextsNeededList[howToTextNum-1]);
			}
		}
		else if(elementState == LIVE) {
			// Once the generator is dead, every live element is soft-cleared.
			if(GeneratorHandler.generatorState == GeneratorHandler.DEAD)
			{
				Clear(false);
			}
			else if(elementType == WALL || elementType == GENERATOR) {
				lifeTimer += elapsedTime;
				
				// Clear(false) only changes the state to ZOMBIE, so the resistance checks below
				// still run during this frame.
				if(lifeTimer >= lifeTimerTTL) Clear(false);
				
				// When resistance drops after growth, the element shrinks at 1 unit/s down to the
				// size for its new resistance; going from 1.9 to 1.5 takes 0.4 s. The mass is
				// updated only when the shrink ends. Resistance 3 has no branch here, so nothing
				// shrinks at that value.
				if(resistance < 1)
					Clear(false);
				else if(resistance == 2 && scaleVector.x != 1.5f){
					scaleVector.x -= elapsedTime;
					scaleVector.y = scaleVector.z = scaleVector.x;
				
					if(scaleVector.x <= 1.5F) {
						scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.5F;
						elementTransform.localScale = scaleVector;
					}
					else{
						elementTransform.localScale = scaleVector;
					}
				}
				else if(resistance == 1 && scaleVector.x != 1.0f){
					scaleVector.x -= elapsedTime;
					scaleVector.y = scaleVector.z = scaleVector.x;
				
					if(scaleVector.x <= 1.0F) {
						scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.0F;
						elementTransform.localScale = scaleVector;
					}
					else{
						elementTransform.localScale = scaleVector;
					}
				}
			}
			else if(elementType == LASER || elementType == BOMB || elementType == ICE || elementType == DEFLECTOR || elementType == MULTIPLIER) {
				// Power-ups expire 15 s after becoming LIVE.
				lifeTimer += elapsedTime;
				
				if(lifeTimer >= lifeTimerTTL) Clear(false);
			}
			else if(elementType == GHOST_ENERGY){
				// The ghost checks the same -19.5 warning threshold as the other energies.
				if(elementTransform.position.y <= -19.5F)
				{
					LineHandler.lineSubState = LineHandler.WARNING;
					LineHandler.currentColor = LineHandler.gameoverLineRenderer.material.color;
					LineHandler.currentSpeed = LineHandler.WARNING_SPEED;
					LineHandler.t = 0;
					LineHandler.warningZone = true;
				}
				
				// Alpha moves 1 unit per second toward 0.3 while disappear is set and toward 1.0
				// otherwise, then snaps to that bound. Going from 1.0 to 0.3 takes about 0.7 s of
				// each 3 s phase.
				ghostTimer += elapsedTime;
				
				if(ghostTimer >= ghostTimerTTL) {
					ghostTimer = 0;
					disappear = !disappear;
				}
				
				if(disappear) {
					if(elementRenderer.material.color.a >  0.3F) {
						Color color = elementRenderer.material.color;
						color.a = elementRenderer.material.color.a - elapsedTime;
						elementRenderer.material.color = color;
					}
					else if(elementRenderer.material.color.a != 0.3F){
						Color color = elementRenderer.material.color;
						color.a = 0.3F;
						elementRenderer.material.color = color;
					}
				}
				else if(!disappear) {
					if(elementRenderer.material.color.a < 1.0F) {
						Color color = elementRenderer.material.color;
						color.a = elementRenderer.material.color.a + elapsedTime;
						elementRenderer.material.color = color;
					}
					else if(elementRenderer.material.color.a != 1.0F){
						Color color = elementRenderer.material.color;
						color.a = 1.0F;
						elementRenderer.material.color = color;
					}
				}
			}
			else if(elementType == BALLOON_BLUE_ENERGY || elementType == BALLOON_RED_ENERGY ||
						elementType == BALLOON_YELLOW_ENERGY || elementType == BALLOON_GREEN_ENERGY ||
						elementType == BALLOON_PURPLE_ENERGY){
					
				// Balloons check the same -19.5 warning threshold.
				if(elementTransform.position.y <= -19.5F)
				{
					LineHandler.lineSubState = LineHandler.WARNING;
					LineHandler.currentColor = LineHandler.gameoverLineRenderer.material.color;
					LineHandler.currentSpeed = LineHandler.WARNING_SPEED;
					LineHandler.t = 0;
					LineHandler.warningZone = true;
				}
					
				// Balloons keep inflating at 0.3 units/s from 1.0 to 2.8, which takes 6 s. Mass
				// changes only at the end, when it is set to 2.8.
				if(!maxSizeReached) {
					scaleVector.x += elapsedTime*0.3F;
					scaleVector.y = scaleVector.z = scaleVector.x;
					
					if(scaleVector.x >= 2.8F) {
						scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 2.8F;
						elementTransform.localScale = scaleVector;
						maxSizeReached = true;
					}
					else{
						elementTransform.localScale = scaleVector;
					}
				}
			}
			else{
				if(elementType == STAR)
				{
					// A star lives 7 s. Its first rise from 1.0 to 1.2 takes 0.2 s, and after that
					// each swing between 0.8 and 1.2 takes 0.4 s.
					lifeTimer += elapsedTime;
				
					if(lifeTimer >= starTimerTTL) Clear(false);
					else{
						if(scaleUp) {
							scaleVector.x += elapsedTime;
							scaleVector.y = scaleVector.z = scaleVector.x;
						
							if(scaleVector.x >= maxStarScale) {
								scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = maxStarScale;
								elementTransform.localScale = scaleVector;
								scaleUp = false;
							}
							else{
								elementTransform.localScale = scaleVector;
							}
						}
						else {
							scaleVector.x -= elapsedTime;
							scaleVector.y = scaleVector.z = scaleVector.x;
						
							if(scaleVector.x <= minStarScale) {
								scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = minStarScale;
								elementTransform.localScale = scaleVector;
								scaleUp = true;
							}
							else{
								elementTransform.localScale = scaleVector;
							}
						}
					}
				}
				else if(elementTransform.position.y <= -19.5F)
				{
					LineHandler.lineSubState = LineHandler.WARNING;
					LineHandler.currentColor = LineHandler.gameoverLineRenderer.material.color;
					LineHandler.currentSpeed = LineHandler.WARNING_SPEED;
					LineHandler.t = 0;
					LineHandler.warningZone = true;
				}
				
				// Clear(false) switches the state to ZOMBIE, so this branch is not reached again.
				// Each matching standard energy is therefore scored and counted in totalEnergy
				// only once, even while the flag stays set.
				if(GeneratorHandler.destroyAllRed && elementType == STD_RED_ENERGY) {
					Clear(false);
					ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
					SocialGaming.totalEnergy++;
				}
				else if(GeneratorHandler.destroyAllBlue && elementType == STD_BLUE_ENERGY) {
					Clear(false);
					ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
					SocialGaming.totalEnergy++;
				}
				else if(GeneratorHandler.destroyAllGreen && elementType == STD_GREEN_ENERGY) {
					Clear(false);
					ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
					SocialGaming.totalEnergy++;
				}
				else if(GeneratorHandler.destroyAllPurple && elementType == STD_PURPLE_ENERGY) {
					Clear(false);
					ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
					SocialGaming.totalEnergy++;
				}
				else if(GeneratorHandler.destroyAllYellow && elementType == STD_YELLOW_ENERGY) {
					Clear(false);
					ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
					SocialGaming.totalEnergy++;
				}
			}
		}
		else if(elementState == ZOMBIE) {
			// Alpha drops 1 unit per second; an opaque element is destroyed after about 1 s, and a
			// ghost sitting at 0.3 after about 0.3 s.
			Color color = elementRenderer.material.color;
			color.a = elementRenderer.material.color.a - elapsedTime;
			elementRenderer.material.color = color;
			
			if(elementRenderer.material.color.a <= 0 ) Clear(true);
			
			if(elementType == STAR && starCatched) Bounce();
		} 
	}

	/// <summary>
	/// With total true, the GameObject is destroyed at once. Otherwise this is a one-time soft
	/// kill: the ZOMBIE check keeps the colour counters from being decremented twice. It removes
	/// the collider, freezes non-energy items as kinematic, and for energies spawns particlesFX
	/// under the shared effects parent and decrements the matching colour count. Rainbow and ghost
	/// energies match no colour, so no count changes for them.
	/// </summary>
	public virtual void Clear(bool total)
	{
		if(total)  
			Destroy(gameObject);
		else {
			
			if(elementState != ZOMBIE) {
				Destroy(collider);
				
				if(elementType == WALL || elementType == GENERATOR || elementType == LASER || elementType == BOMB || elementType == ICE || elementType == DEFLECTOR || elementType == MULTIPLIER || elementType == STAR) rigidbody.isKinematic = true;
				else {
					Transform effect = null;
					if(particlesFX != null) {
						effect = (Transform) Instantiate(particlesFX, elementTransform.position, particlesFX.rotation);
						effect.parent = GeneratorHandler.effectsTransform;
					}
					
					if(elementType == STD_BLUE_ENERGY || elementType == KING_BLUE_ENERGY ||
						elementType == BALLOON_BLUE_ENERGY) {
						GeneratorHandler.numBlueEnergy--;
					}
					else if(elementType == STD_RED_ENERGY || elementType == KING_RED_ENERGY ||
						elementType == BALLOON_RED_ENERGY) {
						GeneratorHandler.numRedEnergy--;
					}
					else if(elementType == STD_GREEN_ENERGY || elementType == KING_GREEN_ENERGY ||
						elementType == BALLOON_GREEN_ENERGY) {
						GeneratorHandler.numGreenEnergy--;
					}
					else if(elementType == STD_PURPLE_ENERGY || elementType == KING_PURPLE_ENERGY ||
						elementType == BALLOON_PURPLE_ENERGY) {
						GeneratorHandler.numPurpleEnergy--;
					}
					else if(elementType == STD_YELLOW_ENERGY || elementType == KING_YELLOW_ENERGY ||
						elementType == BALLOON_YELLOW_ENERGY) {
						GeneratorHandler.numYellowEnergy--;
					}
				}
				
				elementState = ZOMBIE;
			} 
		}
	}
	
	/// <summary>
	/// The laser effect uses the element's rotation, while the bomb effect keeps its prefab's
	/// rotation; both are parented under GeneratorHandler.effectsTransform. Ice restarts the shared
	/// ice effect and its timer. Other types do nothing here.
	/// </summary>
	public virtual void ActivateFX(){
		if(elementType == LASER){
			Transform effect = (Transform) Instantiate(laserFX, elementTransform.position, elementTransform.rotation);
			effect.parent = GeneratorHandler.effectsTransform;
		}
		else if(elementType == BOMB){
			Transform effect = (Transform) Instantiate(bombFX, elementTransform.position, bombFX.rotation);
			effect.parent = GeneratorHandler.effectsTransform;
		}
		else if(elementType == ICE){
			GeneratorHandler.iceFXScript.Init();
			GeneratorHandler.iceActivate = true;
			GeneratorHandler.iceTimer = 0;
		}
	}
	
	/// <summary>
	/// Scales x and y by 1 + |cos(4πt + 3π/2)|·0.7·(1 − t), with z kept at 1, so the bounces shrink
	/// toward rest over one second. For example, at t = 0.125 the angle is 2π and the cosine is 1,
	/// giving 1 + 0.7·0.875 = 1.6125. Once t reaches 1 the scale resets to 1 and t to 0, so the
	/// bounce repeats for as long as it is called.
	/// </summary>
	void Bounce() {
		t += Time.deltaTime;

		if(t < 1) {
			float rad = P1_BOUNCE*t;
			float add = P2_BOUNCE;
			
			float val = Mathf.Cos(rad+add) * (MAX_SCALE*(1-t));
			if(val < 0)	val = -val;
			 
			val += 1;
			
			tmpVec.x = val;
			tmpVec.y = val;
			tmpVec.z = 1;
			
			elementTransform.localScale = tmpVec;
		}
		else{
			t = 0F;
			
			tmpVec.x = 1;
			tmpVec.y = 1;
			tmpVec.z = 1;
			
			elementTransform.localScale = tmpVec;
		}
	}
}

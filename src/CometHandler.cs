/*
 * Drives one comet from spawn to removal: it grows in, flies along its local negative X axis,
 * reacts to elements and screen borders through trigger contacts, then fades out and destroys
 * itself. Update runs a small state machine (BORN, LIVE, ZOMBIE) whose transitions come from
 * Update itself, from Clear and from OnTriggerEnter. Clear(false) is the single way into the
 * fading state: it removes the collider and adjusts the shared on-screen comet counter exactly
 * once. Scoring, sounds and spawning go through static members of other handlers, so this
 * component reads and writes game-wide state on every hit.
 */
using System;
using UnityEngine;

public class CometHandler : MonoBehaviour {

	/// <summary>
	/// Lifecycle states held in cometState; NONE also serves as the unset value of cometType.
	/// </summary>
	private static int NONE = -1;
	private static int BORN = 0;
	private static int LIVE = 1;
	private static int ZOMBIE = 2;
	
	/// <summary>
	/// Only NORMAL_SIZE is assigned to cometSize in the shown code; it is the scale the grow-in
	/// animation stops at.
	/// </summary>
	private static float SMALL_SIZE = 2.0f;
	private static float NORMAL_SIZE = 3.0f;
	private static float LARGE_SIZE = 4.0f;
	
	/// <summary>
	/// SCALE_SPEED is scale units per second during BORN; ALPHA_SPEED is alpha lost per second
	/// during ZOMBIE.
	/// </summary>
	private static float SCALE_SPEED = 10.0f;
	private static float ALPHA_SPEED = 3.0f;
	
	/// <summary>
	/// Inward-facing unit normals of the right, left and upper borders, used to reflect the heading
	/// on a bounce; they must stay unit length because the projection below does not divide by
	/// their magnitude.
	/// </summary>
	private static Vector3 RB_NORMAL = new Vector3(-1.0f,0,0);
	private static Vector3 LB_NORMAL = new Vector3(1.0f,0,0);
	private static Vector3 UB_NORMAL = new Vector3(0,-1.0f,0);
	
	/// <summary>
	/// Seconds the eating texture stays on the face after an absorb.
	/// </summary>
	private float GNAM_EXP_TTL = 0.4f; 
	
	/// <summary>
	/// Travel speed in world units per second, shared by all three moving states.
	/// </summary>
	private static float COMET_SPEED = 5.0f;
	
	/// <summary>
	/// Starts as NONE so a comet does nothing in Update until Start has put it into BORN.
	/// </summary>
	private int cometState = NONE;
	/// <summary>
	/// Set from outside before Start runs; compared with the CannonHandler colour constants and
	/// SUPER to choose the quartet prefab and which energies can be absorbed.
	/// </summary>
	public int cometType = NONE;
	public float cometSize;
	/// <summary>
	/// Remaining bounces; the comet is cleared once a bounce takes it to -1, so a value of N allows
	/// N bounces and ends on the next one.
	/// </summary>
	public int numBounces;
	/// <summary>
	/// Guards numBounces so touching two borders in the same frame counts as one bounce; Update
	/// resets it every frame.
	/// </summary>
	private bool computedBounce = false;
	
	/// <summary>
	/// True for comets spawned from a quartet; such comets start with 2 bounces, skip the
	/// launch-direction check and do not touch CannonHandler.currentCometsOnScreen.
	/// </summary>
	public bool moltiplicatedComet;
	
	/// <summary>
	/// Timer pair for the temporary eating face; showExpressionTimer is rewound to zero on each new
	/// absorb so the face stays longer on rapid hits.
	/// </summary>
	private bool showExpression = false;
	private float showExpressionTimer = 0;
	private float showExpressionTimerTTL;
	
	
	private Transform cometTransform; 
	
	public Transform rotationTransform;
	public Renderer rotationRenderer;
	
	public Renderer faceRenderer;
	
	public TrailRenderer tr;
	public Color trailColor;
	
	public Transform particlesBounceFXPrefab;
	
	/// <summary>
	/// Chosen in Start from the comet colour; SUPER or any other type leaves it unassigned.
	/// </summary>
	private Transform cometQuartetPrefab;
	
	public Texture2D normalTex;
	public Texture2D gnamTex;
	
	/// <summary>
	/// Reused each frame to build a uniform scale, and its z component doubles as the running size
	/// during growth.
	/// </summary>
	private Vector3 scaleVector = Vector3.zero;
	
	// Use this for initialization
	public void Awake () {
		
		cometTransform = transform;
		
		showExpressionTimerTTL = GNAM_EXP_TTL;
		
	}
	
	
	public void Start () {
		
		// Begins invisible at zero scale; Update grows it back to cometSize.
		cometTransform.localScale = Vector3.zero;
		
		// Tints the trail once; ZOMBIE later changes only the alpha of this colour.
		tr.material.color = trailColor;
		
		if (cometType == CannonHandler.RED) {
			
			cometQuartetPrefab = CannonHandler.redQuartet;
			
		} else if (cometType == CannonHandler.BLUE) {
			
			cometQuartetPrefab = CannonHandler.blueQuartet;
			
		} else if (cometType == CannonHandler.GREEN) {
			
			cometQuartetPrefab = CannonHandler.greenQuartet;
			
		} else if (cometType == CannonHandler.PURPLE) {
			
			cometQuartetPrefab = CannonHandler.purpleQuartet;
			
		} else if (cometType == CannonHandler.YELLOW) {
			
			cometQuartetPrefab = CannonHandler.yellowQuartet;
			
		}
		
		cometState = BORN;
		
		cometSize = NORMAL_SIZE;
		
		// A regular comet whose heading already points downward is sent straight to fading, the
		// same rule the bottom border applies.
		if (!moltiplicatedComet) {		
		
			numBounces = CannonHandler.maxBounces;
			
			// The heading is -right, so a negative y means it is moving down the screen.
			if (-cometTransform.right.y < 0) Clear(false);
			
		} else numBounces = 2;
		
		// Mirrors the visual child when the comet heads left so the face matches the travel
		// direction; the same flip is repeated whenever a bounce or deflector reverses horizontal
		// motion.
		if (-cometTransform.right.x < 0) rotationTransform.Rotate(0,180,180);
	}
	
	// Update is called once per frame
	public void Update () {
	
		// Pausing freezes movement, growth, fading and the face timer, since all of them advance
		// only from this dt.
		if (LoopHandler.gameInPause) return;
		
		float dt = Time.deltaTime;
		
		// Cleared here so the next trigger contacts can count one bounce again.
		computedBounce = false;
		
		// After GNAM_EXP_TTL seconds of accumulated frame time the normal face texture comes back.
		if (showExpression) {
			
			showExpressionTimer += dt;
			
			if (showExpressionTimer >= showExpressionTimerTTL) {
			
				faceRenderer.material.mainTexture = normalTex;
				
				showExpression = false;
				
			}
			
		}
		
		// Growth example at 60 frames per second: dt is about 0.0167, so size rises by about 0.167
		// per frame and passes 3.0 after about 18 frames (0.3 s); the comet still moves while
		// growing.
		if (cometState == BORN) {
			
			// The check reads last frame's scale, so the overshoot is snapped back to exactly
			// cometSize before switching to LIVE.
			if (cometTransform.localScale.x >= cometSize) {
				
				scaleVector.x = scaleVector.y = scaleVector.z = cometSize;
				
				cometTransform.localScale = scaleVector;
				
				cometState = LIVE;
				
			} else {
				
				scaleVector.x = scaleVector.y = scaleVector.z = scaleVector.z + dt * SCALE_SPEED;
				
				cometTransform.localScale = scaleVector;
				
			}
			
			cometTransform.position = cometTransform.position + (-cometTransform.right) * dt * COMET_SPEED; 
			
			
		} else if (cometState == LIVE) {
			
			// Off-screen, generator DEAD and bounce budget exhausted each start the fade; several
			// can fire in one frame because Clear(false) acts only once.
			if (!rotationRenderer.isVisible) Clear(false);
			
			if (GeneratorHandler.generatorState == GeneratorHandler.DEAD) Clear(false);
			
			if (numBounces == -1) Clear(false);
				
			cometTransform.position = cometTransform.position + (-cometTransform.right) * dt * COMET_SPEED; 
			
		} else if (cometState == ZOMBIE) {
			
			cometTransform.position = cometTransform.position + (-cometTransform.right) * dt * COMET_SPEED; 
			
			// The new alpha is derived from the face material alone and then copied to all three
			// materials so they fade in step.
			float tempFloat = faceRenderer.material.color.a - dt * ALPHA_SPEED;
			
			Color tempColor = faceRenderer.material.color;
			
			tempColor.a = tempFloat;
			
			faceRenderer.material.color = tempColor;
			
			tempColor = tr.material.color;
			
			tempColor.a = tempFloat;
			
			tr.material.color = tempColor;
			
			tempColor = rotationRenderer.material.color;
			
			tempColor.a = tempFloat;
			
			rotationRenderer.material.color = tempColor;
			
			// Once fully transparent the whole GameObject is destroyed.
			if (rotationRenderer.material.color.a <= 0) Clear(true);
			
			
		}
		
	}
	
	/// <summary>
	/// With total false: the first call removes the collider so no more trigger hits occur,
	/// decrements the on-screen count for regular comets and switches to ZOMBIE; repeat calls do
	/// nothing. With total true the GameObject is destroyed at once, without touching the counter.
	/// </summary>
	public void Clear(bool total) {
		
		if (!total) {
			
			if (cometState != ZOMBIE) {
			
				GameObject.Destroy(collider);
				
				if (!moltiplicatedComet) CannonHandler.currentCometsOnScreen--;
					
				cometState = ZOMBIE;
			
			}
			
		} else GameObject.Destroy(gameObject);
		
	}
	
	/// <summary>
	/// Handles every trigger contact: ET1 and ET2 tags are playfield elements, BU, BL and BR are
	/// the upper, left and right borders, BD is the bottom border; contacts are ignored unless the
	/// loop is in game or paused and the stage is UPDATING.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		
		int elementIndex;
		
		// The two conditions are nested ifs without braces, so the stage test applies only when
		// the loop state test passes.
		if ((LoopHandler.loopMainState == LoopHandler.INGAME_STATE) || (LoopHandler.loopMainState == LoopHandler.PAUSE_STATE))
		if (StageHandler.stageState == StageHandler.UPDATING) {
			
			float orientedAngle;
			
			float oldCometRightX;
			
			if (other.CompareTag("ET1") || other.CompareTag("ET2")) {
				
				ElementHandler tempET = (ElementHandler)other.gameObject.GetComponent(typeof(ElementHandler));
				
				// Elements still in their BORN state cannot be hit.
				if (tempET.elementState == ElementHandler.BORN) return;
				
				// A SUPER comet scores every element kind it touches and removes it, and the comet
				// itself is never cleared by the hit; energy kinds add to totalEnergy, other kinds
				// score ET2_SCORE only.
				if (cometType == CannonHandler.SUPER) {
				
					elementIndex = tempET.elementType;
					
					if (elementIndex == ElementHandler.STD_RED_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
					
						SocialGaming.totalEnergy++;						
						
					} else if (elementIndex == ElementHandler.STD_BLUE_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
					
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.STD_GREEN_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
					
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.STD_PURPLE_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
					
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.STD_YELLOW_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
					
					} else if (elementIndex == ElementHandler.RAINBOW_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.RAINBOW_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.KING_RED_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
					
					} else if (elementIndex == ElementHandler.KING_BLUE_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.KING_GREEN_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
					
					} else if (elementIndex == ElementHandler.KING_PURPLE_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.KING_YELLOW_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
					
					} else if (elementIndex == ElementHandler.GHOST_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.GHOST_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.BALLOON_RED_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
					
					} else if (elementIndex == ElementHandler.BALLOON_BLUE_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.BALLOON_GREEN_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
					
					} else if (elementIndex == ElementHandler.BALLOON_PURPLE_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
						
					} else if (elementIndex == ElementHandler.BALLOON_YELLOW_ENERGY) {
						
						ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
					
					} else if (elementIndex == ElementHandler.WALL) {
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
					
					} else if ( elementIndex == ElementHandler.LASER) {
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
					} else if (elementIndex == ElementHandler.BOMB) {
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
					} else if (elementIndex == ElementHandler.ICE) {
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
					} else if (elementIndex == ElementHandler.DEFLECTOR) {
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
					} else if (elementIndex == ElementHandler.MULTIPLIER) {
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
					} else if (elementIndex == ElementHandler.GENERATOR) {
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
					} else if (elementIndex == ElementHandler.STAR) {
						
						// The third ComputeScore argument is true only for stars, on both comet
						// paths.
						ScoreHandler.ComputeScore(ElementHandler.STAR_SCORE, false, true);
						
						tempET.starCatched = true;
						
					}
					
					// Runs for every element kind, including walls and generators that a regular
					// comet only damages.
					tempET.Clear(false);
					
					if (tempET.elementType == ElementHandler.STAR) AudioManager.PlaySoundFX(AudioManager.STAR_CATCH);
					else AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
					
				} else {
				
					// A regular comet absorbs standard and balloon energy only of its own colour
					// and king energy only of its own colour; rainbow and ghost energy are
					// absorbed by any colour; unmatched energy is passed through with no effect.
					elementIndex = tempET.elementType;
					
					// A matching standard energy is eaten while the comet keeps flying, so one
					// comet can collect many.
					if (elementIndex == ElementHandler.STD_RED_ENERGY) {
						
						if (cometType == CannonHandler.RED) {
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
						
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.STD_BLUE_ENERGY) {
						
						if (cometType == CannonHandler.BLUE) {
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
						
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.STD_GREEN_ENERGY) {
						
						if (cometType == CannonHandler.GREEN) {
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
						
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.STD_PURPLE_ENERGY) {
						
						if (cometType == CannonHandler.PURPLE) {
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
						
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.STD_YELLOW_ENERGY) {
						
						if (cometType == CannonHandler.YELLOW) {
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
						
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.RAINBOW_ENERGY) {
						
						tempET.Clear(false);
						
						showExpression = true;
						showExpressionTimer = 0;
						
						faceRenderer.material.mainTexture = gnamTex;
						
						ScoreHandler.ComputeScore(ElementHandler.RAINBOW_ENERGY_SCORE, true, false);
						
						SocialGaming.totalEnergy++;	
						
						AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
						
					} else if (elementIndex == ElementHandler.KING_RED_ENERGY) {
						
						// A matching king raises the colour-wide destroy flag on GeneratorHandler
						// and ends both the king and the comet.
						if (cometType == CannonHandler.RED) {
							
							GeneratorHandler.destroyAllRed = true;
							
							tempET.Clear(false);
							
							// The comet starts fading here, yet the face texture, score and sound
							// below still run for this hit.
							Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
							
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.KING_BLUE_ENERGY) {
						
						if (cometType == CannonHandler.BLUE) {
							
							GeneratorHandler.destroyAllBlue = true;
							
							tempET.Clear(false);
							
							Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
					
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
							
						}
					
					} else if (elementIndex == ElementHandler.KING_GREEN_ENERGY) {
						
						if (cometType == CannonHandler.GREEN) {
							
							GeneratorHandler.destroyAllGreen = true;
							
							tempET.Clear(false);
							
							Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
							
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.KING_PURPLE_ENERGY) {
						
						if (cometType == CannonHandler.PURPLE) {
							
							GeneratorHandler.destroyAllPurple = true;
							
							tempET.Clear(false);
							
							Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
					
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.KING_YELLOW_ENERGY) {
						
						if (cometType == CannonHandler.YELLOW) {
							
							GeneratorHandler.destroyAllYellow = true;
							
							tempET.Clear(false);
							
							Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
							
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
							
						}
						
					} else if (elementIndex == ElementHandler.GHOST_ENERGY) {
						
						// A ghost that is currently in its disappeared phase is passed through;
						// otherwise any comet colour eats it and stops.
						if (!tempET.disappear) {
						
							tempET.Clear(false);
						
							Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.GHOST_ENERGY_SCORE, true, false);
							
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_GHOST);
							
						}
						
					} else if (elementIndex == ElementHandler.BALLOON_RED_ENERGY) {
						
						// Balloons end the comet as well as the balloon; here the comet is cleared
						// before the element, the reverse of the king order.
						if (cometType == CannonHandler.RED) {
							
							Clear(false);
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
							
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
							
						}
						
					} else if (elementIndex == ElementHandler.BALLOON_BLUE_ENERGY) {
						
						if (cometType == CannonHandler.BLUE) {
							
							Clear(false);
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
					
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
							
						}
					
					} else if (elementIndex == ElementHandler.BALLOON_GREEN_ENERGY) {
						
						if (cometType == CannonHandler.GREEN) {
							
							Clear(false);
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
							
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
							
						}
						
					} else if (elementIndex == ElementHandler.BALLOON_PURPLE_ENERGY) {
						
						if (cometType == CannonHandler.PURPLE) {
							
							Clear(false);
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
					
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
							
						}
						
					} else if (elementIndex == ElementHandler.BALLOON_YELLOW_ENERGY) {
						
						if (cometType == CannonHandler.YELLOW) {
							
							Clear(false);
							
							tempET.Clear(false);
							
							showExpression = true;
							showExpressionTimer = 0;
							
							faceRenderer.material.mainTexture = gnamTex;
							
							ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
							
							SocialGaming.totalEnergy++;	
							
							AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
							
						}
						
					} else if (elementIndex == ElementHandler.WALL) {
						
						tempET.resistance--;
					
						Clear(false);
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
						AudioManager.PlaySoundFX(AudioManager.WALL_IMPACT);
						
					} else if (elementIndex == ElementHandler.LASER) {
						
						tempET.ActivateFX();
						
						tempET.Clear(false);
					
						Clear(false);
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
						AudioManager.PlaySoundFX(AudioManager.LASER_BEAM);
						
					} else if (elementIndex == ElementHandler.BOMB) {
						
						tempET.ActivateFX();
						
						tempET.Clear(false);
					
						Clear(false);
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
						AudioManager.PlaySoundFX(AudioManager.VORTEX_BOMB);
						
					} else if (elementIndex == ElementHandler.ICE) {
						
						tempET.ActivateFX();
						
						tempET.Clear(false);
					
						Clear(false);
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
						AudioManager.PlaySoundFX(AudioManager.SCREEN_FREEZE);
						
						
					} else if (elementIndex == ElementHandler.DEFLECTOR) {
						
						// Horizontal direction is saved before rotating so a change of sign can
						// flip the face visual afterwards.
						oldCometRightX = -cometTransform.right.x;
						
						orientedAngle = CannonHandler.ComputeOrientedAngleSlow2(-cometTransform.right, tempET.transform.up);
						
						cometTransform.Rotate(0,0,orientedAngle);
						
						tempET.Clear(false);
						
						if (Mathf.Sign(-cometTransform.right.x) != Mathf.Sign(oldCometRightX)) rotationTransform.Rotate(0,180,180);
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
						AudioManager.PlaySoundFX(AudioManager.POWER_UP);
					
					} else if (elementIndex == ElementHandler.MULTIPLIER) {
						
						Transform elementTransform = tempET.transform;
						
						tempET.Clear(false);
					
						Clear(false);
						
						Transform quartetTransform = (Transform)Instantiate(cometQuartetPrefab, elementTransform.position, elementTransform.rotation);
						
						// A multiplied comet attaches the new quartet to its grandparent rather
						// than its parent, one level higher in the hierarchy.
						if (moltiplicatedComet) quartetTransform.parent = cometTransform.parent.parent;
						
						else quartetTransform.parent = cometTransform.parent;
						
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
						AudioManager.PlaySoundFX(AudioManager.POWER_UP);
					
					} else if (elementIndex == ElementHandler.GENERATOR) {
						
						float tempRandomValue = 0;
						
						Transform tempTransform = null;
						
						for (int i = 0; i < 6; i++) {
						
							// Random.Range with float bounds can return both 0 and 1, so the last
							// band is closed at 1.0 to cover the top value; each band is one fifth
							// wide. Example: 0.45 falls in [0.4, 0.6) and spawns green.
							tempRandomValue = UnityEngine.Random.Range(0.0f,1.0f);
							
							if ((tempRandomValue < 1.0f / 5.0f) && (tempRandomValue >= 0)) {
								
								tempTransform = (Transform)Instantiate(GeneratorHandler.stdBlueEnergy, tempET.transform.position, GeneratorHandler.stdBlueEnergy.rotation);
							
								// New energies go under the generator transform and bump that
								// colour's counter on GeneratorHandler.
								tempTransform.parent =  GeneratorHandler.generatorTransform;
								
								GeneratorHandler.numBlueEnergy++;
								
							} else if ((tempRandomValue < (2.0f / 5.0f)) && (tempRandomValue >= 1.0f / 5.0f)) {
								
								tempTransform = (Transform)Instantiate(GeneratorHandler.stdRedEnergy, tempET.transform.position, GeneratorHandler.stdRedEnergy.rotation);
							
								tempTransform.parent =  GeneratorHandler.generatorTransform;
								
								GeneratorHandler.numRedEnergy++;
								
							} else if ((tempRandomValue < (3.0f / 5.0f)) && (tempRandomValue >= 2.0f / 5.0f)) {
								
								tempTransform = (Transform)Instantiate(GeneratorHandler.stdGreenEnergy, tempET.transform.position, GeneratorHandler.stdGreenEnergy.rotation);
							
								tempTransform.parent =  GeneratorHandler.generatorTransform;
								
								GeneratorHandler.numGreenEnergy++;
								
							} else if ((tempRandomValue < (4.0f / 5.0f)) && (tempRandomValue >= 3.0f / 5.0f)) {
								
								tempTransform = (Transform)Instantiate(GeneratorHandler.stdPurpleEnergy, tempET.transform.position, GeneratorHandler.stdPurpleEnergy.rotation);
							
								tempTransform.parent =  GeneratorHandler.generatorTransform;
								
								GeneratorHandler.numPurpleEnergy++;
								
							} else if ((tempRandomValue <= 1.0f) && (tempRandomValue >= 4.0f / 5.0f)) {
								
								tempTransform = (Transform)Instantiate(GeneratorHandler.stdYellowEnergy, tempET.transform.position, GeneratorHandler.stdYellowEnergy.rotation);
							
								tempTransform.parent =  GeneratorHandler.generatorTransform;
								
								GeneratorHandler.numYellowEnergy++;
								
							}
							
						}
						
						tempET.resistance--;
						
						Clear(false);
					
						ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
						
						AudioManager.PlaySoundFX(AudioManager.GENERATOR);
						
					} else if (elementIndex == ElementHandler.STAR) {
						
						ScoreHandler.ComputeScore(ElementHandler.STAR_SCORE, false, true);
						
						AudioManager.PlaySoundFX(AudioManager.STAR_CATCH);
						
						tempET.Clear(false);
						
						tempET.starCatched = true;
						
						Clear(false);
					
					}
					
				}
				
			} else {
				
				Vector3 v1;
				Vector3 v2;
				
				Vector3 u;
				
				Transform tempTransform = null;
						
				// Border bounces reflect the heading: v2 is its component along the inward normal,
				// u the component along the wall, and v3 = u - v2 the mirrored direction. Example
				// for the upper border with heading (0.6, 0.8, 0): the dot product is -0.8, v2 =
				// (0, 0.8, 0), u = (0.6, 0, 0), v3 = (0.6, -0.8, 0).
				if (other.CompareTag("BU")) {
						
						v1 = -cometTransform.right;
						
						v2 = UB_NORMAL * Vector3.Dot(v1, UB_NORMAL);
						
						u = v1 - v2;
						
						Vector3 v3 = u - v2;
						
						orientedAngle = CannonHandler.ComputeOrientedAngleFast(-cometTransform.right, v3);
						
						// When the angle helper reports 0 the comet is turned a half turn, so it
						// still reverses instead of keeping its heading into the border.
						if (Mathf.Abs(orientedAngle) == 0) orientedAngle = 180;
						
						cometTransform.Rotate(0,0,orientedAngle);
							
						// Only the first border contact in a frame spends a bounce and spawns the
						// particle effect; the rotation and sound still happen for every contact.
						if (!computedBounce) {
							
							numBounces--;
							
							computedBounce = true;
							
							tempTransform = (Transform)Instantiate(particlesBounceFXPrefab, cometTransform.position, particlesBounceFXPrefab.rotation);
								
							tempTransform.parent = GeneratorHandler.effectsTransform;
							
						}
						
						AudioManager.PlaySoundFX(AudioManager.COMET_BOUNCE);
					
				} else if (other.CompareTag("BL")) {
						
						v1 = -cometTransform.right;
						
						v2 = LB_NORMAL * Vector3.Dot(v1, LB_NORMAL);
						
						u = v1 - v2;
						
						Vector3 v3 = u - v2;
						
						orientedAngle = CannonHandler.ComputeOrientedAngleFast(-cometTransform.right, v3);
						
						if (Mathf.Abs(orientedAngle) == 0) orientedAngle = 180;
						
						cometTransform.Rotate(0,0,orientedAngle);
						
						rotationTransform.Rotate(0,180,180);
							
						if (!computedBounce) {
							
							numBounces--;
							
							computedBounce = true;
							
							tempTransform = (Transform)Instantiate(particlesBounceFXPrefab, cometTransform.position, particlesBounceFXPrefab.rotation);
								
							tempTransform.parent = GeneratorHandler.effectsTransform;
							
						}
						
						AudioManager.PlaySoundFX(AudioManager.COMET_BOUNCE);
					
				} else if (other.CompareTag("BR")) {
						
						v1 = -cometTransform.right;
						
						v2 = RB_NORMAL * Vector3.Dot(v1, RB_NORMAL);
						
						u = v1 - v2;
						
						Vector3 v3 = u - v2;
						
						orientedAngle = CannonHandler.ComputeOrientedAngleFast(-cometTransform.right, v3);
						
						if (Mathf.Abs(orientedAngle) == 0) orientedAngle = 180;
						
						cometTransform.Rotate(0,0,orientedAngle);
						
						rotationTransform.Rotate(0,180,180);
							
						if (!computedBounce) {
							
							numBounces--;
							
							computedBounce = true;
						
						tempTransform = (Transform)Instantiate(particlesBounceFXPrefab, cometTransform.position, particlesBounceFXPrefab.rotation);
								
						tempTransform.parent = GeneratorHandler.effectsTransform;
						
						}
						
						AudioManager.PlaySoundFX(AudioManager.COMET_BOUNCE);
					
				} else if (other.CompareTag("BD")) {
					
					// The bottom border only ends comets moving downward, so a comet rising
					// through it from the launch point survives.
					if (-cometTransform.right.y < 0) {
						
						Clear(false);
						
					}
					
				}
				
			}
			
			
		}
		
	}
	
	/// <summary>
	/// Unity calls this when a renderer on this GameObject stops being visible to all cameras; it
	/// starts the same fade as the visibility check in LIVE.
	/// </summary>
	public void OnBecameInvisible() {
		
		Clear(false);
		
	} 
}

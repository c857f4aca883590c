/*
 * Controls one pickup through three states. In BORN it grows from scale 0 to 1 at one unit per
 * second, with its rigidbody mass at five times the scale, then turns LIVE and may request a
 * one-time how-to tip. In LIVE, a tap or held left click whose ray hits its collider within 20
 * units scores POWER_UP_SCORE and applies its effect through static fields in CannonHandler. A
 * dead generator or 15 s of life also ends the LIVE state. Clear(false) removes the collider and
 * freezes physics so ZOMBIE can fade and spin the pickup before Clear(true) destroys it.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerUpHandler : MonoBehaviour {
	// PowerUp Type
	public int powerUpType;
	// PowerUp States
	public static int	BORN = 0;
	public static int	NONE = -1, LIVE = 1, ZOMBIE = 2;
	public int powerUpState;
	
	// Life Timer
	private float lifeTimer = 0, lifeTimerTTL = 15;
	// Rotation Speed
	public static float ROTATION_SPEED = 150;
	// Scale
	private Vector3 scaleVector = Vector3.zero;
	// PowerUp Types (same index of effectHandler)
	public static int SHOOTS_UP = 3, BOUNCES_UP = 4, SUPER_SHOOT = 5;
	// Cache Parameters
	private Transform powerUpTransform;
	private Renderer powerUpRenderer;
	// Global parameters
	public static int POWER_UP_SCORE = 20;

	// Mono Events
	public void Awake () {
		this.powerUpTransform = this.transform;
		this.powerUpRenderer = this.renderer;
	}

	public void Start () {
		this.powerUpState = PowerUpHandler.BORN;
		// Starts at a near-zero mass to match the zero scale, and Update raises it as the object
		// grows.
		this.rigidbody.mass = 0.001f;
		this.powerUpTransform.localScale = this.scaleVector;
	}

	public void Update () {
		if (LoopHandler.gameInPause)
			return;

		float deltaTime = Time.deltaTime;
		// HOW_TO_PLAY
		int howToShow = -1;
		if (this.powerUpState == PowerUpHandler.BORN) {
			// Scale grows by deltaTime, so after 0.5 s it is 0.5 and the mass is 2.5. Growth halts
			// with the game because Update returns early while paused.
			this.scaleVector.x += deltaTime;
			this.scaleVector.y = this.scaleVector.z = this.scaleVector.x;
			if (this.scaleVector.x != 0)
				this.rigidbody.mass = this.scaleVector.x * 5;
			if (this.scaleVector.x >= 1) {
				this.rigidbody.mass = 5;
				this.scaleVector.x = this.scaleVector.y = this.scaleVector.z = 1;
				this.powerUpTransform.localScale = this.scaleVector;
				this.powerUpState = PowerUpHandler.LIVE;
				if (this.powerUpType == PowerUpHandler.BOUNCES_UP)
					howToShow = 11;
				else if (this.powerUpType == PowerUpHandler.SHOOTS_UP)
					howToShow = 13;
				else if (this.powerUpType == PowerUpHandler.SUPER_SHOOT)
					howToShow = 17;
			}else
				this.powerUpTransform.localScale = this.scaleVector;
			// Tip ids are 1-based into howToTextsNeededList, so tip 11 uses index 10 and saves
			// under howTo11-show. A tip already past NOT_SHOWN is not requested again.
			if (howToShow != -1 && LoopHandler.enableHowToPlay != 0)
				if (LoopHandler.howToTextsNeededList[howToShow-1] == HowToManager.NOT_SHOWN) {
					LoopHandler.needHowToPlayPause = true;
					LoopHandler.howToTextsNeededList[howToShow-1] = HowToManager.REQUESTED;
					PlayerPrefs.SetInt("howTo" + howToShow + "-show", LoopHandler.howToTextsNeededList[howToShow-1]);
				}
		} else if (this.powerUpState == PowerUpHandler.LIVE) {
			if (GeneratorHandler.generatorState == GeneratorHandler.DEAD)
				Clear(false);
			
			// lifeTimer only advances while LIVE and unpaused, so a pickup lasts 15 s of play
			// after it finishes growing.
			lifeTimer += deltaTime;
			if (lifeTimer >= lifeTimerTTL)
				Clear(false);

			Ray ray = new Ray();
			RaycastHit hit = new RaycastHit();
			
			if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS || LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID) {
				int i = 0;
				Touch[] touches = Input.touches;
				int length = touches.Length;
				// Only the first touch not in the Ended phase is tested, hit or miss, because the
				// break skips every later touch.
				for(; i < length; i++) {
					if (touches[i].phase != TouchPhase.Ended) {
						ray = Camera.main.ScreenPointToRay(touches[i].position);
						if (this.collider != null)
							if (this.collider.Raycast(ray, out hit, 20)) {
						    	// Aggiungi il bonus al punteggio
								ScoreHandler.ComputeScore(POWER_UP_SCORE, false, false);
								
								CannonHandler.powerUpTaken = true;
								Clear(false);
								if (this.powerUpType == PowerUpHandler.SHOOTS_UP) {
									// Each pickup adds one, so repeated SHOOTS_UP pickups stack,
									// and BOUNCES_UP stacks on maxBounces the same way.
									CannonHandler.maxCometsOnScreen = CannonHandler.maxCometsOnScreen + 1;
									CannonHandler.shootsUp = true;
									CannonHandler.shootsUpTimer = 0;
									AudioManager.PlaySoundFX(AudioManager.POWER_UP);
								} else if (this.powerUpType == PowerUpHandler.BOUNCES_UP) {
									CannonHandler.maxBounces = CannonHandler.maxBounces + 1;
									CannonHandler.bouncesUp = true;
									CannonHandler.bouncesUpTimer = 0;
									AudioManager.PlaySoundFX(AudioManager.POWER_UP);
								} else if (this.powerUpType == PowerUpHandler.SUPER_SHOOT) {
									CannonHandler.superShoot = true;
									CannonHandler.superShootTimer = 0;
									AudioManager.PlaySoundFX(AudioManager.POWER_UP);
								}
							}
						break;
					}
				}
			} else if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_DESKTOP) {
				// Holding the button counts, not just the press frame. The Clear above switches to
				// ZOMBIE, so a hit is applied once.
				if (Input.GetMouseButton(0)) {
					ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					if (this.collider != null)
						if (this.collider.Raycast(ray, out hit, 20)) {
					    	// Aggiungi il bonus al punteggio
							ScoreHandler.ComputeScore(POWER_UP_SCORE, false, false);
							
							CannonHandler.powerUpTaken = true;
							Clear(false);
							if (this.powerUpType == PowerUpHandler.SHOOTS_UP) {
								CannonHandler.maxCometsOnScreen = CannonHandler.maxCometsOnScreen + 1;
								CannonHandler.shootsUp = true;
								CannonHandler.shootsUpTimer = 0;
								AudioManager.PlaySoundFX(AudioManager.POWER_UP);
							} else if (this.powerUpType == PowerUpHandler.BOUNCES_UP) {
								CannonHandler.maxBounces = CannonHandler.maxBounces + 1;
								CannonHandler.bouncesUp = true;
								CannonHandler.bouncesUpTimer = 0;
								AudioManager.PlaySoundFX(AudioManager.POWER_UP);
							} else if (this.powerUpType == PowerUpHandler.SUPER_SHOOT) {
								CannonHandler.superShoot = true;
								CannonHandler.superShootTimer = 0;
								AudioManager.PlaySoundFX(AudioManager.POWER_UP);
							}
						}
				}
			}
		} else if (this.powerUpState == PowerUpHandler.ZOMBIE) {
			// ZOMBIE AnimeTo
			Color fadeColor = this.powerUpRenderer.material.color;
			// Alpha falls one unit per second, so a fully opaque pickup fades in 1 s while turning
			// ROTATION_SPEED degrees per second about z.
			fadeColor.a = this.powerUpRenderer.material.color.a - deltaTime;
			this.powerUpRenderer.material.color = fadeColor;

			this.powerUpTransform.Rotate(0, 0, deltaTime * PowerUpHandler.ROTATION_SPEED);

			if (this.powerUpRenderer.material.color.a <= 0)
				Clear(true);
		}
	}

	// Clear
	public virtual void Clear(bool total) {
		// True destroys the whole object. False leaves it visible, with no collider and kinematic
		// physics, for the ZOMBIE fade that later calls Clear(true).
		if (total)
			Destroy(this.gameObject);
		else {
			Destroy(this.collider);
			this.rigidbody.isKinematic = true;
			this.powerUpState = PowerUpHandler.ZOMBIE;
		}
	}
}

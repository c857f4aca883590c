using UnityEngine;

/// <summary>
/// The cannon at the bottom of the playfield: it turns toward a held pointer and fires a comet of
/// its shown colour on release. Its statics are shared with the comets and the power-ups, which
/// read the limits and switch the power-ups on.
/// </summary>
[System.Serializable]
public class CannonHandler : MonoBehaviour {

	/// <summary>
	/// Comet types, compared with CometHandler.cometType. RED to YELLOW are also the indices of the
	/// colours the cannon draws from.
	/// </summary>
	public static int RED = 0;
	public static int BLUE = 1;
	public static int GREEN = 2;
	public static int PURPLE = 3;
	public static int YELLOW = 4;
	public static int SUPER = 5;
	public static int COLORS_COUNT = 5;

	public static int MAX_COMETS_ON_SCREEN = 3;
	public static int MAX_BOUNCES = 3;
	/// <summary>
	/// Seconds each power-up lasts after it is taken.
	/// </summary>
	public static float POWER_UP_TTL = 10.0f;
	/// <summary>
	/// Distance from the cannon's pivot to its mouth, where comets appear.
	/// </summary>
	public static float MOUTH_DISTANCE = 0.4f;

	/// <summary>
	/// A normal comet holds its slot from the shot until its Clear gives it back.
	/// </summary>
	public static int maxCometsOnScreen = MAX_COMETS_ON_SCREEN;
	public static int currentCometsOnScreen;
	public static int maxBounces = MAX_BOUNCES;
	/// <summary>
	/// Set by a power-up that the press took, so its release fires nothing.
	/// </summary>
	public static bool powerUpTaken;
	public static bool shootsUp;
	public static bool bouncesUp;
	public static bool superShoot;
	public static float shootsUpTimer;
	public static float bouncesUpTimer;
	public static float superShootTimer;

	public static Transform redQuartet;
	public static Transform blueQuartet;
	public static Transform greenQuartet;
	public static Transform purpleQuartet;
	public static Transform yellowQuartet;

	public Collider buttonPauseCollider;

	private static string[] COMET_NAMES = { "Red", "Blue", "Green", "Purple", "Yellow", "Super" };
	private Color[] cometColors = { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(0.6f, 0, 1), new Color(1, 1, 0), new Color(1, 1, 1) };
	private Transform[] cometPrefabList = new Transform[COMET_NAMES.Length];
	private int currentColor;
	private bool aiming;
	private Vector3 targetPoint;

	private Transform cannonTransform;
	private Renderer cannonRenderer;

	public virtual void Awake() {
		cannonTransform = transform;
		cannonRenderer = renderer;
	}

	public virtual void LoadInGameAssets() {
		for (int i = 0; i < cometPrefabList.Length; i++)
			cometPrefabList[i] = ((GameObject)Resources.Load("Prefabs/Comets/" + COMET_NAMES[i] + "Comet")).transform;
		redQuartet = ((GameObject)Resources.Load("Prefabs/Comets/RedQuartet")).transform;
		blueQuartet = ((GameObject)Resources.Load("Prefabs/Comets/BlueQuartet")).transform;
		greenQuartet = ((GameObject)Resources.Load("Prefabs/Comets/GreenQuartet")).transform;
		purpleQuartet = ((GameObject)Resources.Load("Prefabs/Comets/PurpleQuartet")).transform;
		yellowQuartet = ((GameObject)Resources.Load("Prefabs/Comets/YellowQuartet")).transform;
	}

	public virtual void UnloadInGameAssets() {
		for (int i = 0; i < cometPrefabList.Length; i++)
			cometPrefabList[i] = null;
		redQuartet = blueQuartet = greenQuartet = purpleQuartet = yellowQuartet = null;
	}

	public virtual void Init() {
		EndPowerUps();
		currentCometsOnScreen = 0;
		powerUpTaken = false;
		aiming = false;
		cannonTransform.rotation = Quaternion.identity;
		DrawNextColor();
	}

	public virtual void Update() {
		// Time is still stopped on the frame that a resume button ends a pause: that press is
		// the button's. A pause ends the aiming, so a press held into it never fires.
		if (LoopHandler.gameInPause || Time.deltaTime == 0) {
			aiming = false;
			return;
		}

		UpdatePowerUps(Time.deltaTime);

		if (GeneratorHandler.generatorState != GeneratorHandler.LIVE) return;

		// Hint 1 tells how to shoot, the first time the cannon is ready.
		if (LoopHandler.enableHowToPlay != 0 && LoopHandler.howToTextsNeededList[0] == HowToManager.NOT_SHOWN) {
			LoopHandler.needHowToPlayPause = true;
			LoopHandler.howToTextsNeededList[0] = HowToManager.REQUESTED;
			PlayerPrefs.SetInt("howTo1-show", LoopHandler.howToTextsNeededList[0]);
			return;
		}

		// Only a press that starts on the playfield aims: a press on the pause button, or one held
		// over from a pause, never fires.
		bool pointerSeen = true;
		bool pressed = false;
		bool held = false;
		Vector3 pointer = Vector3.zero;
		if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS || LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID) {
			Touch[] touches = Input.touches;
			pointerSeen = touches.Length > 0;
			if (pointerSeen) {
				pointer = touches[0].position;
				pressed = touches[0].phase == TouchPhase.Began;
				held = touches[0].phase != TouchPhase.Ended;
			}
		} else {
			pointer = Input.mousePosition;
			pressed = Input.GetMouseButtonDown(0);
			held = Input.GetMouseButton(0);
		}

		if (pressed) {
			RaycastHit hit;
			aiming = !buttonPauseCollider.Raycast(Camera.main.ScreenPointToRay(pointer), out hit, 20);
		}
		if (!aiming) return;

		if (pointerSeen) targetPoint = PointOnPlayfield(pointer);
		if (held) {
			cannonTransform.Rotate(0, 0, ComputeOrientedAngleFast(cannonTransform.up, targetPoint - cannonTransform.position));
		} else {
			aiming = false;
			if (powerUpTaken) powerUpTaken = false;
			else Shoot(targetPoint);
		}
	}

	public virtual void Clear(bool total) {
		if (total)
			Destroy(gameObject);
		else {
			EndPowerUps();
			aiming = false;
		}
	}

	/// <summary>
	/// Fires one comet from the mouth toward the target, if a slot is free, then draws the colour of
	/// the next one.
	/// </summary>
	private void Shoot(Vector3 target) {
		if (currentCometsOnScreen >= maxCometsOnScreen) return;

		int cometType = currentColor;
		if (superShoot) cometType = SUPER;
		Vector3 heading = target - cannonTransform.position;
		heading.z = 0;
		Vector3 mouth = cannonTransform.position + heading.normalized * MOUTH_DISTANCE;

		Transform comet = (Transform)Instantiate(cometPrefabList[cometType], mouth, cometPrefabList[cometType].rotation);
		// Comets fly along -right.
		comet.Rotate(0, 0, ComputeOrientedAngleFast(-comet.right, heading));
		comet.parent = GeneratorHandler.generatorTransform;
		currentCometsOnScreen++;
		AudioManager.PlaySoundFX(AudioManager.CANNON_SHOOT);

		DrawNextColor();
	}

	/// <summary>
	/// The next colour is one that can eat something: among the colours with energies on screen, or
	/// among all five when there are none.
	/// </summary>
	private void DrawNextColor() {
		int[] energiesOnScreen = { GeneratorHandler.numRedEnergy, GeneratorHandler.numBlueEnergy, GeneratorHandler.numGreenEnergy,
			GeneratorHandler.numPurpleEnergy, GeneratorHandler.numYellowEnergy };
		int[] candidates = new int[COLORS_COUNT];
		int count = 0;
		for (int i = 0; i < COLORS_COUNT; i++)
			if (energiesOnScreen[i] > 0) candidates[count++] = i;

		if (count == 0) currentColor = Random.Range(0, COLORS_COUNT);
		else currentColor = candidates[Random.Range(0, count)];
		ShowColor();
	}

	private void ShowColor() {
		if (superShoot) cannonRenderer.material.color = cometColors[SUPER];
		else cannonRenderer.material.color = cometColors[currentColor];
	}

	private void UpdatePowerUps(float dt) {
		// Each raise is taken back whole at its end, also when a second pick-up of the same kind
		// restarted the timer.
		if (shootsUp) {
			shootsUpTimer += dt;
			if (shootsUpTimer >= POWER_UP_TTL) {
				shootsUp = false;
				maxCometsOnScreen = MAX_COMETS_ON_SCREEN;
			}
		}
		if (bouncesUp) {
			bouncesUpTimer += dt;
			if (bouncesUpTimer >= POWER_UP_TTL) {
				bouncesUp = false;
				maxBounces = MAX_BOUNCES;
			}
		}
		if (superShoot) {
			superShootTimer += dt;
			if (superShootTimer >= POWER_UP_TTL) superShoot = false;
		}
		ShowColor();
	}

	private void EndPowerUps() {
		shootsUp = bouncesUp = superShoot = false;
		shootsUpTimer = bouncesUpTimer = superShootTimer = 0;
		maxCometsOnScreen = MAX_COMETS_ON_SCREEN;
		maxBounces = MAX_BOUNCES;
	}

	/// <summary>
	/// Where the pointer's ray meets the playfield's plane.
	/// </summary>
	private Vector3 PointOnPlayfield(Vector3 screenPoint) {
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		float distance = (cannonTransform.position.z - ray.origin.z) / ray.direction.z;
		return ray.origin + ray.direction * distance;
	}

	/// <summary>
	/// The signed angle in degrees from a to b about +z, so that Rotate(0, 0, angle) turns heading a
	/// onto b: from the cross and dot products.
	/// </summary>
	public static float ComputeOrientedAngleFast(Vector3 a, Vector3 b) {
		return Mathf.Atan2(a.x * b.y - a.y * b.x, a.x * b.x + a.y * b.y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// The same angle from the arc-cosine of the normalised dot product, signed by the cross
	/// product.
	/// </summary>
	public static float ComputeOrientedAngleSlow2(Vector3 a, Vector3 b) {
		a.z = b.z = 0;
		float angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(a.normalized, b.normalized), -1, 1)) * Mathf.Rad2Deg;
		if (a.x * b.y - a.y * b.x < 0) angle = -angle;
		return angle;
	}
}

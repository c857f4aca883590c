using UnityEngine;

/// <summary>
/// Spawns the stage's elements just under the top border, from where they float up and pile. Every
/// element and comet is a child of the generator, so the stage knows it is empty when the
/// generator has no children. The statics are shared with the elements, comets and power-ups.
/// </summary>
[System.Serializable]
public class GeneratorHandler : MonoBehaviour {

	/// <summary>
	/// BORN is the state from Init until the stage's fade-in ends and StageHandler makes it LIVE.
	/// Everything spawned clears itself once it sees DEAD.
	/// </summary>
	public static int BORN = 0;
	public static int LIVE = 1;
	public static int DEAD = 2;
	public static int generatorState = DEAD;

	/// <summary>
	/// The kinds in the order the stages bring them in, which is the order of the how-to hints.
	/// </summary>
	public static int STD_ENERGY = 0;
	public static int RAINBOW = 1;
	public static int WALL = 2;
	public static int KING_ENERGY = 3;
	public static int GENERATOR = 4;
	public static int GHOST = 5;
	public static int BOMB = 6;
	public static int LASER = 7;
	public static int BOUNCES_UP = 8;
	public static int ICE = 9;
	public static int SHOOTS_UP = 10;
	public static int BALLOON_ENERGY = 11;
	public static int DEFLECTOR = 12;
	public static int MULTIPLIER = 13;
	public static int SUPER_SHOOT = 14;
	public static int KINDS_COUNT = 15;
	/// <summary>
	/// Each three stages bring one more kind, so all fifteen are in play from stage 43 on.
	/// </summary>
	public static int STAGES_PER_KIND = 3;
	/// <summary>
	/// Walls and generators get one more step of resistance each sixteen stages.
	/// </summary>
	public static int STAGES_PER_RESISTANCE = 16;
	/// <summary>
	/// Seconds between spawns at the first and at the last stage; the stages between fall evenly.
	/// </summary>
	public static float FIRST_STAGE_INTERVAL = 1.5f;
	public static float LAST_STAGE_INTERVAL = 0.5f;
	/// <summary>
	/// Spawns land within this distance of the generator's x, inside the side borders.
	/// </summary>
	public static float SPAWN_HALF_WIDTH = 1.4f;
	/// <summary>
	/// Seconds an ice element stops the spawning.
	/// </summary>
	public static float ICE_TTL = 5.0f;

	public static Transform generatorTransform;
	public static Transform effectsTransform;
	public static IceFXHandler iceFXScript;

	public static Transform stdRedEnergy;
	public static Transform stdBlueEnergy;
	public static Transform stdGreenEnergy;
	public static Transform stdPurpleEnergy;
	public static Transform stdYellowEnergy;

	public static int numRedEnergy;
	public static int numBlueEnergy;
	public static int numGreenEnergy;
	public static int numPurpleEnergy;
	public static int numYellowEnergy;

	public static bool generateStar;
	public static bool destroyAllRed;
	public static bool destroyAllBlue;
	public static bool destroyAllGreen;
	public static bool destroyAllPurple;
	public static bool destroyAllYellow;
	public static bool iceActivate;
	public static float iceTimer;

	public Transform stageEffectsTransform;
	public IceFXHandler iceScript;

	/// <summary>
	/// Prefabs of the kinds that come in five colours, red, blue, green, purple, yellow, as the
	/// cannon orders them.
	/// </summary>
	private static string[] COLOR_NAMES = { "Red", "Blue", "Green", "Purple", "Yellow" };
	private Transform[] stdEnergyList = new Transform[COLOR_NAMES.Length];
	private Transform[] kingEnergyList = new Transform[COLOR_NAMES.Length];
	private Transform[] balloonEnergyList = new Transform[COLOR_NAMES.Length];
	/// <summary>
	/// Prefabs of the one-colour kinds, by kind.
	/// </summary>
	private Transform[] kindPrefabList = new Transform[KINDS_COUNT];
	private Transform starPrefab;

	private int kindsInPlay;
	private int maxResistance;
	private float spawnInterval;
	private float spawnTimer;

	public virtual void Awake() {
		generatorTransform = transform;
		effectsTransform = stageEffectsTransform;
		iceFXScript = iceScript;
	}

	public virtual void LoadInGameAssets() {
		for (int i = 0; i < COLOR_NAMES.Length; i++) {
			stdEnergyList[i] = LoadPrefab("Prefabs/Elements/Std" + COLOR_NAMES[i] + "Energy");
			kingEnergyList[i] = LoadPrefab("Prefabs/Elements/King" + COLOR_NAMES[i] + "Energy");
			balloonEnergyList[i] = LoadPrefab("Prefabs/Elements/Balloon" + COLOR_NAMES[i] + "Energy");
		}
		stdRedEnergy = stdEnergyList[0];
		stdBlueEnergy = stdEnergyList[1];
		stdGreenEnergy = stdEnergyList[2];
		stdPurpleEnergy = stdEnergyList[3];
		stdYellowEnergy = stdEnergyList[4];
		kindPrefabList[RAINBOW] = LoadPrefab("Prefabs/Elements/RainbowEnergy");
		kindPrefabList[WALL] = LoadPrefab("Prefabs/Elements/Wall");
		kindPrefabList[GENERATOR] = LoadPrefab("Prefabs/Elements/Generator");
		kindPrefabList[GHOST] = LoadPrefab("Prefabs/Elements/GhostEnergy");
		kindPrefabList[BOMB] = LoadPrefab("Prefabs/Elements/Bomb");
		kindPrefabList[LASER] = LoadPrefab("Prefabs/Elements/Laser");
		kindPrefabList[BOUNCES_UP] = LoadPrefab("Prefabs/PowerUps/BouncesUp");
		kindPrefabList[ICE] = LoadPrefab("Prefabs/Elements/Ice");
		kindPrefabList[SHOOTS_UP] = LoadPrefab("Prefabs/PowerUps/ShootsUp");
		kindPrefabList[DEFLECTOR] = LoadPrefab("Prefabs/Elements/Deflector");
		kindPrefabList[MULTIPLIER] = LoadPrefab("Prefabs/Elements/Multiplier");
		kindPrefabList[SUPER_SHOOT] = LoadPrefab("Prefabs/PowerUps/SuperShoot");
		starPrefab = LoadPrefab("Prefabs/Elements/Star");
	}

	public virtual void UnloadInGameAssets() {
		for (int i = 0; i < COLOR_NAMES.Length; i++)
			stdEnergyList[i] = kingEnergyList[i] = balloonEnergyList[i] = null;
		stdRedEnergy = stdBlueEnergy = stdGreenEnergy = stdPurpleEnergy = stdYellowEnergy = null;
		for (int i = 0; i < KINDS_COUNT; i++)
			kindPrefabList[i] = null;
		starPrefab = null;
	}

	/// <summary>
	/// stage is the global stage number, 1 to 48.
	/// </summary>
	public virtual void Init(int stage) {
		generatorState = BORN;
		kindsInPlay = Mathf.Min(1 + (stage - 1) / STAGES_PER_KIND, KINDS_COUNT);
		maxResistance = 1 + (stage - 1) / STAGES_PER_RESISTANCE;
		spawnInterval = FIRST_STAGE_INTERVAL - (FIRST_STAGE_INTERVAL - LAST_STAGE_INTERVAL) * (stage - 1) / (StageHandler.STAGES_COUNT - 1);
		spawnTimer = 0;
		numRedEnergy = numBlueEnergy = numGreenEnergy = numPurpleEnergy = numYellowEnergy = 0;
		generateStar = false;
		destroyAllRed = destroyAllBlue = destroyAllGreen = destroyAllPurple = destroyAllYellow = false;
		iceActivate = false;
		iceTimer = 0;
	}

	public virtual void Update() {
		if (LoopHandler.gameInPause || generatorState != LIVE) return;

		float dt = Time.deltaTime;

		// Nothing spawns while the ice lasts, not even a won star.
		if (iceActivate) {
			iceTimer += dt;
			if (iceTimer < ICE_TTL) return;
			iceFXScript.Clear();
			iceActivate = false;
		}

		if (generateStar) {
			Spawn(starPrefab);
			generateStar = false;
		}

		spawnTimer += dt;
		if (spawnTimer >= spawnInterval) {
			spawnTimer = 0;
			SpawnNextElement();
		}
	}

	/// <summary>
	/// Every standard energy has had its Update with the wipe flag up, so the wipe is over.
	/// </summary>
	public virtual void LateUpdate() {
		destroyAllRed = destroyAllBlue = destroyAllGreen = destroyAllPurple = destroyAllYellow = false;
	}

	public virtual void Clear() {
		generatorState = DEAD;
		generateStar = false;
	}

	/// <summary>
	/// Half of all spawns are standard energy; the other kinds in play share the rest evenly.
	/// </summary>
	private void SpawnNextElement() {
		int kind = STD_ENERGY;
		if (kindsInPlay > 1 && Random.Range(0, 2) == 1) kind = Random.Range(1, kindsInPlay);

		int color = Random.Range(0, COLOR_NAMES.Length);
		Transform prefab = kindPrefabList[kind];
		if (kind == STD_ENERGY) prefab = stdEnergyList[color];
		else if (kind == KING_ENERGY) prefab = kingEnergyList[color];
		else if (kind == BALLOON_ENERGY) prefab = balloonEnergyList[color];
		Transform element = Spawn(prefab);

		if (kind == WALL || kind == GENERATOR) {
			ElementHandler elementScript = (ElementHandler)element.GetComponent(typeof(ElementHandler));
			elementScript.resistance = Random.Range(1, maxResistance + 1);
		}
		else if (kind == STD_ENERGY || kind == KING_ENERGY || kind == BALLOON_ENERGY) {
			// ElementHandler.Clear takes these counts back down.
			if (color == CannonHandler.RED) numRedEnergy++;
			else if (color == CannonHandler.BLUE) numBlueEnergy++;
			else if (color == CannonHandler.GREEN) numGreenEnergy++;
			else if (color == CannonHandler.PURPLE) numPurpleEnergy++;
			else numYellowEnergy++;
		}
	}

	private Transform Spawn(Transform prefab) {
		Vector3 position = generatorTransform.position;
		position.x += Random.Range(-SPAWN_HALF_WIDTH, SPAWN_HALF_WIDTH);
		Transform element = (Transform)Instantiate(prefab, position, prefab.rotation);
		element.parent = generatorTransform;
		return element;
	}

	private Transform LoadPrefab(string path) {
		return ((GameObject)Resources.Load(path)).transform;
	}
}

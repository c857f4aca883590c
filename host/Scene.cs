// Builds in code what the engine's scene and prefabs held: every object the scripts' fields and
// look-ups need, named after the field that holds it, and the prefabs under the paths the code loads.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	// A particle effect: it ends itself after its short life (scaled time, so not during a pause).
	public class ParticleLife : MonoBehaviour
	{
		public float life = 0.5f;

		void Update()
		{
			life -= Time.deltaTime;
			if (life <= 0) Destroy(gameObject);
		}
	}

	public static class Scene
	{
		// Every scene object by name, and the texts that "show" lists.
		public static Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
		public static List<Component> Texts = new List<Component>();

		static readonly string[] Colours = { "Red", "Blue", "Green", "Purple", "Yellow" };

		// Call between Engine.BeginScene and Engine.EndScene.
		public static void Build()
		{
			Texts.Clear();
			Dictionary<string, Transform> fx = BuildPrefabs();
			Objects.Clear();

			// The camera; uiExtra follows it and takes the menu background once the menu is reached.
			GameObject cam = Obj("cam", null, CameraHandler.INITIAL_POS);
			cam.AddComponent<Camera>();
			CameraHandler camScript = cam.AddComponent<CameraHandler>();
			Transform uiExtra = Obj("uiExtra", cam.transform, CameraHandler.INITIAL_POS + new Vector3(0, 0, 5)).transform;
			Renderer bgBlack = Quad("bgBlack", cam.transform, CameraHandler.INITIAL_POS + new Vector3(0, 0, 1), 3);
			bgBlack.material.color = new Color(0, 0, 0, 0);
			GameObject ssg = Obj("shootingStarGenerator", uiExtra, uiExtra.position + new Vector3(2.5f, -2, 0));
			ssg.AddComponent<ShootingStarGenerator>().enabled = false;

			GameObject audio = Obj("audioManager", null, Vector3.zero);
			AudioManager audioManager = audio.AddComponent<AudioManager>();
			audioManager.ASMusic = Obj("music", audio.transform, Vector3.zero).AddComponent<AudioSource>();
			audioManager.ASSounds = Obj("sounds", audio.transform, Vector3.zero).AddComponent<AudioSource>();

			// The stage: its generator is made first, since StageHandler.Awake reads what its Awake sets.
			Vector3 field = CameraHandler.INGAME_POS;
			field.z = 0;
			Renderer ice = Quad("ice", null, field + new Vector3(0, 0, -0.2f), 1);
			ice.enabled = false;
			ice.material.color = new Color(1, 1, 1, 0);
			IceFXHandler iceScript = ice.gameObject.AddComponent<IceFXHandler>();
			iceScript.enabled = false;
			GameObject generator = Obj("generator", null, new Vector3(0, -15.6f, 0));
			GeneratorHandler generatorScript = generator.AddComponent<GeneratorHandler>();
			generatorScript.iceScript = iceScript;

			GameObject stage = Obj("stage", null, field);
			StageHandler stageScript = stage.AddComponent<StageHandler>();
			stageScript.enabled = false;
			Transform st = stage.transform;
			generator.transform.parent = st;
			ice.transform.parent = st;
			stageScript.generatorScript = generatorScript;
			stageScript.effectsTransform = Obj("effects", st, field).transform;
			generatorScript.stageEffectsTransform = stageScript.effectsTransform;
			stageScript.worldBGRenderer = Quad("worldBG", st, field + new Vector3(0, 0, 0.2f), 1);
			stageScript.skinRenderer = Quad("skin", st, field + new Vector3(0, 0, -0.1f), 1);
			stageScript.eEnergybarOutsideRenderer = Quad("eEnergybarOutside", st, new Vector3(0, -15.0f, -0.1f), 1);
			stageScript.eEnergybarInsideRenderer = Quad("eEnergybarInside", st, new Vector3(-0.959f, -15.0f, -0.12f), 1);
			stageScript.eEnergybarInsideTransform = stageScript.eEnergybarInsideRenderer.transform;
			stageScript.energybarOutsideMeshFilter = stageScript.eEnergybarOutsideRenderer.gameObject.AddComponent<MeshFilter>();
			stageScript.energybarInsideMeshFilter = stageScript.eEnergybarInsideRenderer.gameObject.AddComponent<MeshFilter>();
			// Start moves these transforms (and the bottom collider's centre) for each screen shape;
			// the collider offsets land the colliders just outside the playfield.
			stageScript.leftBorderTransform = Border("leftBorder", "BL", st, new Vector3(0.05f, field.y, 0), new Vector3(-2.45f, 0, 0), new Vector3(1, 8, 2));
			stageScript.rightBorderTransform = Border("rightBorder", "BR", st, new Vector3(-0.05f, field.y, 0), new Vector3(2.45f, 0, 0), new Vector3(1, 8, 2));
			stageScript.upBorderTransform = Border("upBorder", "BU", st, new Vector3(0, -18.4f, 0), new Vector3(0, 3.8f, 0), new Vector3(6, 1, 2));
			stageScript.downBorderTransform = Border("downBorder", "BD", st, new Vector3(0, -20.8f, 0), new Vector3(0, -0.6f, 0), new Vector3(6, 1, 2));
			Renderer cannon = Quad("cannon", st, new Vector3(0, -20.75f, -0.05f), 1);
			stageScript.cannonScript = cannon.gameObject.AddComponent<CannonHandler>();
			GameObject score = Obj("score", st, field);
			stageScript.scoreScript = score.AddComponent<ScoreHandler>();
			stageScript.scoreScript.enabled = false;
			Renderer line = Quad("gameoverLine", st, new Vector3(0, -20.16f, 0.1f), 1);
			line.enabled = false;
			BoxCollider lineCollider = line.gameObject.AddComponent<BoxCollider>();
			lineCollider.isTrigger = true;
			lineCollider.size = new Vector3(0.3f, 0.05f, 2);
			stageScript.gameoverLineScript = line.gameObject.AddComponent<LineHandler>();
			stageScript.gameoverLineScript.enabled = false;
			stageScript.gameoverLineScript.stageScript = stageScript;
			foreach (string c in new[] { "Blue", "Red", "Yellow", "Green", "Purple", "Bounce", "Ghost", "Rainbow" })
				typeof(StageHandler).GetField("particles" + c + "FX").SetValue(stageScript, fx["particles" + c + "FX"]);

			// The hint in front of the playfield.
			Renderer howTo = Quad("howTo", null, field + new Vector3(0, 0, -0.5f), 14);
			HowToManager howToScript = howTo.gameObject.AddComponent<HowToManager>();
			howToScript.howToRenderer = howTo;

			// The menus' pictures; the code places most of them for the screen shape.
			Quad("eLogo", null, CameraHandler.SPLASH_POS + new Vector3(0, 0, 5), 12);
			Renderer title = Quad("eTitle", null, new Vector3(0, -4.4f, 0), 12);
			title.gameObject.AddComponent<TitleHandler>().enabled = false;
			Quad("eWorldStarsCollected", null, Vector3.zero, 1);
			Quad("eWorldPadlock", null, Vector3.zero, 3);
			for (int s = 1; s <= 8; s++)
				for (int k = 1; k <= 3; k++)
					Quad("eStage0" + s + "Star" + k, null, StageButton(s) + new Vector3((k - 2) * 0.22f, -0.32f, -0.05f), 0.8f);
			Quad("eCup", null, new Vector3(-1.5f, -15.5f, -1), 1);
			Quad("bgMain01", null, Vector3.zero, 24);
			Quad("bgMain02", null, Vector3.zero, 24);

			// Buttons: menu column, social row, backs, world and stage pickers (placed by the code),
			// the options screen's switches (placed here), the in-game ones.
			foreach (string b in new[] { "Start", "Store", "MoreGames", "Back1", "Back2", "Back3", "Back4" })
				Button("button" + b, null, Vector3.zero, 1.2f, 0.5f, Flat);
			foreach (string b in new[] { "Options", "Quit", "SocialComet", "SocialGaming", "SocialTwitter", "SocialFacebook" })
				Button("button" + b, null, Vector3.zero, 0.6f, 0.6f, Flat);
			Button("buttonMusic", null, new Vector3(5.3f, -5.0f, 0), 0.8f, 0.8f, Flat);
			Button("buttonSound", null, new Vector3(6.7f, -5.0f, 0), 0.8f, 0.8f, Flat);
			Button("buttonHowTo", null, new Vector3(5.3f, -6.1f, 0), 0.8f, 0.8f, Flat);
			Button("buttonClear", null, new Vector3(6.7f, -6.1f, 0), 0.8f, 0.8f, Flat);
			Button("buttonWorldSnap", null, Vector3.zero, 1.8f, 1.8f, Flat);
			for (int s = 1; s <= 8; s++)
				Button("buttonStage0" + s, null, StageButton(s), 0.8f, 0.8f, Flat);
			string[] arrows = { "buttonArrowLX", "buttonArrowRX" };
			for (int i = 0; i < 2; i++)
			{
				Renderer arrow = Quad(arrows[i], null, Vector3.zero, 1);
				Box(arrow.gameObject, 0.5f, 0.5f, Flat);
				ButtonArrowHandler arrowScript = arrow.gameObject.AddComponent<ButtonArrowHandler>();
				arrowScript.slideDir = i;
				arrowScript.enabled = false;
			}
			// The in-game sub-menu slides up from below with its frame, stars and buttons.
			Transform dialog = Obj("buttonDialog", null, new Vector3(0, -24, -0.5f)).transform;
			Quad("eFrameInGame", dialog, dialog.position + new Vector3(0, 0, 0.1f), 12.2f);
			for (int k = 1; k <= 3; k++)
				Quad("eStar" + k + "InGame", dialog, dialog.position + new Vector3((k - 2) * 0.5f, 0.7f, 0), 1);
			// In play the buttons' colliders reach well in front of the playfield, so no element hides
			// them; the pause button's, at the view's edge, is larger than its picture so that the
			// ray to it enters it in front of the pile.
			foreach (string b in new[] { "Menu", "Resume", "Retry", "NextStage" })
				Button("button" + b, dialog, dialog.position + new Vector3(0, -0.8f, 0), 0.6f, 0.6f, Deep).collider.enabled = false;
			Button("buttonPause", null, Vector3.zero, 0.6f, 0.9f, Deep).collider.enabled = false;
			Button("buttonResume2", null, Vector3.zero, 0.6f, 0.6f, Deep).collider.enabled = false;
			stageScript.cannonScript.buttonPauseCollider = Objects["buttonPause"].GetComponent<Collider>();

			// Texts: the world and stage pickers' (placed by the code), the credits on the options
			// screen, and the screen texts of play (x, y in screen fractions).
			Text3D("textWorldName", Vector3.zero, "Dark Hills");
			Text3D("textWorldNumber", Vector3.zero, "World-1");
			Text3D("textWorldStarsCollected", Vector3.zero, "0/24");
			Text3D("textStages", Vector3.zero, "Stages");
			for (int s = 1; s <= 8; s++)
				Text3D("textStageNumber0" + s, Vector3.zero, "" + s);
			string[] credits = { "Code", "Coder1", "Coder2", "Graphics", "Artist1", "Music", "Musician1", "Musician2", "SpecialThx", "Thx1", "Thx2" };
			for (int i = 0; i < credits.Length; i++)
				Text3D("textCredits" + credits[i], new Vector3(6, -6.7f - i * 0.12f, 0), "");
			Text3D("textGameVersion", new Vector3(6, -8.6f, 0), "");
			Text2D("textPause", 0.5f, 0.69f, "Pause");
			Text2D("textGameOver", 0.5f, 0.685f, "Game Over");
			Text2D("textStageClear", 0.5f, 0.685f, "Complete!");
			Text2D("textLevel", 0.08f, 0.96f, "Stage");
			Text2D("textLevelCounter", 0.2f, 0.96f, "");
			Text2D("textCombo", 0.5f, 0.6f, "");
			Text2D("textCombo2", 0.5f, 0.54f, "hits");
			Text2D("textLoading", 0.5f, 0.5f, "Loading...");
			Text2D("textShootCounter", 0.5f, 0.04f, "x 0").gameObject.AddComponent<TextShootCounterHandler>().enabled = false;
			Text2D("textStatEnergyAbsorb", 0.5f, 0.56f, "");
			Text2D("textStatMaxCombo", 0.5f, 0.52f, "");
			Text2D("textStatMaxHit", 0.5f, 0.48f, "");
			Text2D("textCurrentUnlockedAchievement", 0.5f, 0.9f, "");

			camScript.uiExtraTransform = uiExtra;
			camScript.bgMain02 = Objects["bgMain02"].transform;

			// The loop comes last: its Awake hides texts that ScoreHandler.Awake has to find first.
			GameObject loop = Obj("loop", null, Vector3.zero);
			LoopHandler loopScript = loop.AddComponent<LoopHandler>();
			loopScript.camScript = camScript;
			loopScript.stageScript = stageScript;
			loopScript.shootingStarGeneratorScript = ssg.GetComponent<ShootingStarGenerator>();
			loopScript.howToScript = howToScript;
			loopScript.buttonDialogTransform = dialog;
			// Every public renderer, text mesh and screen text goes to the object of its field's name.
			foreach (FieldInfo f in typeof(LoopHandler).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(Renderer))
					f.SetValue(loopScript, Objects[f.Name.Substring(0, f.Name.Length - "Renderer".Length)].GetComponent<Renderer>());
				else if (f.FieldType == typeof(TextMesh) || f.FieldType == typeof(GUIText))
					f.SetValue(loopScript, Objects[f.Name].GetComponent(f.FieldType));
			}
		}

		// The prefabs the code loads by path, and the particle effects they point at.
		static Dictionary<string, Transform> BuildPrefabs()
		{
			Dictionary<string, Transform> fx = new Dictionary<string, Transform>();
			foreach (string c in new[] { "Blue", "Red", "Yellow", "Green", "Purple", "Bounce", "Ghost", "Rainbow" })
			{
				GameObject p = new GameObject("particles" + c + "FX");
				p.AddComponent<MeshRenderer>();
				p.AddComponent<ParticleLife>();
				fx[p.name] = Register("Prefabs/Particles/" + p.name, p);
			}

			GameObject bomb = new GameObject("bombFX");
			bomb.AddComponent<MeshRenderer>();
			SphereCollider bombCollider = bomb.AddComponent<SphereCollider>();
			bombCollider.radius = 0.25f;
			bombCollider.isTrigger = true;
			Kinematic(bomb);
			bomb.AddComponent<BombFXHandler>();
			fx["bombFX"] = Register("Prefabs/bombFX", bomb);
			GameObject laser = new GameObject("laserFX");
			laser.AddComponent<MeshRenderer>();
			BoxCollider laserCollider = laser.AddComponent<BoxCollider>();
			laserCollider.size = new Vector3(0.8f, 0.15f, 1);
			laserCollider.isTrigger = true;
			Kinematic(laser);
			laser.AddComponent<LaserFXHandler>();
			fx["laserFX"] = Register("Prefabs/laserFX", laser);

			GameObject star = new GameObject("ShootingStar");
			star.AddComponent<MeshRenderer>();
			star.AddComponent<ShootingStarHandler>().tr = Obj("trail", star.transform, Vector3.zero).AddComponent<TrailRenderer>();
			Register("Prefabs/UI_Menu/ShootingStar", star);

			// Comets: the five colours and the super one; a quartet is four comets of a colour
			// heading up-left, up-right, down-left and down-right (they fly along -right).
			Color[] cometColours = { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(0.6f, 0, 1), new Color(1, 1, 0), new Color(1, 1, 1) };
			string[] cometNames = { "Red", "Blue", "Green", "Purple", "Yellow", "Super" };
			float[] quartetAngles = { -45, -135, 45, 135 };
			for (int i = 0; i < cometNames.Length; i++)
			{
				int type = Const(typeof(CannonHandler), cometNames[i].ToUpper());
				Register("Prefabs/Comets/" + cometNames[i] + "Comet", Comet(cometNames[i] + "Comet", type, cometColours[i], false, fx));
				if (i == 5) continue;
				GameObject quartet = new GameObject(cometNames[i] + "Quartet");
				QuartetHandler quartetScript = quartet.AddComponent<QuartetHandler>();
				for (int k = 0; k < 4; k++)
				{
					Transform comet = Comet("comet" + (k + 1), type, cometColours[i], true, fx).transform;
					comet.parent = quartet.transform;
					comet.Rotate(0, 0, quartetAngles[k]);
					typeof(QuartetHandler).GetField("comet" + (k + 1)).SetValue(quartetScript, comet);
				}
				Register("Prefabs/Comets/" + quartet.name, quartet);
			}

			// Elements: energies (ET1) float up from the start; walls, generators and the power
			// elements (ET2) get their gravity from ElementHandler once grown; stars float too.
			foreach (string c in Colours)
			{
				string up = c.ToUpper();
				Transform particles = fx["particles" + c + "FX"];
				Element("Std" + c + "Energy", Const(typeof(ElementHandler), "STD_" + up + "_ENERGY"), "ET1", true, particles);
				Element("King" + c + "Energy", Const(typeof(ElementHandler), "KING_" + up + "_ENERGY"), "ET1", true, particles);
				Element("Balloon" + c + "Energy", Const(typeof(ElementHandler), "BALLOON_" + up + "_ENERGY"), "ET1", true, particles);
			}
			Element("RainbowEnergy", ElementHandler.RAINBOW_ENERGY, "ET1", true, fx["particlesRainbowFX"]);
			Element("GhostEnergy", ElementHandler.GHOST_ENERGY, "ET1", true, fx["particlesGhostFX"]);
			Element("Star", ElementHandler.STAR, "ET2", true, null);
			Element("Wall", ElementHandler.WALL, "ET2", false, null);
			Element("Generator", ElementHandler.GENERATOR, "ET2", false, null);
			Element("Ice", ElementHandler.ICE, "ET2", false, null);
			Element("Deflector", ElementHandler.DEFLECTOR, "ET2", false, null);
			Element("Multiplier", ElementHandler.MULTIPLIER, "ET2", false, null);
			Element("Bomb", ElementHandler.BOMB, "ET2", false, null).bombFX = fx["bombFX"];
			Element("Laser", ElementHandler.LASER, "ET2", false, null).laserFX = fx["laserFX"];

			string[] powerUps = { "ShootsUp", "BouncesUp", "SuperShoot" };
			int[] powerUpTypes = { PowerUpHandler.SHOOTS_UP, PowerUpHandler.BOUNCES_UP, PowerUpHandler.SUPER_SHOOT };
			for (int i = 0; i < powerUps.Length; i++)
			{
				GameObject p = Body(powerUps[i], "PU", true);
				p.AddComponent<PowerUpHandler>().powerUpType = powerUpTypes[i];
				Register("Prefabs/PowerUps/" + powerUps[i], p);
			}
			return fx;
		}

		static GameObject Comet(string name, int type, Color colour, bool multiplied, Dictionary<string, Transform> fx)
		{
			GameObject comet = new GameObject(name);
			SphereCollider cometCollider = comet.AddComponent<SphereCollider>();
			cometCollider.radius = 0.06f;
			cometCollider.isTrigger = true;
			CometHandler script = comet.AddComponent<CometHandler>();
			Renderer rotation = Quad("rotation", comet.transform, Vector3.zero, 0.12f);
			script.cometType = type;
			script.moltiplicatedComet = multiplied;
			script.rotationTransform = rotation.transform;
			script.rotationRenderer = rotation;
			script.faceRenderer = Quad("face", rotation.transform, Vector3.zero, 1);
			script.tr = Obj("trail", comet.transform, Vector3.zero).AddComponent<TrailRenderer>();
			script.trailColor = colour;
			script.particlesBounceFXPrefab = fx["particlesBounceFX"];
			rotation.material.color = colour;
			return comet;
		}

		static ElementHandler Element(string name, int type, string tag, bool gravity, Transform particles)
		{
			GameObject e = Body(name, tag, gravity);
			ElementHandler script = e.AddComponent<ElementHandler>();
			script.elementType = type;
			script.resistance = 1;
			script.particlesFX = particles;
			Register("Prefabs/Elements/" + name, e);
			return script;
		}

		// A floating piece: a renderer, a solid sphere and a body.
		static GameObject Body(string name, string tag, bool gravity)
		{
			GameObject b = new GameObject(name);
			b.tag = tag;
			b.AddComponent<MeshRenderer>();
			b.AddComponent<SphereCollider>().radius = 0.25f;
			b.AddComponent<Rigidbody>().useGravity = gravity;
			return b;
		}

		static void Kinematic(GameObject go)
		{
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.isKinematic = true;
		}

		static Transform Register(string path, GameObject prefab)
		{
			Resources.RegisterPrefab(path, prefab);
			return prefab.transform;
		}

		static int Const(Type type, string name)
		{
			return (int)type.GetField(name).GetValue(null);
		}

		static Vector3 StageButton(int s)
		{
			return new Vector3(s <= 4 ? -0.75f : 0.75f, -16.25f - (s - 1) % 4, 0);
		}

		static GameObject Obj(string name, Transform parent, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			if (parent != null) go.transform.parent = parent;
			Objects[name] = go;
			return go;
		}

		// A picture: a renderer on a quad scaled to size (a quad is a quarter unit across at scale 1).
		static Renderer Quad(string name, Transform parent, Vector3 position, float scale)
		{
			GameObject go = Obj(name, parent, position);
			go.transform.localScale = new Vector3(scale, scale, scale);
			return go.AddComponent<MeshRenderer>();
		}

		// Button colliders are triggers (they push no element away) of this depth: thin in the menus,
		// where the camera looks at them at a slant, deep in play.
		const float Flat = 0.2f, Deep = 4;

		static void Box(GameObject go, float w, float h, float depth)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(w, h, depth);
			box.isTrigger = true;
		}

		static Renderer Button(string name, Transform parent, Vector3 position, float w, float h, float depth)
		{
			Renderer r = Quad(name, parent, position, 1);
			Box(r.gameObject, w, h, depth);
			r.gameObject.AddComponent<ButtonStandardHandler>().enabled = false;
			return r;
		}

		static Transform Border(string name, string tag, Transform parent, Vector3 position, Vector3 centre, Vector3 size)
		{
			GameObject go = Obj(name, parent, position);
			go.tag = tag;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = centre;
			box.size = size;
			return go.transform;
		}

		static TextMesh Text3D(string name, Vector3 position, string text)
		{
			GameObject go = Obj(name, null, position);
			go.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			go.AddComponent<MeshRenderer>();
			TextMesh t = go.AddComponent<TextMesh>();
			t.text = text;
			Texts.Add(t);
			return t;
		}

		static GUIText Text2D(string name, float x, float y, string text)
		{
			GUIText t = Obj(name, null, new Vector3(x, y, 0)).AddComponent<GUIText>();
			t.text = text;
			Texts.Add(t);
			return t;
		}
	}
}

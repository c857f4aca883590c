using UnityEngine;

/// <summary>
/// Shows the how-to hints that play asks for, one a pause. Hint n sits at index n - 1 of
/// LoopHandler.howToTextsNeededList and is saved as "howTon-show": 0 not yet shown, 1 requested,
/// 2 shown.
/// </summary>
[System.Serializable]
public class HowToManager : MonoBehaviour {

	public static int NOT_SHOWN = 0;
	public static int REQUESTED = 1;
	public static int SHOWN = 2;
	public static int NONE = -1;
	public static int HINTS_COUNT = 17;

	public Renderer howToRenderer;

	private Texture2D[] howToTexList = new Texture2D[HINTS_COUNT];
	private int currentHint = NONE;

	public virtual void Awake() {
		howToRenderer.enabled = false;
	}

	public virtual void LoadInGameAssets() {
		for (int i = 0; i < HINTS_COUNT; i++)
			howToTexList[i] = (Texture2D)Resources.Load("Textures/UI_HowTo/how_to_" + (i + 1) + "_512");
	}

	public virtual void UnloadInGameAssets() {
		howToRenderer.material.mainTexture = null;
		for (int i = 0; i < HINTS_COUNT; i++)
			howToTexList[i] = null;
	}

	/// <summary>
	/// LoopHandler has stopped time for the pause; this shows the lowest-numbered requested hint.
	/// </summary>
	public virtual void Init() {
		currentHint = NextRequestedHint();
		if (currentHint == NONE) return;
		howToRenderer.material.mainTexture = howToTexList[currentHint];
		howToRenderer.enabled = true;
	}

	/// <summary>
	/// The hint's resume button was pressed: the hint never comes back, also after a relaunch.
	/// </summary>
	public virtual void Clear() {
		howToRenderer.enabled = false;
		if (currentHint == NONE) return;
		LoopHandler.howToTextsNeededList[currentHint] = SHOWN;
		PlayerPrefs.SetInt("howTo" + (currentHint + 1) + "-show", SHOWN);
		currentHint = NONE;
		// A hint requested in the same moment gets its own pause next.
		if (NextRequestedHint() != NONE) LoopHandler.needHowToPlayPause = true;
	}

	private int NextRequestedHint() {
		for (int i = 0; i < HINTS_COUNT; i++)
			if (LoopHandler.howToTextsNeededList[i] == REQUESTED) return i;
		return NONE;
	}
}

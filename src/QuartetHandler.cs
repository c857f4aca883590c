/*
 * Destroys its own game object once all four comet references read null, checked every frame
 * unless LoopHandler.gameInPause is set.
 */
using System;
using UnityEngine;

[Serializable]
public class QuartetHandler : MonoBehaviour {
	public Transform comet1;
	public Transform comet2;
	public Transform comet3;
	public Transform comet4;

	// Mono Events
	public void Update () {
		if (LoopHandler.gameInPause)
			return;

		// Destroy Quartet from scene
		if (comet1 == null && comet2 == null && comet3 == null && comet4 == null)
			Destroy(this.gameObject);
	}
}

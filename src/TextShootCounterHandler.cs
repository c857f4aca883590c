using System;
using UnityEngine;

/// <summary> ‘¾Œ³ƒJƒEƒ“ƒ^[ˆ—ƒNƒ‰ƒX </summary>
[Serializable]
public class TextShootCounterHandler : MonoBehaviour
{
	    /// <summary>
	    /// With BOUNCE = 2 the cosine phase runs through 2π over the one-second bounce, so the size
	    /// peaks twice while the swing fades.
	    /// </summary>
	    public static int BOUNCE = 2;
	    public static float MAX_SCALE = 0.25f;
	    public static float START_X_SCALE = 0.24f;
	    public static float START_Y_SCALE = 0.16f;
	    public static float P1_BOUNCE = Mathf.PI * BOUNCE;
	    /// <summary>
	    /// A 3π/2 phase offset makes the cosine start at zero, so the first frame matches the start
	    /// scale with no jump.
	    /// </summary>
	    public static float P2_BOUNCE = 3 * (0.5f*Mathf.PI);
	    private float t = 0;
	    private bool bounceDone = false;
	    private Vector3 tmpVec = new Vector3 (0, 0, 0);
	    private Transform eTransform;

	    // We get THIS components transform just at the beginning,
	    // because otherwise it slows down the game a bit :G
	    new public void Awake ()
	    {
			eTransform = transform;
	    }

	    // Initializes the counter to it's start values
	    public void Init ()
	    {
			enabled = true;
			tmpVec.x = START_X_SCALE;
			tmpVec.y = START_Y_SCALE;
			tmpVec.z = 1;
			eTransform.localScale = new Vector3 (tmpVec.x, tmpVec.y, 1);
			t = 0;
			bounceDone = false;
	    }
	
    // Update is called once per frame
    public void Update ()
	    {
			if (!bounceDone)
				Bounce ();
			else {
				// The counter switches itself off one frame after the bounce ends and clears the
				// flag so the next Init can bounce again.
				enabled = false;
				bounceDone = false;
			}
	    }
	    // "Bounces" the txt object!
	    private void Bounce ()
	    {
			t += Time.deltaTime;
			if (t < 1) {
				float rad = P1_BOUNCE * t;
				// The swing amplitude shrinks linearly from MAX_SCALE at t = 0 to zero at t = 1,
				// e.g. 0.125 at t = 0.5.
				float scaleX = Mathf.Cos(rad + P2_BOUNCE)*(MAX_SCALE*(1-t));
				float scaleY = scaleX;
				if (scaleX < 0)
					scaleX = -scaleX;
				if (scaleY < 0)
					scaleY = -scaleY;
				scaleX += START_X_SCALE;// Because COS is from -1...0...+1 and we don't want negative values...
				scaleY += START_Y_SCALE;
				tmpVec.x = scaleX;
				tmpVec.y = scaleY;
				tmpVec.z = 1;
				eTransform.localScale = tmpVec;
			} else
			{
				// Resetting t and the scale here lets Init start a fresh bounce later without
				// leftover state.
				t = 0;
				tmpVec.x = START_X_SCALE;
				tmpVec.y = START_Y_SCALE;
				tmpVec.z = 1;
				eTransform.localScale = tmpVec;
				bounceDone = true;
			}
	    }
}

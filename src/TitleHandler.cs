/*
 * Pulses this object's x and y scale between 12 and 14 at 4.65 units per second, clamping to each
 * bound where it switches direction.
 */
using System;
using UnityEngine;

/// <summary> ‘¾Œ³ƒJƒEƒ“ƒ^[ˆ—ƒNƒ‰ƒX </summary>
[Serializable]
public class TitleHandler : MonoBehaviour
{
	 	// Scalar states
	    public static int SCALE_UP = 0;
	    public static int SCALE_DW = 1;
	    private int animState = SCALE_UP;
	    private Transform logoTransform;
	   
		new public void Awake ()
	    {
			logoTransform = transform;
	    }

	    // Update is called once per frame
	    public void Update ()
	    {
			// Scaled by frame time: at 60 fps, deltaTime is about 0.0167, so each frame changes
			// the scale by about 0.078.
			float animSpeed = Time.deltaTime * 4.65f;
			  if (animState == SCALE_UP)
			  {
				  logoTransform.localScale = logoTransform.localScale + new Vector3(animSpeed, animSpeed, 0);
				  if (logoTransform.localScale.x >= 14f)
				  {
					  animState = SCALE_DW;
					  // Clamping drops the last step's overshoot, so shrinking starts exactly at
					  // 14.
					  logoTransform.localScale = new Vector3 (14f, 14f, 0);// Safe
				  }
			  }
			  else if (animState == SCALE_DW)
			  {
				  logoTransform.localScale = logoTransform.localScale - new Vector3(animSpeed, animSpeed, 0);
				  if (logoTransform.localScale.x <= 12)
				  {
					  animState = SCALE_UP;
					  logoTransform.localScale = new Vector3 (12f, 12f, 0);// Safe
				  }
			  }
	    }
}

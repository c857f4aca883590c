/*
 * Moves one shooting star down and to the right from a random spot above its parent, fading it in
 * from half alpha. Once it falls to the parent's height it fades out, and it destroys itself when
 * fully transparent. Its material and trail share one tint that Init picks from five colors.
 */
using System;
using UnityEngine;

[Serializable]
public class ShootingStarHandler : MonoBehaviour
{
	// Horizontal start pos
	public static float MIN_X_POS = -5.0f;
	/// <summary>
	/// Left at 0, so stars start between 5 units left of the parent and the parent's x.
	/// </summary>
	public static float MAX_X_POS;
	
	public static int DEAD = 1;
	public static int LIVE;
	
	public static float SPEED = 2.0f;
	/// <summary>
	/// Left at 0, so a star starts still. Acceleration then grows 0.075 every frame, so speed
	/// depends on frames elapsed as well as on time.
	/// </summary>
	public static float BASE_ACCELERATION;
	public static float DELTA_ACCELERATION = 0.075f;

	Vector3 starDir = new Vector3(0.5f, -0.5f, 0);
	
	float speed;
	int state;
	float acceleration;
	
	bool isVisible;
	
	Transform shootingStarTransform;
	MeshRenderer shootingStarRenderer;

	public TrailRenderer tr;
	
	public virtual void Awake()
	{
		shootingStarTransform = transform;
		shootingStarRenderer = (MeshRenderer)renderer;
	}
	
	public virtual void Init()
	{
		state = LIVE;
		
		speed = SPEED;
		
		acceleration = BASE_ACCELERATION;

		// An int Range excludes 5, so each case from 0 to 4 can occur.
		int choice = UnityEngine.Random.Range(0, 5);
		Color tmpColor = new Color();
		
		switch(choice)
		{
			case 0:
				tmpColor =  new Color(1,0,0, 0.5f);
				shootingStarRenderer.material.SetColor("_TintColor", tmpColor);
				break;
			case 1:
				tmpColor = new Color(0,1,0, 0.5f);
				shootingStarRenderer.material.SetColor("_TintColor", tmpColor);
				break;
			case 2:
				tmpColor = new Color(0,0,1, 0.5f);
				shootingStarRenderer.material.SetColor("_TintColor", tmpColor);
				break;
			case 3:
				tmpColor = new Color(1,1,0, 0.5f);
				shootingStarRenderer.material.SetColor("_TintColor", tmpColor);
				break;
			case 4:
				tmpColor = new Color(1,0,1, 0.5f);
				shootingStarRenderer.material.SetColor("_TintColor", tmpColor);
				break;
		}
		
		tr.material.SetColor("_TintColor", tmpColor);
		
		float tmpPosx = UnityEngine.Random.Range(MIN_X_POS, MAX_X_POS);
		tmpPosx += shootingStarTransform.parent.position.x;
		shootingStarTransform.position = new Vector3(tmpPosx, shootingStarTransform.position.y, shootingStarTransform.position.z);
		
		// Starts 4 units above the parent, and LIVE ends when it falls back to the parent's
		// height.
		shootingStarTransform.position = new Vector3(shootingStarTransform.position.x, shootingStarTransform.parent.position.y + 4, shootingStarTransform.position.z);
	}

	
	public virtual void Update()
	{
		float dt = UnityEngine.Time.deltaTime;
		
		Color tmpColor = shootingStarRenderer.material.GetColor("_TintColor");
		
		if(state == LIVE)
		{
			shootingStarTransform.position = shootingStarTransform.position + starDir*dt*SPEED*0.8f*acceleration;
			
			if(shootingStarTransform.position.y <= shootingStarTransform.parent.position.y)
				state = DEAD;
			
			if(tmpColor.a != 1.0f)
			{
				tmpColor.a += dt;
				
				// Clamping to exactly 1 ends the fade-in, since the check above compares against
				// 1.
				if(tmpColor.a > 1)
					tmpColor.a = 1.0f;
				
				shootingStarRenderer.material.SetColor("_TintColor", tmpColor);
				tr.material.SetColor("_TintColor", tmpColor);
			}
		}
		else if(state == DEAD)
		{
			shootingStarTransform.position = shootingStarTransform.position + starDir*dt*SPEED*0.8f*acceleration;
			
			tmpColor.a -= dt;
			shootingStarRenderer.material.SetColor("_TintColor", tmpColor);
			tr.material.SetColor("_TintColor", tmpColor);
			
			// Alpha falls one unit per second, and at zero the star destroys itself.
			if(tmpColor.a <= 0)
				Clear(true);
		}
		
		acceleration += DELTA_ACCELERATION;
	}

	/// <summary>
	/// With false, the star only switches to DEAD and then fades out in Update from its current
	/// alpha.
	/// </summary>
	public virtual void Clear(bool needDestroy)
	{
		// Reading .material gave this star its own copies of its materials; they go with it.
		if(needDestroy) {
			Destroy(shootingStarRenderer.material);
			Destroy(tr.material);
			Destroy(gameObject);
		}
		else state = DEAD;
	}
}

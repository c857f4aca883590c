/*
 * Spawns shooting stars from the prefab loaded by LoadMenuAssets at random gaps of 0.5 to 1.5
 * seconds. Each star is placed at this object's position, parented to it and started with its own
 * Init.
 */
using System;
using UnityEngine;

[Serializable]
public class ShootingStarGenerator : MonoBehaviour
{
	public static float GENERATION_MAX_TIME = 1.5f;
	public static float GENERATION_MIN_TIME = 0.5f;

	float genTimer;
	/// <summary>
	/// The first star comes 0.5 s after enabling, and Clear restores this.
	/// </summary>
	float genTTL = GENERATION_MIN_TIME;
	
	Transform ssgTransform;
	Transform shootingStarPrefab;
	
	public virtual void Awake()
	{
		ssgTransform = transform;
	}
	
	public virtual void LoadMenuAssets()
	{
		shootingStarPrefab = ((GameObject)Resources.Load("Prefabs/UI_Menu/ShootingStar")).transform;
	}
	
	public virtual void UnloadMenuAssets()
	{
		shootingStarPrefab = null;
	}
	
	public virtual void Init()
	{
		enabled = true;
	}

	public virtual void Update()
	{
		float dt = UnityEngine.Time.deltaTime;
		
		genTimer += dt;
		
		if(genTimer >= genTTL)
		{
			genTimer = 0;
			genTTL = UnityEngine.Random.Range(GENERATION_MIN_TIME, GENERATION_MAX_TIME);
			
			Vector3 tmpVector = new Vector3(ssgTransform.position.x, ssgTransform.position.y, -1);
			Transform tmpTransform = (Transform)Instantiate(shootingStarPrefab, tmpVector, shootingStarPrefab.rotation);
			// Parenting comes before Init, because Init positions the star relative to its parent.
			tmpTransform.parent = ssgTransform;
			
			ShootingStarHandler ssh = (ShootingStarHandler)tmpTransform.GetComponent(typeof(ShootingStarHandler));
			ssh.Init();
		}
	}

	public virtual void Clear()
	{
		enabled = false;
		
		genTimer = 0;
		genTTL = GENERATION_MIN_TIME;
	}
}

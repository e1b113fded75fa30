/*
 * A debris piece that scrolls like other moving objects and removes itself once it passes right of
 * the projectile despawn point or falls below despawnPoint.
 */
using UnityEngine;

public class Explosionpart : MovingObject
{
	private Vector3 projectileDespawn;
	
	protected override void Awake()
	{
		base.Awake();
		// A scene object named ProjectileDespawnPoint must exist when this part wakes.
		projectileDespawn = GameObject.Find("ProjectileDespawnPoint").transform.position;
	}
	
	protected override void FixedUpdate()
	{
		if(transform.position.x >= projectileDespawn.x || transform.position.y <= despawnPoint.y)
		{
			Destroy();
		}
		
		base.FixedUpdate();
	}
}

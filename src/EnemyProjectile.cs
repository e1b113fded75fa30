/*
 * Moves an enemy shot left every physics step at 2.5 times the scaled scroll speed. The shot
 * removes itself once past the despawn point's x or on any trigger contact.
 */
using UnityEngine;

public class EnemyProjectile : MovingObject
{
	private float flyingSpeed = 2.5f;
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void FixedUpdate()
	{
		if(transform.position.x <= despawnPoint.x)
		{
			Destroy();
		}
		
		transform.Translate(Vector3.left * Time.fixedDeltaTime * scrollSpeed * speedMultiplier * flyingSpeed);
	}


	void OnTriggerEnter2D(Collider2D collider)
	{
		Destroy(gameObject);	
	}
}

/*
 * An enemy that scrolls at 0.1 or 1.9 times the inherited speed, picked again every 0.5 to 0.8 s.
 */
using UnityEngine;
using System.Collections;

public class RunningEnemy : Enemy {

	float backupSpeedMultiplier;

	float horizontalSpeed;

	float[] speedArray = new float[2];

	protected override void Start(){
		speedArray[0] = 0.1f;
		speedArray[1] = 1.9f;
		base.Start();
		StartCoroutine (ChangeHorizontalDirection ());
	}

	protected override void FixedUpdate()
	{
		if (transform.position.x <= despawnPoint.x)
		{
			Destroy();
		}
		transform.Translate(Vector3.left * Time.fixedDeltaTime * scrollSpeed * speedMultiplier*horizontalSpeed);
	}

	IEnumerator ChangeHorizontalDirection ()
	{
		horizontalSpeed = speedArray[Random.Range(0,2)];
		yield return new WaitForSeconds(Random.Range(0.5f,0.8f));
		// Starts a fresh copy of itself each time, so the switching continues until the object is
		// destroyed.
		StartCoroutine(ChangeHorizontalDirection());
	}




}

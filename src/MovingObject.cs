/*
 * Base for objects that scroll left at the game's scroll speed times a per-object multiplier and
 * are destroyed once past the DespawnPoint object's x. Pausing zeroes the multiplier; resuming
 * restores the saved value.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour {

    protected float scrollSpeed;
    protected float speedMultiplier;
    float oldSpeedMultiplier;
    protected Vector3 despawnPoint;

	public SpeedMultiplier speedMultiplierChooser;

    protected virtual void OnEnable()
    {
        StatusController.OnPause += EventPause;
        StatusController.OnResume += EventResume;
    }

    protected virtual void OnDisable()
    {
        StatusController.OnPause -= EventPause;
        StatusController.OnResume -= EventResume;
    }

    protected virtual void Awake()
    {
        // Needs an object named DespawnPoint in the scene when this awakes.
        despawnPoint = GameObject.Find("DespawnPoint").transform.position;
    }

	protected virtual void Start () {
		speedMultiplier = StatusController.getSpeedMultiplier(speedMultiplierChooser);
        oldSpeedMultiplier = speedMultiplier;
        scrollSpeed = StatusController.getScrollspeed();
    }

    protected virtual void FixedUpdate()
    {
		if (transform.position.x <= despawnPoint.x)
		{
			// Object.Destroy takes effect at the end of the frame, so moveLeft still runs this
			// step.
			Destroy();
		}
		moveLeft ();
   }

	private void moveLeft ()
	{
		// Distance per step: with scrollSpeed 5, multiplier 1.2 and a 0.02 s fixed step, 0.12
		// units.
		transform.Translate (Vector3.left * Time.fixedDeltaTime * scrollSpeed * speedMultiplier);
	}

    protected virtual void EventPause()
    {
        oldSpeedMultiplier = speedMultiplier;
        speedMultiplier = 0.0f;
    }

    protected virtual void EventResume()
    {
        speedMultiplier = oldSpeedMultiplier;
    }

	public void Destroy () 
	{
		Destroy(gameObject);
	}
}

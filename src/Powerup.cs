/*
 * A pickup that credits its powerup to StatusController and destroys itself when a collider on
 * layer 9 enters its trigger.
 */
using UnityEngine;

public class Powerup : Spawnable {

	public PowerupName powerupName;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.layer == 9)
        {
            // add the pickup
            StatusController.CatchPowerup(powerupName);
            Destroy(gameObject);
        }
    }
}

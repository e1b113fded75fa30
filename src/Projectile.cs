/*
 * Moves a projectile along its local right at flightSpeed until it passes the
 * ProjectileDespawnPoint's x or y, and replaces it with an explosion on any trigger contact.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
    public float flightSpeed;
    public float damage;

    public GameObject explosion;

    private Transform spawnPoint;

    private bool isGamePaused;

    void Awake()
    {
        spawnPoint = GameObject.Find("ProjectileDespawnPoint").transform;
        // Subscribed in Awake and removed in OnDestroy.
        StatusController.OnPause += ToggleGameState;
        // Both events flip the same flag, which starts false, so it matches the game state only
        // while pauses and resumes alternate.
        StatusController.OnResume += ToggleGameState;
    }

    void OnDestroy()
    {
        StatusController.OnPause -= ToggleGameState;
        StatusController.OnResume -= ToggleGameState;
    }

    void FixedUpdate()
    {
        if (!isGamePaused)
        {
            if (transform.position.x >= spawnPoint.position.x || transform.position.y >= spawnPoint.position.y)
            {
                Destroy(gameObject);
            }
            // Translate uses local space, so the projectile's rotation sets its direction.
            transform.Translate(Vector3.right * Time.fixedDeltaTime * flightSpeed);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }

    void ToggleGameState()
    {
        isGamePaused = !isGamePaused;
    }
}

/*
 * A floating text that rises at flyingSpeed, loses alpha by fixedDeltaTime times fadingFactor each
 * physics step, and destroys itself at the ProjectileDespawnPoint height.
 */
using UnityEngine;

public class Reward : MonoBehaviour
{

    public float flyingSpeed;
    public float fadingFactor;

    Vector3 despawnPoint;

    TextMesh textmesh;

    float alpha = 1;

    // Use this for initialization
    void Awake()
    {
        despawnPoint = GameObject.Find("ProjectileDespawnPoint").transform.position;
        textmesh = GetComponent<TextMesh>();
    }

    void FixedUpdate()
    {
        if (transform.position.y >= despawnPoint.y)
        {
            Destroy(gameObject);
        }
        transform.Translate(Vector3.up * Time.fixedDeltaTime * flyingSpeed);
        
        textmesh.color = new Color(255, 255, 255, alpha);
        // With fadingFactor 1 and a 0.02 s step, alpha reaches 0 after 50 steps, about one second.
        alpha -= Time.fixedDeltaTime*fadingFactor;
    }

    public void setText(string newText)
    {
        textmesh.text = newText;
    }
}

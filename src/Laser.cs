/*
 * Gives each spawned laser one of six random setups in Start and sets its animator Speed parameter
 * to 0 on pause and 1 on resume. The Animator comes from the linked laser object in Awake, which
 * runs before Start uses it.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    Animator animator;
    Vector3 pos;

    public GameObject laser;

    void OnEnable () {
        StatusController.OnPause += EventPause;
        StatusController.OnResume += EventResume;
    }

    void OnDisable()
    {
        StatusController.OnPause -= EventPause;
        StatusController.OnResume -= EventResume;
    }

    void Awake()
    {
        animator = laser.GetComponent<Animator>();
    }

    void Start () {
		
        // Random.Range with ints excludes the top, so 0 to 5 each come up equally often: 0 and 1
        // fix a low or high height, 2 and 3 switch on moving animations, 4 and 5 switch on
        // rotation at the low height.
        switch(Random.Range(0,6))
        {
            case 0:
                pos = transform.position;
                pos.y = -1.75f;
                transform.position = pos;
                break;
            case 1:
                pos = transform.position;
                pos.y = 2.1f;
                transform.position = pos;
                break;
            case 2:
                animator.SetBool("MoveLaserD", true);
                break;
            case 3:
                animator.SetBool("MoveLaserU", true);
                break;
            case 4:
                animator.SetBool("RotateLaserL", true);
                pos = transform.position;
                pos.y = -1.75f;
                transform.position = pos;
                break;
            case 5:
                animator.SetBool("RotateLaserR", true);
                pos = transform.position;
                pos.y = -1.75f;
                transform.position = pos;
                break;
            default:
                break;
        }
	}

    void EventPause()
    {
        animator.SetFloat("Speed", 0.0f);
    }

    void EventResume()
    {
        animator.SetFloat("Speed", 1.0f);
    }
}

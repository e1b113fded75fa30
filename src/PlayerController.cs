/*
 * Drives the player. A touch at or left of the player pushes it up, and a tap right of it fires a
 * rocket toward the touch. Hazard layers kill it, and StatusController events pause, resume,
 * restart, continue it and grant powerups. Handlers are subscribed in OnEnable and removed in
 * OnDisable. activatedPowerups holds the remaining powered-rocket count: OnPowerupActivate sets
 * it, and OnFingerTap counts it down, switching currentRocket back to the standard prefab at zero.
 * Each death branch pauses the game, raises OnDeath, marks the player dead and then hides or
 * explodes the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent (typeof (Rigidbody2D))]
public class PlayerController : MonoBehaviour {
	
	Rigidbody2D rigidbody2d;
	Animator animator;
	Explosible explosible;
	SpriteRenderer spriteRenderer;

	Vector3 startingPosition;
	
	public Transform shootingPoint;
	public GameObject rocketObjectStandard;
	public GameObject rocketObjectPowerup;

	GameObject currentRocket;

	/// <summary>
	/// Keyed by PowerupName; only the rocket entry is read, as an int cast, so it must stay an int.
	/// </summary>
	Hashtable activatedPowerups;
	
	bool  isPaused;

	public GameObject infoBox;
	public Text infoText;

	//Constructor
	public PlayerController()
	{
		// The rocket count starts at 0, so OnFingerTap skips its countdown until a rocket powerup
		// sets it.
		activatedPowerups = new Hashtable();
		activatedPowerups.Add(PowerupName.rocket,0);
		activatedPowerups.Add(PowerupName.shield,false);
		activatedPowerups.Add(PowerupName.life,false);
		
		isPaused = true;
	}


	public delegate void DeathAction();
	public static event DeathAction OnDeath;


	void Update()
	{
		// Keyboard A applies an up force of 35 each frame, a little more than the touch force of
		// 30.
		if(Input.GetKey(KeyCode.A))
				rigidbody2d.AddForce(transform.up *35f);


	}

	void Awake ()
	{
		rigidbody2d = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator> ();
		explosible = GetComponent<Explosible>();
		spriteRenderer = GetComponent<SpriteRenderer> ();

		// Replaces the inspector value with the first child, so that child must exist and mark the
		// muzzle.
		shootingPoint = transform.GetChild(0);

		// Kept so PlayerNewGame can put the player back here.
		startingPosition = transform.position;

	}
	
	void OnEnable ()
	{
		Lean.Touch.LeanTouch.OnFingerSet += OnFingerSet;
		Lean.Touch.LeanTouch.OnFingerTap += OnFingerTap;

		StatusController.OnPause += PlayerPause;
		StatusController.OnResume += PlayerResume;
		
		StatusController.OnNewGame += PlayerNewGame;
		
		StatusController.OnPowerupActivate += OnPowerupActivate;
		StatusController.OnPowerupDeactivate += OnPowerupDeactivate;
		
		StatusController.OnContinueGame += PlayerContinue;

		StatusController.OnTravelEnd += OnTravelEnd;
		
	}
	

	void Start()
	{
		// OnEnable has already subscribed PlayerNewGame, so the OnNewGame event raised here
		// reaches this player.
		StatusController.NewGame();
		currentRocket = rocketObjectStandard;

	}
	
	void OnDisable ()
	{
		Lean.Touch.LeanTouch.OnFingerSet -= OnFingerSet;
		Lean.Touch.LeanTouch.OnFingerTap -= OnFingerTap;
		
		StatusController.OnPause -= PlayerPause;
		StatusController.OnResume -= PlayerResume;
		
		StatusController.OnNewGame -= PlayerNewGame;
		
		StatusController.OnPowerupActivate -= OnPowerupActivate;
		StatusController.OnPowerupDeactivate -= OnPowerupDeactivate;
		
		StatusController.OnContinueGame -= PlayerContinue;

		StatusController.OnTravelEnd -= OnTravelEnd;
	}
	
	
	void OnFingerSet(Lean.Touch.LeanFinger finger)
	{
		//Adds UpForce if player is not paused, the finger is not over the GUI and it is pressed before the player position
		if(!StatusController.isPaused && !finger.IsOverGui)
			if(finger.GetWorldPosition(0.0f).x <= transform.position.x)
				rigidbody2d.AddForce(transform.up * 30f);
		

	}
	
	void OnFingerTap(Lean.Touch.LeanFinger finger)
	{
		//Fires a rocket if player is not paused and it is pressed after the player position
		if(!StatusController.isPaused && !finger.IsOverGui)
		{

			Vector3 position = finger.GetWorldPosition(0.0f);

			if(position.x > transform.position.x )
			{
				GameObject rocket = Instantiate(currentRocket,shootingPoint.position,transform.rotation) as GameObject;

				// Example: a touch 3 right and 3 above the spawn point gives Atan2(3,3) = 45°, so
				// the rocket turns 45° about Z to face it.
				Vector3 difference = (position - rocket.transform.position);
				float rotationZ = Mathf.Atan2(difference.y,difference.x) * Mathf.Rad2Deg;
				rocket.transform.rotation = Quaternion.AngleAxis(rotationZ,Vector3.forward);

				// The rocket is spawned before the count drops, so the shot that reaches 0 is
				// still powered. A count of 2 gives two powered shots, then standard ones.
				if((int)activatedPowerups[PowerupName.rocket] > 0)
				{
					activatedPowerups[PowerupName.rocket] = ((int)activatedPowerups[PowerupName.rocket]) - 1;
					infoText.text = ((int)activatedPowerups[PowerupName.rocket]).ToString();
					if((int)activatedPowerups[PowerupName.rocket] == 0)
					{
						currentRocket = rocketObjectStandard;
						
						StatusController.DeactivatePowerup(PowerupName.rocket);
						
						infoText.text = string.Empty;
						infoBox.SetActive(false);
					}
					
				}
			}
		}
	}
	
	
	public void OnCollisionEnter2D (Collision2D collision)
	{
		// Layer 8 sets the animator's grounded flag, and layer 13 kills the player.
		switch (collision.gameObject.layer)
		{
			case 8:
				animator.SetBool("grounded",true);
				
				break;
			case 13:
				StatusController.PauseGame();
				OnDeath();
				DeathNormal();
				break;
		}
		
	}
	
	public void OnCollisionExit2D (Collision2D collision)
	{
		switch (collision.gameObject.layer)
		{
			case 8:
				animator.SetBool("grounded",false);
				
				break;
		}
		
	}

	public void OnTriggerEnter2D (Collider2D collider)
	{
		switch (collider.gameObject.layer)
		{
		case 12:
			StatusController.TouchedSpaceShuttle();
			// The collider must carry a SpaceShuttle; the sprite stays hidden until OnTravelEnd or
			// PlayerResume shows it again.
			collider.GetComponent<SpaceShuttle>().OnTravel();
			GetComponent<SpriteRenderer>().enabled = false;

			break;
			case 13://LASER SPRITE
				StatusController.PauseGame();
				OnDeath();
				DeathNormal();
				break;
			case 18:
				StatusController.PauseGame();
				OnDeath();
				DeathExplode();
				break;
			case 20://ELECTRIC LASER 
				StatusController.PauseGame();
				OnDeath();
				DeathElectro();
				break;
		}
		
	}
		
	
	void PlayerPause()
	{
		rigidbody2d.constraints = RigidbodyConstraints2D.FreezeAll;
		isPaused = true;
	}
	
	void PlayerResume()
	{
		// Only the final assignment takes effect: rotation stays frozen and position is free.
		rigidbody2d.constraints &= RigidbodyConstraints2D.FreezePositionX;
		rigidbody2d.constraints &= RigidbodyConstraints2D.FreezePositionY;
		rigidbody2d.constraints = RigidbodyConstraints2D.FreezeRotation;
		isPaused = false;

		// Shows the sprite again after a death or a shuttle trip hid it.
		spriteRenderer.enabled = true;
	}
	
	void PlayerNewGame()
	{
		animator.SetTrigger("newGame");
		transform.position = startingPosition;
		StatusController.setPlayerAlive();

	}


	/// <summary>
	/// Turns collisions between player layer 9 and the hazard layers 13, 18 and 20 on or off for
	/// the whole physics world; these are the layers that kill in the handlers below.
	/// </summary>
	void SetInvulnerableProps(bool state)
	{
		animator.SetBool("isInvulnerable",state);
		Physics2D.IgnoreLayerCollision(9,13,state);
		Physics2D.IgnoreLayerCollision(9,18,state);
		Physics2D.IgnoreLayerCollision(9,20,state);

	}
	
	void DeathNormal()
	{

		StatusController.setPlayerDead();
		animator.ResetTrigger("newGame");
		spriteRenderer.enabled = false;
		explosible.FallDown();
	}

	void DeathElectro()
	{

		StatusController.setPlayerDead();
		animator.ResetTrigger("newGame");
		animator.SetTrigger("touchedLaser");
		// The 1-second delay lets the touchedLaser animation play before the explosion;
		// DeathExplode uses 0.
		StartCoroutine(Explode(1f));
	}

	
	
	IEnumerator Explode(float time){
		yield return new WaitForSeconds(time);
		spriteRenderer.enabled = false;
		explosible.Explode(false);
	}
	
	void DeathExplode()
	{

		StatusController.setPlayerDead();
		animator.ResetTrigger("newGame");

		StartCoroutine(Explode(0f));
	}
	
	void OnPowerupActivate(PowerupName powerup)
	{
		switch(powerup)
		{
		case PowerupName.rocket:
			currentRocket = rocketObjectPowerup;
			activatedPowerups [PowerupName.rocket] = StatusController.getPowerupRocketAmount();
			infoBox.SetActive(true);
			infoText.text = StatusController.getPowerupRocketAmount().ToString();
			break;
		case PowerupName.shield:
			SetInvulnerableProps(true);
			break;
		case PowerupName.life:
			StartCoroutine(UsePowerupLife());
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Keeps the player invulnerable for getPowerupShieldTime seconds of unpaused time. While the
	/// game is paused it waits frame by frame without counting down; a shield time of 5 takes five
	/// one-second waits.
	/// </summary>
	IEnumerator UsePowerupLife()
	{
		SetInvulnerableProps(true);
		float shieldTime = StatusController.getPowerupShieldTime();
		while(shieldTime > 0)
		{
			if(!StatusController.isPaused)
			{
				yield return new WaitForSeconds(1.0f);
				shieldTime -= 1;
			}
			else
			{
				yield return null;
			}
		}
		SetInvulnerableProps(false);
	}
	
	void OnPowerupDeactivate(PowerupName powerup)
	{
		// Only the shield ends here; powered rockets end in OnFingerTap and the life powerup ends
		// in its coroutine.
		if(powerup == PowerupName.shield)
		{
			SetInvulnerableProps(false);
		}
	}
	
	/// <summary>
	/// Unlike PlayerNewGame, this leaves the position unchanged.
	/// </summary>
	void PlayerContinue()
	{
		animator.SetTrigger("newGame");
		StatusController.setPlayerAlive();
	}


	void OnTravelEnd()
	{
		spriteRenderer.enabled = true;
	}

}

/*
 * Keeps the in-game HUD in step with StatusController: the score, powerup counts and button
 * sprites, the pause button, the shield timer overlay, the game-over menu and the highscore
 * animation. Handlers are subscribed to StatusController and PlayerController events in OnEnable
 * and removed in OnDisable, so updates arrive only while this component is enabled. Powerup sprite
 * arrays use index 0 for none held, 1 for at least one held and 2 while a powerup is running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameGUIController : MonoBehaviour {

	public Sprite[] ButtonGamestate;
	public Sprite[] spritesPowerupRocket;
	public Sprite[] spritesPowerupShield;
	public Sprite[] spritesPowerupLife;

	public Text scoreText;
	public GameObject menuGameover;

	public Text powerupRocketCount;
	public Text powerupShieldCount;
	public Text PowerupLifeCount;

	public Button buttonPowerupRocket;
	public Button buttonPowerupShield;
	public Button buttonOneForFree;

	public Image overlayPowerupShield;

	public Animator highscoreAnimator;

	void OnEnable(){
		StatusController.OnScore += EventScore;
		PlayerController.OnDeath += EventDeath;
		StatusController.OnPowerupCatch += EventPowerupCatch;
		StatusController.OnPowerupDeactivate += EventPowerupDeactivate;
		StatusController.OnHighscore += EventHighscore;
		StatusController.OnPowerupActivate += EventPowerupActivate;
	}

	void OnDisable(){
		StatusController.OnScore -= EventScore;
		PlayerController.OnDeath -= EventDeath;
		StatusController.OnPowerupCatch -= EventPowerupCatch;
		StatusController.OnPowerupDeactivate -= EventPowerupDeactivate;
		StatusController.OnHighscore -= EventHighscore;
		StatusController.OnPowerupActivate -= EventPowerupActivate;
	}

	public void Start(){
		UpdatePowerupRocket();
		UpdatePowerupShield();
		UpdatePowerupLife();
	}

	private void UpdatePowerupRocket()
	{
		int powerupCount = StatusController.GetPowerupCount(PowerupName.rocket);
		powerupRocketCount.text = powerupCount.ToString();
		buttonPowerupRocket.image.sprite = spritesPowerupRocket[(powerupCount > 0)?1:0];
	}

	private void UpdatePowerupShield()
	{
		int powerupCount = StatusController.GetPowerupCount(PowerupName.shield);
		powerupShieldCount.text = powerupCount.ToString();
		buttonPowerupShield.image.sprite = spritesPowerupShield[(powerupCount > 0)?1:0];
	}

	/// <summary>
	/// The life count has no button sprite here; GameoverGUIController sets the life button's
	/// sprite.
	/// </summary>
	private void UpdatePowerupLife()
	{
		int powerupCount = StatusController.GetPowerupCount(PowerupName.life);
		PowerupLifeCount.text = powerupCount.ToString();
	}

	public void ToggleGameState (Button button) {
		// Input is ignored while the player is dead, travelling or the free-powerup reveal is
		// open, so the pause state cannot be flipped under those screens.
		if (!StatusController.isPlayerDead && !StatusController.isTravelling && !StatusController.isOneForFreeActive)
		{
			if (StatusController.isPaused)
			{
				// ButtonGamestate[0] is the running look and [1] the paused look.
				button.image.sprite = ButtonGamestate[0];
				StatusController.ResumeGame();
			} 
			else{
				button.image.sprite = ButtonGamestate[1];
				StatusController.PauseGame();
			}
		}

	}

	void EventScore ()
	{
		scoreText.text = (StatusController.getCurrentScore()).ToString();
	}

	void EventDeath ()
	{
		menuGameover.SetActive(true);
		StatusController.Gameover();
	}

	void EventPowerupCatch(PowerupName powerup){
		switch(powerup){
		case PowerupName.rocket:
			UpdatePowerupRocket();
			break;
		case PowerupName.shield:
			UpdatePowerupShield();
			break;
		case PowerupName.life:
			UpdatePowerupLife();
			break;
		default:
			break;
		}
	}

	public void ActivatePowerupRocket(){
		// The second if is the body of the first, so activation is tried only while alive and not
		// paused.
		if (!StatusController.isPlayerDead && !StatusController.isPaused)
		if (StatusController.ActivatePowerup(PowerupName.rocket)){
			UpdatePowerupRocket();
			// Must follow UpdatePowerupRocket, which sets sprite 0 or 1 and would otherwise
			// overwrite the active sprite.
			buttonPowerupRocket.image.sprite = spritesPowerupRocket[2];
		}
	}

	public void ActivatePowerupShield()
	{
		if (!StatusController.isPlayerDead && !StatusController.isPaused)
		if (StatusController.ActivatePowerup(PowerupName.shield))
		{
			UpdatePowerupShield();
			buttonPowerupShield.image.sprite = spritesPowerupShield[2];
			StartCoroutine(FillOverlayPowerupShield());
		}
	}

	IEnumerator FillOverlayPowerupShield()
	{
		float shieldTime = StatusController.getPowerupShieldTime();
		float shieldTimeOriginal = shieldTime;
		float fillamount = 0;
		float stepsize = 0.1f;
		while (shieldTime > 0)
		{
			// Fill grows toward 1 as the shield runs down, one step ahead of the timer: with a 5 s
			// shield the first value is 1-(4.9/5)=0.02 and the last, at 0.1 s left, is 1.
			fillamount = 1-((shieldTime-stepsize)/shieldTimeOriginal);
			overlayPowerupShield.fillAmount = fillamount;
			// While paused the coroutine yields a frame without decrementing, so the shield time
			// stays frozen.
			if (!StatusController.isPaused)
			{
				yield return new WaitForSeconds(stepsize);
				shieldTime -= stepsize;
			}else{
				yield return null;
			}
		}
		overlayPowerupShield.fillAmount = 0;
		// The shield ends here rather than through EventPowerupDeactivate, which only restores the
		// rocket button.
		buttonPowerupShield.image.sprite = spritesPowerupShield[(StatusController.GetPowerupCount(PowerupName.shield) > 0) ? 1 : 0];
		StatusController.DeactivatePowerup(PowerupName.shield);
	}	

	void EventPowerupDeactivate(PowerupName powerup){
		if (powerup == PowerupName.rocket){
			buttonPowerupRocket.image.sprite = spritesPowerupRocket[(StatusController.GetPowerupCount(PowerupName.rocket) > 0) ? 1 : 0];
		}
	}

	void EventHighscore()
	{
		highscoreAnimator.SetTrigger("triggerHighscore");
	}

	void EventPowerupActivate(PowerupName powerup){
		// Only life is handled because the rocket and shield counts are refreshed by their own
		// activate methods.
		if (powerup == PowerupName.life){
			UpdatePowerupLife();
		}
	}
}

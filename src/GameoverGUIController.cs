/*
 * Drives the game-over panel through its Animator: on enable it resets the coin label, schedules a
 * fall-in animation and shows the life count. NewGame may show a video ad first and passes
 * TriggerNewGame as its completion callback; continuing with a life fires only if activation
 * succeeds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

public class GameoverGUIController : MonoBehaviour {
	private Animator animator;

	public AdManager adManager;

	public  Sprite[] spritesPowerupLife;

	public Text coinText;

	public  Button buttonPowerupLife;
	public  Text PowerupLifeCount;

	void Awake () 
	{
		animator = GetComponent<Animator>();
	}

	void OnEnable () {
		coinText.text = "+ 0";
		// Invoke calls by method name, so renaming FallIn breaks this delay.
		Invoke ("FallIn", 0.5f);

		int powerupCount = StatusController.GetPowerupCount(PowerupName.life);
		buttonPowerupLife.image.sprite = spritesPowerupLife[(powerupCount > 0) ? 1 : 0];
		PowerupLifeCount.text = powerupCount.ToString();
	}

	void FallIn () {
		animator.SetTrigger("FallIn");
	}

	public void NewGame()
	{
		// Stops a coin count still running so it cannot keep writing coinText.
		StopAllCoroutines();

		if (StatusController.checkNewGameVideoAD()){
			adManager.showRandomAd("video", TriggerNewGame);
		}else{
			TriggerNewGame();
		}
	}

	public void TriggerNewGame()
	{
		Debug.Log("Trigger Continue");
		animator.SetTrigger("newGame");
	}

	public void ResetGame()
	{
		StatusController.NewGame();
		this.gameObject.SetActive(false);
	}

	public void BackToMenu()
	{
		SceneManager.LoadScene("MainMenu");
	}

	public void ActivatePowerupLife (){
		if (StatusController.ActivatePowerup(PowerupName.life)){
			animator.SetTrigger("continueGame");
		}
	}

	public void ContinueGame()
	{
		StatusController.ContinueGame();
		this.gameObject.SetActive(false);
	}

	public void EnterShop()
	{
        SceneManager.LoadScene("Shop");
    }

	public void StartCountingCoins (){
		StartCoroutine (CountCoins());
	}

	IEnumerator CountCoins()
	{
		int currentGameCoins = StatusController.getCurrentGameCoins();
		int displayCoins = 0;
		// Makes the count last about one real second: 20 coins wait 0.05 s each. With 0 coins the
		// loop is skipped and the final line shows + 0.
		float step = 1f/currentGameCoins;

		Debug.Log (step);
		
		for (int i = 0; i < currentGameCoins; i++){
			coinText.text = "+ " + displayCoins.ToString() + "";
			displayCoins++;
			yield return new WaitForSecondsRealtime (step);
		}
		coinText.text = "+ " + currentGameCoins.ToString() + "";
	}
}

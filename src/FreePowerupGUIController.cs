/*
 * Grants a random free powerup and plays its reveal. ShowFreePowerup credits one of three powerups
 * through StatusController, shows its icon and fades the icon and text in, then fades in a
 * continue button. ContinueGame hides everything and resumes play, clearing the isOneForFreeActive
 * flag that GameGUIController checks before allowing pause toggling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FreePowerupGUIController : MonoBehaviour {

	public Sprite[] powerupIconArray;
	public Image powerupHolder;
	public Text powerupText;
	public GameObject continueButton;
	public Image continueButtonImage;
	public Text continueButtonText;
	/// <summary>
	/// Order must match powerupIconArray, since one random index picks from both.
	/// </summary>
	PowerupName[] powerupArray = {PowerupName.rocket,PowerupName.shield,PowerupName.life};

	public void ShowFreePowerup () {
		// pick one of the available powerups
		int random = Random.Range(0,3);
		StatusController.CatchPowerup(powerupArray[random]);
		powerupHolder.sprite = powerupIconArray[random];
		// change alpha of powerup and text
		StartCoroutine(FadeIn());
	}

	private IEnumerator FadeIn(){
		float alpha = 0.0f;
		// Each pass waits 0.1 s and adds 0.07, so the loop runs 15 times (alpha 0.07 up to 1.05)
		// and each fade lasts about 1.5 s; the button is activated only after the first fade ends.
		while (alpha < 1.0f){
			yield return new WaitForSeconds(0.1f);
			alpha += 0.07f;
			powerupHolder.color = new Color (255, 255, 255, alpha);
			powerupText.color = new Color (255, 255, 255, alpha);
		}
		alpha = 0.0f;
		continueButton.SetActive(true);
		while (alpha < 1.0f)
		{
			yield return new WaitForSeconds(0.1f);
			alpha += 0.07f;
			continueButtonImage.color = new Color (255, 255, 255, alpha);
			continueButtonText.color = new Color (0, 0, 0, alpha);
		}
	}

	public void ContinueGame()
	{
		// set all changes to default
		powerupHolder.color = new Color (255, 255, 255, 0);
		powerupText.color = new Color (255, 255, 255, 0);
		continueButtonImage.color = new Color(255, 255, 255, 0);
		continueButtonText.color = new Color(0, 0, 0, 0);
		continueButton.SetActive(false);

		// save time and increment status
		StatusController.ActivateOneForFree();
		StatusController.ResumeGame();
		StatusController.isOneForFreeActive = false;
	}
}

/*
 * Fills three labels with the stored top scores on Start and offers leaderboard and menu
 * navigation; BackToMenu picks a new random level before loading the main menu.
 */
using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.SceneManagement;

public class HighscoreGUIController : MonoBehaviour {

	public Text Highscore1;
	public Text Highscore2;
	public Text Highscore3;

	// Use this for initialization
	public void Start () {
		Highscore1.text = StatusController.getHighscore1().ToString();
		Highscore2.text = StatusController.getHighscore2().ToString();
		Highscore3.text = StatusController.getHighscore3().ToString();
	}
	
	public void ShowGooglePlayLeaderboard(){
		GooglePlayServiceController.ShowGooglePlayLeaderboard();
	}

	public void BackToMenu ()
	{
		StatusController.setRandomLevel();
		SceneManager.LoadScene("MainMenu");
	}
}

/*
 * Main menu actions: Start initialises game state and Google Play services, and the buttons load
 * the shop, highscore or game scenes. A new game can first show a video ad, with LoadGameLevel as
 * the callback, and goes to the Tutorial scene until the tutorial is recorded as finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuGUIController : MonoBehaviour {

	public AdManager adManager;

	void Start () {
		StatusController.InitializeGame ();
		GooglePlayServiceController.ActivateGooglePlayServices();
	}

	public void StartNewGame () {
		if (StatusController.checkNewGameVideoAD()){
			adManager.showRandomAd("video", LoadGameLevel);
		}else{
			LoadGameLevel();
		}
	}


	public void LoadGameLevel(){
		StatusController.setRandomLevel();
		if (!StatusController.getTutorialFinishedStatus())
		{
			SceneManager.LoadScene("Tutorial");
		}else{
			SceneManager.LoadScene("GameScene");
		}
	}

	public void EnterShop () 
	{
		StatusController.setRandomLevel();
		SceneManager.LoadScene("Shop");
	}

	public void ShowHighscoreMenu ()
	{
        SceneManager.LoadScene("Highscore");
    }	

	public void ExitApp ()
	{
		Application.Quit();
	}
}

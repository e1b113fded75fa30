/*
 * Runs a two-step touch tutorial: three finger releases left of this object's x complete the fly
 * step, then after a 2 s pause five taps to its right complete the shoot step and reveal the
 * finish button. Touches over UI are ignored, and FinishTutorial records completion, picks a
 * random level and loads the game scene.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;

public class TutorialGUIController : MonoBehaviour {
	public GameObject tutorialHolderFly;
	public GameObject tutorialHolderShoot;

	public GameObject tutorialTextFly;
	public GameObject tutorialTextShoot;

	public GameObject buttonFinishTutorial;

	int flyCounter = 0;
	int shootCounter = 0;

	int tutorialState = -1; // 0: fly -> 1: shoot -> 2: finish

	void OnEnable(){
		LeanTouch.OnFingerUp += OnFingerUp;
		LeanTouch.OnFingerTap += OnFingerTap;
	}
	
	void OnDisable(){
		LeanTouch.OnFingerUp -= OnFingerUp;
		LeanTouch.OnFingerTap -= OnFingerTap;
	}

	// Use this for initialization
	void Start () {
		ShowTutorialFly();
	}

	void OnFingerUp(LeanFinger finger){
		if (!finger.IsOverGui){
			// The screen is split at this object's x: releases on its left count for flying, taps
			// on its right for shooting.
			if (finger.GetWorldPosition(0.0f).x <= transform.position.x){
				if (tutorialState == 0){
					flyCounter++;
					if (flyCounter >= 3){
						// The state leaves 0 at once so further releases stop counting; taps count
						// only once the shoot step sets state 1 after the 2 s delay.
						tutorialState = -1;
						tutorialHolderFly.SetActive(false);
						tutorialTextFly.SetActive(false);
						StartCoroutine(ShowTutorialShoot());
						// trigger next tutorial
					}
				}
			}
		}
	}

	void OnFingerTap(LeanFinger finger){
		if (!finger.IsOverGui){
			if (finger.GetWorldPosition(0.0f).x > transform.position.x){
				if (tutorialState == 1){
					shootCounter++;
					// Counting stops after the fifth tap because the state moves to 2.
					if (shootCounter == 5){
						tutorialState = 2;
						tutorialHolderShoot.SetActive(false);
						tutorialTextShoot.SetActive(false);
						ShowFinishButton();
					}
				}
			}
		}
	}

	void ShowTutorialFly()
	{
		tutorialHolderFly.SetActive(true);
		tutorialTextFly.SetActive(true);
		tutorialState = 0;
		// Counters reset when each step starts, so input from an earlier step never carries over.
		flyCounter = 0;
	}

	IEnumerator ShowTutorialShoot()
	{
		yield return new WaitForSeconds(2.0f);
		tutorialHolderShoot.SetActive(true);
		tutorialTextShoot.SetActive(true);
		tutorialState = 1;
		shootCounter = 0;
	}

	void ShowFinishButton()
	{
		buttonFinishTutorial.SetActive(true);
	}

	public void FinishTutorial ()
	{
		StatusController.FinishedTutorial();
		StatusController.setRandomLevel();
		SceneManager.LoadScene("GameScene");
	}
}

/*
 * Controls the daily free-powerup button and its reveal effect. CheckOneForFree enables the button
 * once enough days have passed since the stored timestamp; OneForFree pauses the game, sets
 * isOneForFreeActive, darkens the overlay, plays the rays and after 1 s shows the growing powerup
 * holder. Any pause disables the button, and each resume clears the effect and runs the day check
 * again.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class OneForFreeGUIController : MonoBehaviour
{
    public SpriteRenderer overlay;
    public ParticleSystem rays;
    public GameObject powerupHolder;
    public Animator animator;

    public Button oneForFreeButton;
    public Sprite[] spritesOneForFreeButton;
    
    public void OnEnable()
    {
        StatusController.OnResume += EventContinueGame;
        StatusController.OnPause += EventPause;
    }
    public void OnDisable()
    {
        StatusController.OnResume -= EventContinueGame;
        StatusController.OnPause -= EventPause;
    }

    public void Start()
    {
        CheckOneForFree();
    }

	public void CheckOneForFree(){
		DateTime now = DateTime.Now;
		DateTime oldDate;
		// If parsing fails oldDate stays DateTime.MinValue, so the difference is huge and the
		// button is enabled.
		DateTime.TryParse(StatusController.getOneFreeTimestamp(), out oldDate);

		ElsatorLog.Log("Old Timestamp (OneForFree): " + oldDate.ToString());
		ElsatorLog.Log("Current Timestamp (OneForFree): " + now);


		// Whole days only: 1 day 23 hours gives 1.
		long days = (now - oldDate).Days;
		if (days >= StatusController.getOneForFreeDays())
		{
			// This only turns the button on; turning it off is left to OneForFree and EventPause.
			oneForFreeButton.interactable = true;
			SetButtonState(true);
		}
		ElsatorLog.Log("Days passed (OneForFree): " + days);

	}

    public void OneForFree()
    {
		oneForFreeButton.interactable = false;
		SetButtonState(false);
        StatusController.PauseGame();
        StatusController.isOneForFreeActive = true;
        overlay.color = new Color(0, 0, 0, 0.41f);
        rays.Play();
        StartCoroutine(ShowPowerupHolder());
    }

    IEnumerator ShowPowerupHolder()
    {
        yield return new WaitForSeconds(1f);
        powerupHolder.SetActive(true);
        animator.SetTrigger("StartGrowing");
    }

    public void EventContinueGame()
    {
        CheckOneForFree();
        rays.Stop();
        rays.Clear();
        overlay.color = new Color(0, 0, 0, 0);
        powerupHolder.SetActive(false);
        animator.SetTrigger("Reset");
    }

    // atm active is 1, inactive is 0
	public void SetButtonState(bool state){
        oneForFreeButton.image.sprite = spritesOneForFreeButton[(state) ? 1 : 0];
    }

	void EventPause (){
		SetButtonState(false);
		oneForFreeButton.interactable = false;
	}
}

/*
 * Lets the player queue powerups and buy the queued set in one step. currentCoins is a local
 * spendable balance, the stored coins minus the cost of each queued item, while the label keeps
 * the full stored balance. Toggling an item reserves or refunds its cost, and the submit button is
 * enabled only while something is queued.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ShopGUIController : MonoBehaviour
{
    public Sprite[] spritesButtonShop;

    public Text powerupRocketCosts;
    public Text powerupShieldCosts;
    public Text powerupLifeCosts;

    public Text currentCoinsText;

    int currentCoins;

    public Button buttonRocketPurchase;
    public Button buttonShieldPurchase;
    public Button buttonLifePurchase;
    public Button buttonSubmitPurchase;

    /// <summary>
    /// True marks an item queued; every powerup needs an entry or the indexers below throw
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<PowerupName, bool> queuedPowerups = new Dictionary<PowerupName, bool>()
    {
        {PowerupName.rocket, false},
        {PowerupName.shield, false},
        {PowerupName.life, false}
    };

    private void OnEnable()
    {
        // A video reward reloads the coin balance, less the local reservation of queued items.
        StatusController.OnVideoRewardAction += UpdateCoins;
    }

    private void OnDisable()
    {
        StatusController.OnVideoRewardAction -= UpdateCoins;
    }

    private void Start()
    {
        UpdateCoins();

        powerupRocketCosts.text = StatusController.GetPowerupCosts(PowerupName.rocket).ToString();
        powerupShieldCosts.text = StatusController.GetPowerupCosts(PowerupName.shield).ToString();
        powerupLifeCosts.text = StatusController.GetPowerupCosts(PowerupName.life).ToString();
    }
	
    public void AddRocketToPurchase()
    {
        setButtonState(ref buttonRocketPurchase, PowerupName.rocket);
    }

    public void AddShieldToPurchase()
    {
        setButtonState(ref buttonShieldPurchase, PowerupName.shield);
    }

    public void AddLifeToPurchase()
    {
        setButtonState(ref buttonLifePurchase, PowerupName.life);
    }

    void setButtonState(ref Button button, PowerupName powerup)
    {
		int powerupCosts = StatusController.GetPowerupCosts(powerup);
		// Example with 100 coins, rocket 60 and shield 50: queuing rocket leaves 40, queuing
		// shield then fails, and unqueuing rocket brings it back to 100.
		if (queuedPowerups[powerup])
        {
            queuedPowerups[powerup] = false;
            currentCoins += powerupCosts;
        }else
        {
			if (currentCoins >= powerupCosts){
				queuedPowerups[powerup] = true;
				currentCoins -= powerupCosts;
			}else{
				ElsatorLog.Log("Not enough money to buy Powerup");
			}
        }
        // Sprite index 1 shows a queued item, 0 an unqueued one.
        button.image.sprite = spritesButtonShop[(queuedPowerups[powerup])?1:0];

        bool buttonState = false;
        // Stops at the first queued item; false only when none is queued.
        foreach (bool button_state in queuedPowerups.Values)
        {
            buttonState = button_state;
            if (buttonState)
            {
                break;
            }
        }
        buttonSubmitPurchase.interactable = buttonState;
    }

    public void BackToMenu()
    {
		StatusController.setRandomLevel();
        SceneManager.LoadScene("MainMenu");
    }

    public void SubmitPurchase()
    {
        foreach (KeyValuePair<PowerupName,bool> powerupDictionary in queuedPowerups)
        {
            if (powerupDictionary.Value)
            {
                // A failed purchase is only logged; the queue is still cleared below.
                if (!StatusController.SubmitPurchasePowerup(powerupDictionary.Key))
                {
                    ElsatorLog.Log("Purchase Failed");
                }
            }
        }

        buttonRocketPurchase.image.sprite = spritesButtonShop[0];
        buttonShieldPurchase.image.sprite = spritesButtonShop[0];
        buttonLifePurchase.image.sprite = spritesButtonShop[0];

        // Clearing the queue before UpdateCoins matters, otherwise the items just bought would be
        // subtracted from the fresh balance a second time.
        queuedPowerups[PowerupName.rocket] = false;
        queuedPowerups[PowerupName.shield] = false;
        queuedPowerups[PowerupName.life] = false;

        UpdateCoins();
        buttonSubmitPurchase.interactable = false;
    }

    void UpdateCoins()
    {
        currentCoins = StatusController.getCurrentCoins();
        // The label shows the stored balance before reservations are subtracted: with 100 stored
        // and a rocket queued at 60 it reads 100 while currentCoins is 40.
        currentCoinsText.text = currentCoins.ToString();
        foreach (KeyValuePair<PowerupName, bool> powerupDictionary in queuedPowerups)
        {
            if (powerupDictionary.Value)
            {
                currentCoins -= StatusController.GetPowerupCosts(powerupDictionary.Key);
            }
        }
    }
}

/*
 * Adds 3 to the score and counts a coin when an object on layer 9 enters this trigger, then plays
 * the collect animation.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	Animator animator;

	// Use this for initialization
	void Awake () {
		animator = GetComponent<Animator>();
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if ((collider.gameObject.layer) == 9)
		{
			StatusController.increaseCurrentScore(3);
			StatusController.CollectCoin();
			animator.SetTrigger("PlayerTouched");
		}
	}
}

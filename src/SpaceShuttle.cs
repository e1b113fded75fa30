using UnityEngine;
using System.Collections;

/// <summary>
/// Takes off when the travel starts and ends it after travelTime, which switches the level.
/// </summary>
public class SpaceShuttle : Spawnable
{
	public float travelTime;

	Animator animator;

	protected override void Awake()
	{
		animator = GetComponent<Animator>();
		base.Awake();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		StatusController.OnTravel += EventTravel;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		StatusController.OnTravel -= EventTravel;
	}

	void EventTravel()
	{
		animator.SetTrigger("travel");
	}

	public void OnTravel()
	{
		StartCoroutine(Travel());
	}

	IEnumerator Travel()
	{
		yield return new WaitForSeconds(travelTime);
		StatusController.EndTravel();
	}
}

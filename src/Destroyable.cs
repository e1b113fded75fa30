/*
 * Gives a component a public method that removes its whole game object.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour
{
	#region Control methods

	public void Destroy()
	{
		Destroy(this.gameObject);
	}

	#endregion
}

/*
 * Breaks an object into prefab parts, where part i appears at relativePosition[i] in the object's
 * local space and is pushed by a random impulse. Explode draws each impulse axis between dirMin[i]
 * and dirMax[i] and by default destroys the object. FallDown uses a fixed, mostly upward range and
 * keeps the object.
 */
using UnityEngine;

public class Explosible : MonoBehaviour
{
	#region Variables (Inspector)
	
	public GameObject[] parts;
	public Vector2[] relativePosition;
	
	public Vector2[] dirMin;
	public Vector2[] dirMax;
	
	#endregion
	
	#region Methods
	
	public void Explode(bool destroyObject = true)
	{
		// Unity defers Destroy until the end of the frame, so transform stays usable in the loop
		// that follows.
		if(destroyObject)
			Destroy(this.gameObject);
		
		// relativePosition, dirMin and dirMax must have at least as many entries as parts.
		for(int i = 0; i < parts.Length; i++)
		{
			GameObject part = Instantiate(parts[i], transform.position, transform.rotation) as GameObject;
			
			part.transform.position = transform.TransformPoint(relativePosition[i]);
			
			// Each part prefab needs a Rigidbody2D to receive the impulse.
			part.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(dirMin[i].x, dirMax[i].x), Random.Range(dirMin[i].y, dirMax[i].y)), ForceMode2D.Impulse);
		}
	}
	
	public void FallDown()
	{
		for(int i = 0; i < parts.Length; i++)
		{
			GameObject part = Instantiate(parts[i], transform.position, transform.rotation) as GameObject;
			
			part.transform.position = transform.TransformPoint(relativePosition[i]);
			
			// x is drawn from -2 to 2 and y from 2 to 3, so parts pop up and scatter sideways
			// before gravity pulls them down.
			part.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-2f, 2f), Random.Range(2f, 3f)), ForceMode2D.Impulse);
		}	
	}
	#endregion
}

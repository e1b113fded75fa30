/*
 * Writes messages to the Unity console behind a fixed "ELSATOR-LOG: " prefix.
 */
using UnityEngine;

public class ElsatorLog
{
	public static void Log(string log)
	{
		Debug.Log("ELSATOR-LOG: " + log);
	}
}

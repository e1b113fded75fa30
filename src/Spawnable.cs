using UnityEngine;

/// <summary>
/// A scrolling object that WorldController spawns: it reads the spawn delay and height ranges from
/// here, and restarts the chain when KeepSpawning is set.
/// </summary>
public class Spawnable : MovingObject
{
	public float minSpawnTime;
	public float maxSpawnTime;
	public float minSpawnHeight;
	public float maxSpawnHeight;
	public bool KeepSpawning;
}

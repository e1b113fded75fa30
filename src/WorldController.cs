/*
 * Builds and scrolls the level world. On a new game it picks a random level, swaps in that level's
 * prefab lists, clears moving objects and projectiles, and spawns the first background, middle and
 * foreground pieces. It then starts coroutines that spawn enemies, coins and misc items. Update
 * chains a new layer piece whenever the current one reaches x of 0 or less. Pause and resume
 * events from StatusController stop spawning and the once-per-second score tick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldController : MonoBehaviour
{
	/// <summary>
	/// When true, Start begins a game immediately and spawning ignores pause.
	/// </summary>
	public bool DEBUGMODE;
	public bool SPAWNENEMIES = true;

	public Transform spawnPoint;

	public List<GameObject> fixedEnemies1 = new List<GameObject>();
	public List<GameObject> movingEnemies1 = new List<GameObject>();
	public List<GameObject> runningEnemies1 = new List<GameObject>();
	
	public List<GameObject> fixedEnemies2 = new List<GameObject>();
	public List<GameObject> movingEnemies2 = new List<GameObject>();
	public List<GameObject> runningEnemies2 = new List<GameObject>();

	public GameObject[] level2Background;
	public GameObject level2Middle;
	public GameObject level2Foreground;

	public GameObject[] level1Background;
	public GameObject level1Middle;
	public GameObject level1Foreground;

	public List<GameObject> coins = new List<GameObject>();
    public List<GameObject> misc1 = new List<GameObject>();
    public List<GameObject> misc2 = new List<GameObject>();

	public GameObject[] levelPrefabs;

	/// <summary>
	/// Working set that SetWorldObjectRefs fills from the level 1 or level 2 fields.
	/// </summary>
	private GameObject[] background;

	private List<GameObject> fixedEnemies = new List<GameObject>();
	private List<GameObject> movingEnemies = new List<GameObject>();
	private List<GameObject> runningEnemies = new List<GameObject>();
    private List<GameObject> misc = new List<GameObject>();

	private GameObject foreground;
	private GameObject middle;

	/// <summary>
	/// worldSpawnPosition is captured from spawnPoint in Awake and places the first piece of each
	/// layer. spawnPosition holds the latest layer spawn position and also supplies x and z for
	/// entity spawns.
	/// </summary>
	private Vector3 worldSpawnPosition;
	private Vector3 spawnPosition;

	private GameObject currentBackground;
	private GameObject currentMiddle;
	private GameObject currentForeground;

	/// <summary>
	/// Starts true, so nothing spawns until the first OnResume unless in debug mode.
	/// </summary>
	private bool isPaused = true;

	void OnEnable()
	{
		StatusController.OnNewGame += OnNewGame;
		StatusController.OnPause += OnPause;
		StatusController.OnResume += OnResume;
		StatusController.OnTravelEnd += OnTravelEnd;
		StatusController.OnContinueGame += OnContinueGame;
	}

    void OnDisable()
	{
		StatusController.OnNewGame -= OnNewGame;
		StatusController.OnPause -= OnPause;
		StatusController.OnResume -= OnResume;
		StatusController.OnTravelEnd -= OnTravelEnd;
		StatusController.OnContinueGame -= OnContinueGame;
	}

	/// <summary>
	/// Uses whatever level StatusController holds when this object wakes.
	/// </summary>
	void Awake()
	{
		SetWorldObjectRefs();
		worldSpawnPosition = spawnPoint.position;
	}

	void Start()
	{
        if(DEBUGMODE)
        {
			OnNewGame();
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();

		
		// currentBackground, currentMiddle and currentForeground are set by CreateWorld. The
		// condition lets spawning happen whenever the game is unpaused or in debug mode.
		if(currentBackground.transform.position.x <= 0)
		{
			if(!(isPaused && !DEBUGMODE))
			{
				SpawnWorldObject(background[Random.Range (0, background.Length)], ref currentBackground, true);
			}
		}
		
		if(currentMiddle.transform.position.x <= 0)
		{
			if(!(isPaused && !DEBUGMODE))
			{
				SpawnWorldObject(middle, ref currentMiddle);
			}
		}
		
		if(currentForeground.transform.position.x <= 0)
		{
			if(!(isPaused && !DEBUGMODE))
			{
				SpawnWorldObject(foreground, ref currentForeground);
			}
		}
	}

	/// <summary>
	/// Places the new piece spawnPoint.x to the right of the previous one, or at worldSpawnPosition
	/// when there is none. Level 1 backgrounds use a fixed spacing instead, because the offset
	/// cancels spawnPoint.x: for example, a previous piece at -0.1 puts the next at 18.06.
	/// </summary>
	private void SpawnWorldObject(GameObject toSpawn, ref GameObject reference, bool isBackground = false)
	{
        float posXOffset = 0;
        if(StatusController.getCurrentLevel() == 1 && isBackground)
        {
            posXOffset = spawnPoint.position.x -18.16f;
        }
		if(reference != null)
		{
			spawnPosition = reference.transform.position;
			spawnPosition.x += spawnPoint.position.x - posXOffset;
		}
		else
		{
			spawnPosition = worldSpawnPosition;
		}

        reference = Instantiate(toSpawn, spawnPosition, transform.rotation);
	}

	/// <summary>
	/// Waits a random time in 0.1-second steps that count only while unpaused, then spawns at
	/// spawnPosition with a random height. For example, a wait of 0.35 takes four steps. If the
	/// game is paused at that moment the spawn is skipped, and a KeepSpawning prefab restarts the
	/// chain. entities must not be empty.
	/// </summary>
	IEnumerator SpawnEntities(List<GameObject> entities)
	{
		// Random.Range with ints excludes the maximum, so the index is always below Count.
		GameObject entity = entities[Random.Range(0, entities.Count)];
		Spawnable spawnable = entity.GetComponent<Spawnable>();
		float waitTime = Random.Range(spawnable.minSpawnTime, spawnable.maxSpawnTime);

		while(waitTime > 0)
		{
			if(isPaused && !DEBUGMODE)
			{
				yield return null;
				continue;
			}
			yield return new WaitForSeconds(0.1f);
			waitTime -= 0.1f;
		}

		Vector3 enemySpawn = spawnPosition;
		enemySpawn.y = Random.Range(spawnable.minSpawnHeight, spawnable.maxSpawnHeight);

		if(!(isPaused && !DEBUGMODE))
		{
			Instantiate(entity, enemySpawn, transform.rotation);
		}

		if(spawnable.KeepSpawning)
		{
			StartCoroutine(SpawnEntities(entities));
		}
	}

	/// <summary>
	/// Any level other than 1 or 2 leaves the previous references in place.
	/// </summary>
	private void SetWorldObjectRefs()
	{
		switch(StatusController.getCurrentLevel())
		{
			case 1:
				fixedEnemies = fixedEnemies1;
				movingEnemies = movingEnemies1;
				runningEnemies = runningEnemies1;
				misc = misc1;

				background = level1Background;
				middle = level1Middle;
				foreground = level1Foreground;
				break;
			case 2:
				fixedEnemies = fixedEnemies2;
				movingEnemies = movingEnemies2;
				runningEnemies = runningEnemies2;
				misc = misc2;

				background = level2Background;
				middle = level2Middle;
				foreground = level2Foreground;
				break;
		}
	}

	/// <summary>
	/// Destroys every MovingObject and Projectile and stops all spawn chains so the old level's
	/// coroutines end. It then places the level prefab at index level minus one and clears the
	/// layer references so first pieces go to worldSpawnPosition.
	/// </summary>
	private void CreateWorld()
	{
		MovingObject[] moving = FindObjectsOfType(typeof(MovingObject)) as MovingObject[];
		foreach(MovingObject moveable in moving)
		{
			Destroy(moveable.gameObject);
		}
		
		Projectile[] projectile = FindObjectsOfType(typeof(Projectile)) as Projectile[];
		foreach(Projectile proj in projectile)
		{
			Destroy(proj.gameObject);
		}

		StopAllCoroutines();
		
		Instantiate(levelPrefabs[StatusController.getCurrentLevel() - 1], new Vector3(0,0,0), transform.rotation);

		currentBackground = null;
		currentMiddle = null;
		currentForeground = null;

		SpawnWorldObject(background[Random.Range (0, background.Length)], ref currentBackground);
		SpawnWorldObject(middle, ref currentMiddle);
		SpawnWorldObject(foreground, ref currentForeground);



		if(SPAWNENEMIES)
		{
			// Fixed enemies and coins each share one chain that picks randomly from the list. Each
			// moving enemy, running enemy and repeating misc item gets its own chain, so they
			// spawn independently.
			StartCoroutine(SpawnEntities(fixedEnemies));
            
			for(int i = 0; i < movingEnemies.Count; i++)
			{
				StartCoroutine(SpawnEntities(new List<GameObject>(){movingEnemies[i]}));
			}

			for(int i = 0; i < runningEnemies.Count; i++)
			{
				StartCoroutine(SpawnEntities(new List<GameObject>(){runningEnemies[i]}));
			}

			StartCoroutine(SpawnEntities(coins));

			for(int i = 0; i < misc.Count; i++)
			{
                if(misc[i].GetComponent<Spawnable>().KeepSpawning)
                {
                    StartCoroutine(SpawnEntities(new List<GameObject>(){misc[i]}));
                }
			}
		}
	}
	
	/// <summary>
	/// Removes four named part clones from the scene before play continues.
	/// </summary>
	void OnContinueGame(){

        //find effect things
		Destroy(GameObject.Find("Part_Boba_Armleft(Clone)").gameObject);
        Destroy(GameObject.Find("Part_Boba_Armright(Clone)").gameObject);
        Destroy(GameObject.Find("Part_Boba_Head(Clone)").gameObject);
        Destroy(GameObject.Find("Part_Boba_Torso(Clone)").gameObject);
	}

    /// <summary>
    /// Gives each misc entry without KeepSpawning a single spawn. This runs after CreateWorld, so
    /// StopAllCoroutines there does not cancel it, and travel does not repeat it.
    /// </summary>
    void InstantiateUniqueMisc(){
        for(int i = 0; i < misc.Count; i++)
		{
			if(!misc[i].GetComponent<Spawnable>().KeepSpawning)
			{
				StartCoroutine(SpawnEntities(new List<GameObject>(){misc[i]}));
			}
		}
    }

	/// <summary>
	/// The level is chosen first, because both SetWorldObjectRefs and CreateWorld read it.
	/// </summary>
	void OnNewGame()
	{
		StatusController.setRandomLevel();
		SetWorldObjectRefs();
		CreateWorld();
		InstantiateUniqueMisc();
	}
    
	private void IncreaseScore()
	{
		StatusController.increaseCurrentScore(1);
	}

	/// <summary>
	/// Stops the score tick; the invoke name must match IncreaseScore.
	/// </summary>
	void OnPause()
	{
		isPaused = true;
		CancelInvoke("IncreaseScore");
	}

	void OnResume()
	{
		isPaused = false;
		// Adds 1 to the score each second, starting one second after resuming.
		InvokeRepeating("IncreaseScore", 1f,1f);
	}
    
    /// <summary>
    /// Rebuilds the world for the level EndTravel already toggled, without choosing a random level.
    /// </summary>
    void OnTravelEnd()
	{
        SetWorldObjectRefs();
		CreateWorld();
	}
}

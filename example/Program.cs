// The example: plays the Unity engine's part for the game in src/. It builds each scene in code, as
// Unity would load it from a scene file, then reads the player's commands on standard input (see
// README.md). Positions, spawn times and the other numbers of the scenes are the example's own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Engine.sceneBuilder = Build;
		Engine.LoadScene("MainMenu");
		string line;
		while((line = Console.ReadLine()) != null)
			Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		Application.Quit();
	}

	static void Command(string[] words)
	{
		if(words.Length == 0)
			return;
		try
		{
			Run(words);
		}
		catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("bad command: " + string.Join(" ", words));
		}
	}

	static void Run(string[] words)
	{
		switch(words[0])
		{
			case "press":
				Button button = Find(words[1])?.GetComponent<Button>();
				if(button == null)
					Console.WriteLine("no button " + words[1]);
				else if(button.interactable)
					Engine.Step(button.onClick);
				break;
			case "tap":
				LeanFinger tap = new LeanFinger(new Vector3(Number(words[1]), Number(words[2])), words.Length > 3 && words[3] == "gui");
				Engine.Step(() => LeanTouch.Raise(tap, true, true, true));
				break;
			case "hold":
				LeanFinger finger = new LeanFinger(new Vector3(Number(words[1]), Number(words[2])), false);
				for(int frames = Frames(words[3]); frames > 0; frames--)
					Engine.Step(() => LeanTouch.Raise(finger, true, frames == 1, false));
				break;
			case "key":
				KeyCode key;
				if(!Enum.TryParse(words[1], out key))
				{
					Console.WriteLine("no key " + words[1]);
					break;
				}
				Engine.keysDown.Add(key);
				Engine.keysHeld.Add(key);
				for(int frames = words.Length > 2 ? Frames(words[2]) : 1; frames > 0; frames--)
					Engine.Step();
				Engine.keysHeld.Remove(key);
				break;
			case "touch":
				string nameA = words.Length > 2 ? words[1] : "Player", nameB = words[words.Length - 1];
				GameObject a = Find(nameA), b = Find(nameB);
				if(a == null || b == null)
					Console.WriteLine("no object " + (a == null ? nameA : nameB));
				else
					Engine.Step(() => Engine.Touch(a, b));
				break;
			case "wait":
				for(int frames = Frames(words[1]); frames > 0; frames--)
					Engine.Step();
				break;
			case "seed":
				UnityEngine.Random.InitState(int.Parse(words[1]));
				break;
			case "show":
				Show();
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	static int Frames(string seconds)
	{
		return Math.Max(1, (int)Math.Round(Number(seconds) / Time.fixedDeltaTime));
	}

	/// <summary>An object by its name, or a spawned copy of that name.</summary>
	static GameObject Find(string name)
	{
		return GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
	}

	static void Show()
	{
		Console.WriteLine("scene " + Engine.sceneName);
		foreach(GameObject go in Engine.Objects())
		{
			Vector3 p = go.transform.position;
			string line = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00})", go.name, p.x, p.y);
			foreach(Component c in go.components)
			{
				if(c is Text text)
					line += " text \"" + text.text + "\"";
				if(c is TextMesh mesh)
					line += " text \"" + mesh.text + "\"";
				if(c is Image image && image.sprite)
					line += " sprite " + image.sprite.name;
				if(c is Image fill && fill.fillAmount != 1)
					line += " fill " + fill.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
				if(c is Button button)
					line += button.interactable ? " interactable" : " not-interactable";
				if(c is SpriteRenderer renderer && !renderer.enabled)
					line += " hidden";
				if(c is ParticleSystem particles && particles.isPlaying)
					line += " playing";
				if(c is Animator animator)
					line += string.Concat(animator.triggers.Select(t => " trigger:" + t).Concat(animator.bools.Where(b => b.Value).Select(b => " bool:" + b.Key)));
			}
			Console.WriteLine(line);
		}
	}

	#region Scene building

	static void Build(string scene)
	{
		switch(scene)
		{
			case "MainMenu":
				MainMenuGUIController menu = Obj("MainMenu").AddComponent<MainMenuGUIController>();
				menu.adManager = Ads();
				Btn("Play", menu.gameObject, menu.StartNewGame);
				Btn("Shop", menu.gameObject, menu.EnterShop);
				Btn("Highscores", menu.gameObject, menu.ShowHighscoreMenu);
				Btn("Exit", menu.gameObject, menu.ExitApp);
				break;
			case "Tutorial":
				TutorialGUIController tutorial = Obj("Tutorial", x: -5).AddComponent<TutorialGUIController>();
				tutorial.tutorialHolderFly = Obj("FlyHint", active: false);
				tutorial.tutorialTextFly = Obj("FlyText", active: false);
				tutorial.tutorialHolderShoot = Obj("ShootHint", active: false);
				tutorial.tutorialTextShoot = Obj("ShootText", active: false);
				tutorial.buttonFinishTutorial = Btn("FinishTutorial", null, tutorial.FinishTutorial, active: false).gameObject;
				break;
			case "GameScene":
				GameScene();
				break;
			case "Shop":
				ShopGUIController shop = Obj("Shop").AddComponent<ShopGUIController>();
				GameObject holder = shop.gameObject;
				shop.spritesButtonShop = Sprites("buy-off", "buy-on");
				shop.powerupRocketCosts = Txt("RocketCost", holder);
				shop.powerupShieldCosts = Txt("ShieldCost", holder);
				shop.powerupLifeCosts = Txt("LifeCost", holder);
				shop.currentCoinsText = Txt("Coins", holder);
				shop.buttonRocketPurchase = Btn("BuyRocket", holder, shop.AddRocketToPurchase);
				shop.buttonShieldPurchase = Btn("BuyShield", holder, shop.AddShieldToPurchase);
				shop.buttonLifePurchase = Btn("BuyLife", holder, shop.AddLifeToPurchase);
				shop.buttonSubmitPurchase = Btn("Submit", holder, shop.SubmitPurchase, interactable: false);
				Btn("Back", holder, shop.BackToMenu);
				Button adButton = Btn("AdButton", holder, null);
				adButton.onClick = adButton.gameObject.AddComponent<UnityAdsButton>().showAd;
				Txt("AdText", adButton.gameObject);
				break;
			case "Highscore":
				HighscoreGUIController highscore = Obj("Highscore").AddComponent<HighscoreGUIController>();
				highscore.Highscore1 = Txt("Highscore1", highscore.gameObject);
				highscore.Highscore2 = Txt("Highscore2", highscore.gameObject);
				highscore.Highscore3 = Txt("Highscore3", highscore.gameObject);
				Btn("Leaderboard", highscore.gameObject, highscore.ShowGooglePlayLeaderboard);
				Btn("Back", highscore.gameObject, highscore.BackToMenu);
				break;
		}
	}

	static void GameScene()
	{
		Obj("DespawnPoint", x: -40, y: -20);
		Obj("ProjectileDespawnPoint", x: 12, y: 6);
		GameObject spawnPoint = Obj("SpawnPoint", x: 20);
		Obj("Ground", y: -4, layer: 8).AddComponent<Collider2D>();

		// The stand-in has no ground that stops a fall, so the player floats and only thrust moves it.
		GameObject player = Obj("Player", x: -5, layer: 9);
		player.AddComponent<Collider2D>();
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.constraints = RigidbodyConstraints2D.FreezeRotation;
		player.AddComponent<Animator>();
		player.AddComponent<SpriteRenderer>();
		Explosive(player, "Part_Boba_Armleft", "Part_Boba_Armright", "Part_Boba_Head", "Part_Boba_Torso");
		Obj("ShootingPoint", player, x: -4);
		PlayerController controller = player.AddComponent<PlayerController>();
		GameObject explosion = Obj("Explosion", prefab: true);
		explosion.AddComponent<Destroyable>();
		explosion.AddComponent<Animator>().clipEvents.Add((null, "Destroy", 0.5f));
		controller.rocketObjectStandard = Rocket("Rocket", 1, explosion);
		controller.rocketObjectPowerup = Rocket("PowerRocket", 3, explosion);
		controller.infoBox = Obj("InfoBox", active: false);
		controller.infoText = Txt("InfoText", controller.infoBox);

		WorldController world = Obj("World").AddComponent<WorldController>();
		world.SPAWNENEMIES = true;
		world.spawnPoint = spawnPoint.transform;
		world.level1Background = new[] { Scenery("Sky1a"), Scenery("Sky1b") };
		world.level1Middle = Scenery("Hills1", SpeedMultiplier.medium);
		world.level1Foreground = Scenery("Trees1", SpeedMultiplier.fast);
		world.level2Background = new[] { Scenery("Sky2a"), Scenery("Sky2b") };
		world.level2Middle = Scenery("Hills2", SpeedMultiplier.medium);
		world.level2Foreground = Scenery("Trees2", SpeedMultiplier.fast);
		world.levelPrefabs = new[] { Scenery("Level1"), Scenery("Level2") };
		GameObject rewardText = Obj("RewardText", prefab: true);
		rewardText.AddComponent<TextMesh>();
		Reward reward = rewardText.AddComponent<Reward>();
		reward.flyingSpeed = 2;
		reward.fadingFactor = 1;
		world.fixedEnemies1 = world.fixedEnemies2 = new List<GameObject> { Enemy<Enemy>("Enemy", rewardText, 1, 2).gameObject };
		Enemy shooting = Enemy<Enemy>("ShootingEnemy", rewardText, 2, 3);
		GameObject shot = Obj("EnemyProjectile", shooting.gameObject, x: -1, layer: 18);
		shot.AddComponent<Collider2D>().isTrigger = true;
		shot.AddComponent<EnemyProjectile>();
		world.movingEnemies1 = world.movingEnemies2 = new List<GameObject> { shooting.gameObject };
		world.runningEnemies1 = world.runningEnemies2 = new List<GameObject> { Enemy<RunningEnemy>("RunningEnemy", rewardText, 2, 3).gameObject };
		Spawnable coin = Spawn<Spawnable>("Coin", 0, 1, 2, true);
		coin.gameObject.AddComponent<Coin>();
		coin.gameObject.AddComponent<Animator>().clipEvents.Add(("PlayerTouched", "Destroy", 0.3f));
		world.coins = new List<GameObject> { coin.gameObject };
		Spawnable laser = Spawn<Spawnable>("Laser", 0, 2, 3, true);
		GameObject beam = Obj("LaserBeam", laser.gameObject, layer: 20);
		beam.AddComponent<Collider2D>().isTrigger = true;
		beam.AddComponent<Animator>();
		laser.gameObject.AddComponent<Laser>().laser = beam;
		SpaceShuttle shuttle = Spawn<SpaceShuttle>("SpaceShuttle", 12, 2, 3, true);
		shuttle.KeepSpawning = false;
		shuttle.travelTime = 2;
		shuttle.gameObject.AddComponent<Animator>();
		world.misc1 = world.misc2 = new List<GameObject> { laser.gameObject, shuttle.gameObject,
			Powerup("PowerupRocket", PowerupName.rocket), Powerup("PowerupShield", PowerupName.shield), Powerup("PowerupLife", PowerupName.life) };

		GameGUIController gui = Obj("GameGUI").AddComponent<GameGUIController>();
		GameObject screen = gui.gameObject;
		gui.ButtonGamestate = Sprites("pause", "play");
		gui.spritesPowerupRocket = Sprites("rocket-none", "rocket-available", "rocket-active");
		gui.spritesPowerupShield = Sprites("shield-none", "shield-available", "shield-active");
		gui.scoreText = Txt("Score", screen);
		gui.powerupRocketCount = Txt("RocketCount", screen);
		gui.powerupShieldCount = Txt("ShieldCount", screen);
		gui.PowerupLifeCount = Txt("LifeCount", screen);
		Button pause = null;
		pause = Btn("Pause", screen, () => gui.ToggleGameState(pause));
		gui.buttonPowerupRocket = Btn("RocketPowerup", screen, gui.ActivatePowerupRocket);
		gui.buttonPowerupShield = Btn("ShieldPowerup", screen, gui.ActivatePowerupShield);
		gui.overlayPowerupShield = Obj("ShieldOverlay", screen).AddComponent<Image>();
		gui.overlayPowerupShield.fillAmount = 0;
		gui.highscoreAnimator = Obj("HighscoreBanner", screen).AddComponent<Animator>();

		GameObject menu = Obj("GameoverMenu", active: false);
		GameoverGUIController gameover = menu.AddComponent<GameoverGUIController>();
		menu.AddComponent<Animator>().clipEvents.AddRange(new[] {
			("FallIn", "StartCountingCoins", 0.5f), ("newGame", "ResetGame", 0.5f), ("continueGame", "ContinueGame", 0.5f) });
		gameover.adManager = Ads();
		gameover.spritesPowerupLife = Sprites("life-none", "life-available");
		gameover.coinText = Txt("Coins", menu);
		gameover.PowerupLifeCount = Txt("GameoverLifeCount", menu);
		Btn("NewGame", menu, gameover.NewGame);
		gameover.buttonPowerupLife = Btn("Life", menu, gameover.ActivatePowerupLife);
		Btn("Menu", menu, gameover.BackToMenu);
		Btn("GameoverShop", menu, gameover.EnterShop);
		gui.menuGameover = menu;

		OneForFreeGUIController oneForFree = Obj("OneForFree").AddComponent<OneForFreeGUIController>();
		GameObject free = oneForFree.gameObject;
		oneForFree.spritesOneForFreeButton = Sprites("free-off", "free-on");
		oneForFree.oneForFreeButton = gui.buttonOneForFree = Btn("OneForFreeButton", free, oneForFree.OneForFree, interactable: false);
		oneForFree.overlay = Obj("Overlay", free).AddComponent<SpriteRenderer>();
		oneForFree.rays = Obj("Rays", free).AddComponent<ParticleSystem>();
		oneForFree.powerupHolder = Obj("FreePowerup", free, active: false);
		FreePowerupGUIController freePowerup = oneForFree.powerupHolder.AddComponent<FreePowerupGUIController>();
		oneForFree.animator = oneForFree.powerupHolder.AddComponent<Animator>();
		oneForFree.animator.clipEvents.Add(("StartGrowing", "ShowFreePowerup", 0.5f));
		freePowerup.powerupIconArray = Sprites("free-rocket", "free-shield", "free-life");
		freePowerup.powerupHolder = Obj("FreePowerupIcon", oneForFree.powerupHolder).AddComponent<Image>();
		freePowerup.powerupText = Txt("FreePowerupText", oneForFree.powerupHolder);
		Button next = Btn("FreePowerupContinue", oneForFree.powerupHolder, freePowerup.ContinueGame, active: false);
		freePowerup.continueButton = next.gameObject;
		freePowerup.continueButtonImage = next.image;
		freePowerup.continueButtonText = next.gameObject.AddComponent<Text>();
	}

	static AdManager Ads()
	{
		AdManager ads = Obj("AdManager").AddComponent<AdManager>();
		ads.elsatorAd = Obj("ElsatorAd", ads.gameObject, active: false);
		Btn("AdClose", ads.elsatorAd, ads.Close);
		Btn("AdStore", ads.elsatorAd, ads.OpenGooglePlayStore);
		return ads;
	}

	/// <summary>A scene object, or with prefab a template kept outside the scene.</summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, int layer = 0, bool active = true, bool prefab = false)
	{
		GameObject go = new GameObject(name) { layer = layer };
		if(!active)
			go.SetActive(false);
		go.transform.position = new Vector3(x, y);
		if(parent != null)
			go.transform.SetParent(parent.transform);
		else if(!prefab)
			Engine.Add(go);
		return go;
	}

	static Text Txt(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<Text>();
	}

	static Button Btn(string name, GameObject parent, Action onClick, bool active = true, bool interactable = true)
	{
		GameObject go = Obj(name, parent, active: active);
		Button button = go.AddComponent<Button>();
		button.image = go.AddComponent<Image>();
		button.onClick = onClick;
		button.interactable = interactable;
		return button;
	}

	static Sprite[] Sprites(params string[] names)
	{
		return names.Select(name => new Sprite { name = name }).ToArray();
	}

	static GameObject Scenery(string name, SpeedMultiplier speed = SpeedMultiplier.slow)
	{
		GameObject tile = Obj(name, prefab: true);
		tile.AddComponent<MovingObject>().speedMultiplierChooser = speed;
		return tile;
	}

	static T Spawn<T>(string name, int layer, float minTime, float maxTime, bool trigger) where T : Spawnable, new()
	{
		GameObject go = Obj(name, layer: layer, prefab: true);
		go.AddComponent<Collider2D>().isTrigger = trigger;
		T spawnable = go.AddComponent<T>();
		spawnable.minSpawnTime = minTime;
		spawnable.maxSpawnTime = maxTime;
		spawnable.minSpawnHeight = -3;
		spawnable.maxSpawnHeight = 3;
		spawnable.KeepSpawning = true;
		return spawnable;
	}

	static T Enemy<T>(string name, GameObject rewardText, float minTime, float maxTime) where T : Enemy, new()
	{
		T enemy = Spawn<T>(name, 13, minTime, maxTime, false);
		enemy.lifes = 2;
		enemy.reward = 10;
		enemy.rewardText = rewardText;
		Explosive(enemy.gameObject, name + "_PartTop", name + "_PartBottom");
		return enemy;
	}

	static GameObject Powerup(string name, PowerupName powerupName)
	{
		Powerup powerup = Spawn<Powerup>(name, 0, 2, 3, true);
		powerup.powerupName = powerupName;
		return powerup.gameObject;
	}

	static GameObject Rocket(string name, float damage, GameObject explosion)
	{
		GameObject rocket = Obj(name, layer: 10, prefab: true);
		rocket.AddComponent<Collider2D>().isTrigger = true;
		Projectile projectile = rocket.AddComponent<Projectile>();
		projectile.flightSpeed = 10;
		projectile.damage = damage;
		projectile.explosion = explosion;
		return rocket;
	}

	static void Explosive(GameObject go, params string[] partNames)
	{
		Explosible explosible = go.AddComponent<Explosible>();
		explosible.parts = partNames.Select(name => {
			GameObject part = Obj(name, prefab: true);
			part.AddComponent<Explosionpart>();
			part.AddComponent<Rigidbody2D>().gravityScale = 0.2f;
			return part;
		}).ToArray();
		explosible.relativePosition = partNames.Select((name, i) => new Vector2(0, 0.3f * i)).ToArray();
		explosible.dirMin = partNames.Select(name => new Vector2(-1, 1)).ToArray();
		explosible.dirMax = partNames.Select(name => new Vector2(1, 2)).ToArray();
	}

	#endregion
}

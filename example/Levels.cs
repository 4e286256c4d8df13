// The start: does the Unity player's part. Builds the levels that the scripts load by name from src/'s own classes,
// setting their public fields as a scene file would, with blank placeholder art, and runs frames with the user's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Levels {
	/// <summary>
	/// GetComponent(Type) returns the first component that is a T or derives from it, typed as
	/// Component; the cast narrows it and gives null when there is none.
	/// </summary>
	static T Get<T> (GameObject g) where T : Component => (T)g.GetComponent(typeof(T));
	/// <summary>
	/// A blank texture that carries only a name, which is what the GUI lines print for it, as bg2
	/// in the menu's background label.
	/// </summary>
	static Texture2D Art (string name) => new Texture2D { name = name };
	static Sprite Heart (string name) => new Sprite { texture = Art(name) };

	/// <summary>
	/// Objects stand at z 50, the depth that the border walls and Camera.ScreenToWorldPoint work
	/// at; localScale doubles as the box that physics tests for overlap.
	/// </summary>
	static GameObject Make (string name, float x, float y, float width, float height, params Type[] components) {
		GameObject g = new GameObject(name, components);
		g.transform.position = new Vector3(x, y, 50);
		g.transform.localScale = new Vector3(width, height, 1);
		return g;
	}

	// A prefab stays out of the live scene.
	static GameObject Prefab (string name, string tag, float width, float height, params Type[] components) {
		GameObject g = Make(name, 0, 0, width, height, components);
		g.tag = tag;
		// The constructor has already put g in the scene; taking it out keeps frames and physics
		// off it, and Instantiate puts only its copies back.
		GameObject.scene.Remove(g);
		return g;
	}

	static void Register () {
		// Each builder runs at the end of the frame that loaded its level, after the old scene is
		// destroyed; assigning by key lets Start register again without clashing.
		Application.levels["StartMenu"] = () => {
			StartMenu menu = Get<StartMenu>(new GameObject("StartMenu", typeof(StartMenu)));
			menu.gSkin = new GUISkin();
			menu.bg1 = Art("bg1");
			menu.bg2 = Art("bg2");
		};
		Application.levels["InstructionMenu"] = () => {
			InstructionScreen screen = Get<InstructionScreen>(new GameObject("InstructionMenu", typeof(InstructionScreen)));
			screen.gSkin = new GUISkin();
			screen.bg1 = Art("instructions");
		};
		Application.levels["Credits"] = () => Get<CreditScreen>(new GameObject("Credits", typeof(CreditScreen))).gSkin = new GUISkin();
		Application.levels["HighScore"] = () => Get<HighScoreScreen>(new GameObject("HighScore", typeof(HighScoreScreen))).gSkin = new GUISkin();
		Application.levels["Main"] = MainLevel;
	}

	static void MainLevel () {
		Camera camera = Get<Camera>(new GameObject("Main Camera", typeof(Camera)));
		// One wall prefab serves both WaveManager and BGScript.
		GameObject wall = Prefab("Wall", "Phase", 10, 2, typeof(BoxCollider));
		GameObject bullet = Prefab("Bullet", "Bullet", 1, 1, typeof(Rigidbody), typeof(BoxCollider), typeof(BulletController), typeof(Bullet));
		GameObject enemy = Prefab("Enemy", "Untagged", 2, 2, typeof(Rigidbody), typeof(BoxCollider), typeof(EnemyController));
		Get<EnemyController>(enemy).TokenPrefab = Prefab("Token", "Untagged", 1, 1);
		Get<EnemyController>(enemy).ShouldFollowMouse = true;

		GameObject ship = Make("Player", 0, 0, 2, 2, typeof(BoxCollider), typeof(Renderer), typeof(PlayerController));
		ship.tag = "Player";
		// As a trigger the ship never bounces: each contact it makes sends OnTriggerEnter to both
		// sides instead of OnCollisionEnter.
		ship.collider.isTrigger = true;
		PlayerController player = Get<PlayerController>(ship);
		// Fields are wired before any frame runs, so every script's Start, which comes on the next
		// frame, finds them set.
		WaveManager waves = Get<WaveManager>(Make("WaveManager", 0, 0, 1, 1, typeof(AudioSource), typeof(WaveManager)));
		// Wall counts use integer division: waves of 5, 10 and 15 enemies get 2, 3 and 4 walls.
		waves.Waves = new[] { 5, 10, 15 }.Select(n => new WaveManager.Wave { TotalEnemies = n, NumWalls = n / 5 + 1 }).ToArray();
		waves.NewWaveGuiDelay = 4f;
		waves.gSkin = new GUISkin();
		waves.WallPrefab = wall;
		waves.Player = player;
		PowerupSpawner powerups = Get<PowerupSpawner>(Make("PowerupSpawner", 0, 0, 1, 1, typeof(AudioSource), typeof(PowerupSpawner)));
		powerups.PowerUpPrefab = Prefab("PowerUp", "Powerup", 2, 2, typeof(Rigidbody), typeof(BoxCollider));
		powerups.WaveManager = waves;
		EnemySpawner spawner = Get<EnemySpawner>(Make("EnemySpawner", 0, 0, 1, 1, typeof(EnemySpawner)));
		spawner.WaveManager = waves;
		spawner.CameraToProjectwith = camera;
		spawner.EnemyPrefab = enemy;
		spawner.Player = player;
		ScoreManager score = Get<ScoreManager>(Make("ScoreManager", 0, 0, 1, 1, typeof(AudioSource), typeof(ScoreManager)));
		score.guiSkin = new GUIStyle();
		HealthGui health = Get<HealthGui>(Make("HealthGui", 0, 0, 1, 1, typeof(HealthGui)));
		health.CompleteHeart = Heart("heart_full");
		health.HalfHeart = Heart("heart_half");
		health.NoHeart = Heart("heart_empty");
		Get<BGScript>(Make("Background", 0, 0, 1, 1, typeof(Renderer), typeof(BGScript))).WallPrefab = wall;

		player.MyScoreManager = score;
		player.WaveManager = waves;
		player.cameraToProjectwith = camera;
		player.bulletPrefab = bullet;
		player.PowerUpSpawner = powerups;
		player.ExplosionPrefab = Prefab("Explosion", "Untagged", 1, 1);
		player.Explosion2Prefab = Prefab("Explosion2", "Untagged", 1, 1);
		player.DeathSounds = new List<AudioClip> { new AudioClip { name = "death" } };
		player.HeartTex = Art("heart");

		// The view at z 50 is 2 * 50 * tan 30 high; the border walls stand just outside it.
		float top = 50 * (float)Math.Tan(Math.PI / 6), side = top * Screen.width / Screen.height;
		Make("Wall", 0, top + 2, 2 * side + 8, 4, typeof(BoxCollider));
		Make("Wall", 0, -top - 2, 2 * side + 8, 4, typeof(BoxCollider));
		Make("Wall", side + 2, 0, 4, 2 * top + 8, typeof(BoxCollider));
		Make("Wall", -side - 2, 0, 4, 2 * top + 8, typeof(BoxCollider));
	}

	// Builds the levels and shows the first, StartMenu.
	public static string Start () {
		// Register overwrites the builders, so Start can be called again at any time: the next
		// frame destroys the current scene and builds StartMenu.
		Register();
		Application.LoadLevel("StartMenu");
		Application.Frame();
		// One more frame runs StartMenu's Start and OnGUI, so the returned screen shows the menu.
		return Run("wait 0");
	}

	// Runs one of the user's commands and tells what the screen then shows.
	public static string Run (string command) {
		// Splits into at most two parts and the rest keeps its spaces, so "click How To Play"
		// clicks the caption How To Play.
		string[] words = command.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		int frames = 1;
		try {
			switch (words[0]) {
			// Inputs last one frame: Frame clears the click, the typed text and the pressed set at
			// its end, so of a command's frames only the first sees them.
			case "click": GUI.clicked = rest; break;
			case "type": GUI.typed = rest; break;
			case "mouse":
				float[] xy = rest.Split(' ').Select(float.Parse).ToArray();
				Input.mousePosition = new Vector3(xy[0], xy[1], 0);
				break;
			// A mouse button goes in as a boxed int and a key as a KeyCode, matching what
			// GetMouseButtonDown and GetKeyDown look up.
			case "press": Input.down.Add(int.Parse(rest)); break;
			case "key": Input.down.Add(Enum.Parse<KeyCode>(rest)); break;
			// Seconds are counted at 60 frames each: 1.1 gives 66 frames, and 0 still gives one.
			case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(rest) * 60)); break;
			default: return "unknown command: " + command;
			}
		} catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException or OverflowException) {
			return "bad command: " + command;
		}
		// Quitting stops the frames early.
		for (int i = 0; i < frames && !Application.quit; i++) Application.Frame();
		// The screen is the last frame's OnGUI lines; objects are counted by name, in the order
		// each name first appears in the scene.
		return "level: " + Application.loadedLevelName + "\n" + string.Join("\n", GUI.screen.Select(line => "  " + line))
			+ "\nobjects: " + string.Join(", ", GameObject.scene.GroupBy(g => g.name).Select(n => n.Key + " x" + n.Count())) + "\n";
	}
}

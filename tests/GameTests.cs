// Each test drives the levels that the start builds, with the commands that a user types.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share the static scene, the score statics and PlayerPrefs.txt, which is why the assembly
/// attribute turns off parallel runs; each test starts over through Levels.Start.
/// </summary>
public class GameTests {
	// Pixels a world unit at the game's depth, z 50.
	static readonly float Unit = Screen.height / (100 * (float)Math.Tan(Math.PI / 6));

	static T Find<T> () where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	static List<GameObject> Named (string name) => GameObject.scene.FindAll(g => g.name == name);
	/// <summary>
	/// World x and y become pixels off the screen's centre, and z is dropped; one frame runs, and
	/// its screen is returned.
	/// </summary>
	static string Mouse (Vector3 world) => Levels.Run("mouse " + (Screen.width / 2 + world.x * Unit) + " " + (Screen.height / 2 + world.y * Unit));
	static int Count (string screen, string line) => screen.Split('\n').Count(l => l.Contains(line));

	// Runs frames until the condition holds, ten seconds at the most; returns the last screen.
	static string Until (Func<bool> condition) {
		// Returns "" if the condition already holds. After 600 frames it gives up without failing,
		// so callers assert the condition themselves.
		string screen = "";
		for (int frame = 0; frame < 600 && !condition(); frame++) screen = Levels.Run("wait 0");
		return screen;
	}

	// Whether the ship can stand and shoot there without touching the view's edge, a wall or an enemy, but the one it aims at.
	static bool Clear (Vector3 spot, GameObject target = null) => Math.Abs(spot.x) < 47 && Math.Abs(spot.y) < 25
		&& Named("Wall(Clone)").All(w => w == target || Math.Abs(w.transform.position.x - spot.x) > 9 || Math.Abs(w.transform.position.y - spot.y) > 5)
		&& Named("Enemy(Clone)").All(e => e == target || Vector2.Distance(e.transform.position, spot) > 5);

	// Starts a game from the menu with the mouse in the middle and the multiplier of a new run; Main is built and has not run a frame yet.
	// A calm ship shoots only where a test aims, and so is not hit by its own bullets, and no power-ups come.
	static PlayerController Play (bool calm = false) {
		// Score statics outlast a game, so the multiplier is reset before each new one.
		ScoreManager.ResetScoreMultiplier();
		Levels.Start();
		Levels.Run("mouse 640 360");
		// The click's frame loads Main, so afterwards the scene holds the freshly built level.
		Levels.Run("click Start");
		// Waves are changed before any of Main's scripts has run Start, so even the first wave
		// starts calm.
		if (calm) foreach (WaveManager.Wave wave in Find<WaveManager>().Waves) {
			wave.ShotDelay = 100;
			wave.TimeBetweenPowerups = 1000;
		}
		return Find<PlayerController>();
	}

	// Runs the command, then frames until the ship has fired; returns the new bullets.
	static List<GameObject> NewBullets (string command = "wait 0") {
		// Bullets that existed before are kept by reference and left out. If none is fired within
		// 600 frames the list is empty, and a caller's [0] throws.
		List<GameObject> before = Named("Bullet(Clone)");
		Levels.Run(command);
		Until(() => Named("Bullet(Clone)").Any(b => !before.Contains(b)));
		return Named("Bullet(Clone)").FindAll(b => !before.Contains(b));
	}

	static Vector3 Below (GameObject target) => target.transform.position - new Vector3(0, 4.5f, 0);

	/// <summary>
	/// The centre and four spots toward the corners; Mouse ignores their z.
	/// </summary>
	static readonly Vector3[] Havens = { new Vector3(0, 0, 50), new Vector3(-30, 12, 50), new Vector3(30, 12, 50), new Vector3(-30, -12, 50), new Vector3(30, -12, 50) };

	// Keeps the ship under an enemy that it can shoot from below, the highest, until one dies; tells how many bullets hit that one.
	// While no enemy can be shot, the ship holds its fire and waits in the clear place farthest from the enemies. Then K clears the bullets.
	static int Shoot () {
		Dictionary<GameObject, int> hits = new Dictionary<GameObject, int>();
		GameObject target = null;
		int killed = 0;
		Levels.Run("press 0");
		for (int frame = 0; frame < 1200 && killed == 0; frame++) {
			List<GameObject> shootable = Named("Enemy(Clone)").FindAll(e => Clear(Below(e), e));
			// A target stays chosen while it remains shootable, so the ship does not hop between
			// enemies; otherwise the highest is taken, the last in ascending y.
			target = shootable.Contains(target) ? target : shootable.OrderBy(e => e.transform.position.y).LastOrDefault();
			// Shots come every 0.05 s only while there is a target; a delay of 100 s holds fire.
			foreach (WaveManager.Wave wave in Find<WaveManager>().Waves) wave.ShotDelay = target ? 0.05f : 100;
			if (!target) {
				// Picks the clear haven whose nearest enemy is farthest. With no enemies every
				// distance is 0 and the last clear haven wins; with none clear, the default zero
				// vector sends the ship to the centre.
				Mouse(Havens.Where(h => Clear(h)).OrderBy(h => Named("Enemy(Clone)").Select(e => Vector2.Distance(e.transform.position, h)).DefaultIfEmpty().Min()).LastOrDefault());
				continue;
			}
			// Bullets near the target are taken before the frame; those gone after it count as
			// hits.
			List<GameObject> near = Named("Bullet(Clone)").FindAll(b => Vector2.Distance(b.transform.position, target.transform.position) < 2.5f);
			Mouse(Below(target));
			// A destroyed bullet is false through Object's bool conversion.
			hits[target] = hits.GetValueOrDefault(target) + near.Count(b => !b);
			// When the target dies, the loop ends with its hit count. If it died with no counted
			// hit, killed stays 0 and the search goes on, up to 1200 frames.
			if (!target) killed = hits[target];
		}
		foreach (WaveManager.Wave wave in Find<WaveManager>().Waves) wave.ShotDelay = 100;
		Levels.Run("key K");
		return killed;
	}

	[Fact]
	public void StartMenuShowsTitleSwitchesBackgroundAndLeadsToEachScreen () {
		// The score raised here must be back to 0 once the menu shows.
		ScoreManager.AddToScore(5);
		string menu = Levels.Start();
		Assert.Contains("label \"Just Like Real Life\"", menu);
		Assert.Equal(0, ScoreManager.GetScore());
		Assert.Contains("label \"\" bg2", menu);
		// Each command fails to parse; the reply repeats it, and no frame runs.
		foreach (string bad in new[] { "wait", "mouse 5", "key Foo" }) Assert.Equal("bad command: " + bad, Levels.Run(bad));
		// 66 frames in, the menu background has switched from bg2 to bg1.
		Assert.Contains("label \"\" bg1", Levels.Run("wait 1.1"));
		string shown = "";
		foreach ((string button, string level) in new[] { ("How To Play", "InstructionMenu"), ("Credits", "Credits"), ("High Scores", "HighScore"), ("Start", "Main") }) {
			// Restarting brings the menu back before each button.
			Levels.Start();
			shown = Levels.Run("click " + button);
			Assert.StartsWith("level: " + level, shown);
		}
		// shown comes from the last pair, the frame that loaded Main.
		Assert.Contains("label \"Loading...\"", shown);
		Levels.Start();
		Levels.Run("click Quit");
		Assert.True(Application.quit);
		// quit is static and would stop every later frame loop and console read.
		Application.quit = false;
	}

	[Fact]
	public void HowToPlayLeadsToTheGame () {
		Levels.Start();
		Levels.Run("click How To Play");
		Assert.Contains("button \"Play\"", Levels.Run("wait 0"));
		Assert.StartsWith("level: Main", Levels.Run("click Play"));
	}

	[Fact]
	public void CreditsLeadBackToTheMenu () {
		Levels.Start();
		Levels.Run("click Credits");
		Assert.Contains("button \"Back\"", Levels.Run("wait 0"));
		Assert.StartsWith("level: StartMenu", Levels.Run("click Back"));
	}

	[Fact]
	public void BackgroundScrollsByScrollSpeedEachFrame () {
		Play();
		Levels.Run("wait 0");
		BGScript background = Find<BGScript>();
		float before = background.renderer.material.mainTextureOffset.y;
		Levels.Run("wait 0.5");
		// 0.5 s is 30 frames, and each frame lowers the offset by ScrollSpeed.
		Assert.Equal(before - 30 * background.ScrollSpeed, background.renderer.material.mainTextureOffset.y, 4);
	}

	[Fact]
	public void ShipFollowsTheMouseAndShootsBulletsThatBounceAndDie () {
		PlayerController player = Play();
		Levels.Run("mouse 700 400");
		// The mouse at 60 and 40 pixels right of and above the centre puts the ship 60/Unit and
		// 40/Unit units off it.
		Assert.Equal(60 / Unit, player.transform.position.x, 3);
		Assert.Equal(40 / Unit, player.transform.position.y, 3);
		Levels.Run("mouse 640 360");
		GameObject first = NewBullets()[0];
		Assert.Equal(player.transform.position.y + player.BulletOffset, first.transform.position.y, 3);
		Levels.Run("wait 0");
		Assert.Equal(BulletController.Speed, first.rigidbody.velocity.y);
		((BulletController)player.bulletPrefab.GetComponent(typeof(BulletController))).MaxBounces = 1;
		GameObject second = NewBullets()[0];
		Levels.Run("wait 0.7");
		// After 0.7 s the first bullet has come back off the top wall, while the second, allowed
		// one bounce, is gone.
		Assert.True(first && first.rigidbody.velocity.y < 0);
		Assert.False(second);
		Levels.Run("key K");
		Assert.False(first);
		((Bullet)player.bulletPrefab.GetComponent(typeof(Bullet))).LifeTime = 0.2f;
		GameObject third = NewBullets()[0];
		Levels.Run("wait 0.25");
		Assert.False(third);
	}

	[Fact]
	public void EnemiesComeOneByOneAwayFromTheShipAndDieOfThreeHits () {
		PlayerController player = Play(true);
		WaveManager.Wave wave = Find<WaveManager>().ActiveWave();
		// Just short of the spawn interval nothing has come; Until then waits for the first enemy.
		Levels.Run("wait " + (wave.TimeBetweenEnemies - 0.05f));
		Assert.Empty(Named("Enemy(Clone)"));
		Until(() => Named("Enemy(Clone)").Count > 0);
		GameObject enemy = Assert.Single(Named("Enemy(Clone)"));
		Assert.True(Vector2.Distance(enemy.transform.position, player.transform.position) >= PlayerController.MinSpawnDistance);
		Levels.Run("wait 0");
		Vector3 position = enemy.transform.position, velocity = enemy.rigidbody.velocity;
		// The speed is the velocity's length in x and y.
		Assert.Equal(((EnemyController)enemy.GetComponent(typeof(EnemyController))).MoveSpeed, Vector2.Distance(velocity, new Vector2(0, 0)), 3);
		Levels.Run("wait 0");
		Assert.Equal(position.x + velocity.x * Time.deltaTime, enemy.transform.position.x, 3);
		Assert.Equal(3, Shoot());
		// After the whole wave's time every enemy has spawned, while the killed ones keep the
		// count below the total.
		Levels.Run("wait " + wave.TotalEnemies * wave.TimeBetweenEnemies);
		Assert.Equal(wave.TotalEnemies, WaveManager.EnemiesSpawned);
		Assert.True(Named("Enemy(Clone)").Count < wave.TotalEnemies);
	}

	[Fact]
	public void TouchingAnEnemyAWallOrABulletCostsALifeUntilTheGameIsOver () {
		PlayerController player = Play(true);
		Until(() => Named("Enemy(Clone)").Count > 0);
		// Moving the mouse onto the enemy moves the ship into it in the same frame.
		string screen = Mouse(Named("Enemy(Clone)")[0].transform.position);
		Assert.Equal(2, player.Lives);
		Assert.Equal(8, PlayerController.Health);
		Assert.Equal(PlayerController.State.Respawning, player.CurrentState);
		Assert.Equal(Color.red, player.renderer.material.GetColor("_TintColor"));
		Assert.Single(Named("Explosion2(Clone)"));
		Assert.Equal(2, Count(screen, "texture heart"));
		Assert.Equal(2, Count(screen, "label heart_full"));
		Levels.Run("press 0");
		Assert.Equal(PlayerController.State.Alive, player.CurrentState);
		player.TimeBeforeRespawn = 0.5f;
		// The top pixel row puts the ship on the view's top edge, overlapping the top wall.
		Levels.Run("mouse 640 720");
		Assert.Equal(1, player.Lives);
		Levels.Run("wait 0.6");
		Assert.Equal(PlayerController.State.Alive, player.CurrentState);
		Levels.Run("mouse 640 360");
		// With fast fire, the ship's own bullets bounce back and take the remaining lives.
		player.WaveManager.ActiveWave().ShotDelay = 0.05f;
		Until(() => player.Lives == 0);
		screen = Levels.Run("wait 0");
		Assert.Equal(0, player.transform.localScale.x);
		Assert.Single(Named("Explosion(Clone)"));
		Assert.Contains("label \"Score: 0\" @ 578,360", screen);
		Assert.Equal(0, Count(screen, "texture heart"));
		// The level is still Main after GameOverDelay, and HighScore comes within one more second.
		Assert.StartsWith("level: Main", Levels.Run("wait " + player.GameOverDelay));
		Assert.StartsWith("level: HighScore", Levels.Run("wait 1"));
	}

	[Fact]
	public void AfterAGameTheScoreIsSavedUnderTheTypedNameInItsPlace () {
		// Ten entries: Ada with 30, then Cy with 0 in places 1 to 9.
		File.WriteAllLines("PlayerPrefs.txt", new[] { "HighScoreName0\tAda", "HighScore0\t30" }.Concat(Enumerable.Range(1, 9).SelectMany(i => new[] { "HighScoreName" + i + "\tCy", "HighScore" + i + "\t0" })));
		PlayerController player = Play(true);
		// With one life, touching the top wall after one kill ends the game at a score of 10.
		player.Lives = 1;
		Shoot();
		Levels.Run("mouse 640 720");
		Until(() => Application.loadedLevelName == "HighScore");
		// The typed text fills the name field on the next frame.
		Assert.Contains("label \"Your Score: 10\"", Levels.Run("type Bob"));
		Levels.Run("click Enter");
		string table = Levels.Run("wait 0");
		Assert.DoesNotContain("textfield", table);
		Assert.Contains("label \"1. Ada 30\"", table);
		Assert.Contains("label \"2. Bob 10\"", table);
		// Bob takes place 2 and pushes one Cy out of the ten.
		Assert.Equal(8, Count(table, ". Cy 0\""));
		// A separate run of the console program reads the same PlayerPrefs.txt in the working
		// folder, so the entry must have been written to the file.
		Process run = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true });
		run.StandardInput.WriteLine("click High Scores");
		run.StandardInput.WriteLine("wait 0");
		run.StandardInput.Close();
		Assert.Contains("label \"2. Bob 10\"", run.StandardOutput.ReadToEnd());
	}

	[Fact]
	public void HighScoresFromTheMenuShowTheTableWithoutANameField () {
		File.WriteAllLines("PlayerPrefs.txt", new[] { "HighScoreName0\tAda", "HighScore0\t30" });
		Levels.Start();
		Levels.Run("click High Scores");
		string table = Levels.Run("wait 0");
		Assert.Contains("label \"1. Ada 30\"", table);
		Assert.DoesNotContain("textfield", table);
		Assert.StartsWith("level: StartMenu", Levels.Run("click Back"));
		// Coming from the menu leaves no name entered.
		Assert.False(HighScoreScreen.HasEnteredName);
	}

	[Fact]
	public void KillsAddPointsTimesAMultiplierThatRisesAndFallsBackWithALife () {
		Play(true);
		string screen = "";
		for (int kill = 1; kill <= ScoreManager.EnemiesPerMultiplier; kill++) {
			Shoot();
			screen = Levels.Run("wait 0");
			Assert.Contains("label \"Score: " + 10 * kill + "\"", screen);
		}
		// After EnemiesPerMultiplier kills, the multiplier label reads x 2 in green.
		Assert.Contains(screen.Split('\n'), line => line.Contains("label \"x 2\" @ 640,260,") && line.EndsWith(Color.green.ToString()));
		Shoot();
		Assert.Contains("label \"Score: 70\"", Levels.Run("wait 0"));
		// Losing a life to the top wall drops it back to x 1, shown in red.
		Levels.Run("mouse 640 720");
		Assert.Contains(Levels.Run("wait 0").Split('\n'), line => line.Contains("label \"x 1\" @ 640,260,") && line.EndsWith(Color.red.ToString()));
	}

	[Fact]
	public void ClearingAWaveBringsTheNextWithNewWallsAndTheLastWaveStays () {
		PlayerController player = Play(true);
		WaveManager waves = Find<WaveManager>();
		// Two waves of one enemy each; the first spawns slowly, so one Shoot clears it.
		waves.Waves = waves.Waves.Take(2).ToArray();
		waves.Waves[0].TimeBetweenEnemies = 5;
		waves.Waves[0].TotalEnemies = waves.Waves[1].TotalEnemies = 1;
		Assert.Contains("label \"Wave 1\"", Levels.Run("wait 0"));
		List<GameObject> walls = Named("Wall(Clone)");
		Shoot();
		Assert.Contains("label \"Wave 2\"", Levels.Run("wait 0"));
		Levels.Run("wait " + waves.NewWaveGuiDelay);
		Assert.Equal(1, waves.CurrentWaveIndex);
		Assert.All(walls, wall => Assert.False(wall));
		// NumWalls was set from the original 10 enemies, 10/5+1 = 3, and lowering TotalEnemies
		// does not change it.
		Assert.Equal(waves.Waves[1].NumWalls, Named("Wall(Clone)").Count);
		Assert.All(Named("Wall(Clone)"), wall => Assert.True(Vector2.Distance(wall.transform.position, player.transform.position) >= PlayerController.MinSpawnDistance));
		// Scripts' exceptions are printed by the message dispatch, so the console is captured to
		// show that clearing the last wave throws none and stays on it.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		Shoot();
		Levels.Run("wait " + (waves.NewWaveGuiDelay + 1));
		Console.SetOut(console);
		Assert.Equal(1, waves.CurrentWaveIndex);
		Assert.DoesNotContain("Exception", printed.ToString());
	}

	[Fact]
	public void TheSecondShipsBulletsPassThroughPhaseWallsThatTheFirstsBounceOff () {
		PlayerController player;
		GameObject wall;
		// Walls are placed anew in each game, so games restart until one wall has a clear spot
		// below it.
		do {
			player = Play();
			Levels.Run("wait 0");
			wall = Named("Wall(Clone)").Find(w => Clear(Below(w), w));
		} while (!wall);
		Levels.Run("press 1");
		Assert.Equal(PlayerController.ShipType.Two, player.CurrentShipType);
		Mouse(Below(wall));
		GameObject phase = NewBullets()[0];
		// The second bullet is fired after another press of 1 and is expected to bounce off the
		// same wall.
		GameObject bounce = NewBullets("press 1")[0];
		Levels.Run("wait 0");
		Levels.Run("wait 0");
		// Two frames on, the first bullet is past the wall and still rising, and the second has
		// turned down.
		Assert.True(phase.transform.position.y > wall.transform.position.y && phase.rigidbody.velocity.y > 0);
		Assert.True(bounce && bounce.rigidbody.velocity.y < 0);
	}

	[Fact]
	public void APowerUpGivesTheScattershotForAWhile () {
		PlayerController player = Play(true);
		player.WaveManager.ActiveWave().TimeBetweenPowerups = 1;
		// Power-ups now come every second; a clear one keeps the ship off walls and enemies when
		// it goes there.
		Until(() => Named("PowerUp(Clone)").Any(p => Clear(p.transform.position)));
		GameObject powerUp = Named("PowerUp(Clone)").Find(p => Clear(p.transform.position));
		Vector3 at = powerUp.transform.position;
		Levels.Run("press 0");
		// Aiming at where the power-up will be on the next frame makes the ship meet it.
		Mouse(at + powerUp.rigidbody.velocity * Time.deltaTime);
		Assert.True(powerUp.transform.position.x != at.x || powerUp.transform.position.y != at.y);
		Assert.Equal(PlayerController.State.PoweredUp, player.CurrentState);
		Assert.Equal(Color.yellow, player.renderer.material.GetColor("_TintColor"));
		player.WaveManager.ActiveWave().ShotDelay = 0.5f;
		List<GameObject> ring = NewBullets();
		Assert.Equal(PowerupSpawner.NumScattershots, ring.Count);
		// The ring's bullets all start BulletOffset from the ship.
		Assert.All(ring, b => Assert.Equal(player.BulletOffset, Vector2.Distance(b.transform.position, player.transform.position), 3));
		// After PowerupDuration less CooldownPeriod, shooting is back to one bullet.
		Levels.Run("wait " + (PowerupSpawner.PowerupDuration - PowerupSpawner.CooldownPeriod));
		Assert.Single(NewBullets());
		HashSet<Color> colors = new HashSet<Color>();
		// Until the state returns to Alive, the tint flashes between white and yellow, and it ends
		// white.
		Until(() => {
			if (player.CurrentState == PlayerController.State.Alive) return true;
			colors.Add(player.renderer.material.GetColor("_TintColor"));
			return false;
		});
		Assert.Equal(new HashSet<Color> { Color.white, Color.yellow }, colors);
		Assert.Equal(Color.white, player.renderer.material.GetColor("_TintColor"));
	}
}

/*
 * Drives the player ship. It follows the mouse and fires on a timer set by the active wave. It
 * moves between Alive, Respawning and PoweredUp states, loses lives on contact, and loads the high
 * score scene after the last life. PowerupSpawner.ActivePowerUp, a static it shares with
 * PowerupSpawner, decides the firing pattern and whether contacts are ignored. ScoreManager gets
 * its multiplier reset on each death and its GameIsOver flag from here.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {
	public static float MinSpawnDistance=30f;
	public enum State {Alive=0,Respawning=1,PoweredUp=2};
	public enum ShipType {One, Two};
	public ScoreManager MyScoreManager;
	public WaveManager WaveManager;
	public Camera cameraToProjectwith;
	public GameObject bulletPrefab;
	public State CurrentState;
	public ShipType CurrentShipType;
	public PowerupSpawner PowerUpSpawner;
	public GameObject ExplosionPrefab;
	public GameObject Explosion2Prefab;
	public List<AudioClip> DeathSounds;
	public Texture HeartTex;
	public float RotationAmount = 0.05f;
	public float Lives = 3;
	public static int MaxHealth = 3;
	public static int Health;
	public float HitCooldown = 1f;
	public float TakeDamageCountdown;
	public bool HasHomingMissiles;
	private float RespawnTimer = 0f;
	public float TimeBeforeRespawn = 200f;
	private float ShotTimer;
	public float BulletOffset = 2.5f;
	public float GameOverDelay = 3.5f;
	private float GameOverTimer = -1f;
	private bool IsColliding=false;


	private float PowerupTimer=0f;
	private float FlashTimer =0f;
	private float FlashDelay=0.5f;
	private float ScattershotTimer=0f;
	// Use this for initialization
	void Start () {
		CurrentState = State.Alive;
		RespawnTimer = 0;
		// Health is four per life, so 3 lives give 12.
		Health = (int)Lives * 4;
		CurrentShipType = ShipType.One;

		PowerupTimer = 0;
		// Clears the static power-up left over from a previous play of the scene.
		PowerUpSpawner.ActivatePowerup(PowerupSpawner.PowerUpType.None);
		Screen.showCursor = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!IsColliding) {
						Vector3 mousepos = Input.mousePosition;
						// Depth 50 puts the ship on the same plane the spawners project onto.
						mousepos.z = 50f;
						Vector3 camerapos = cameraToProjectwith.ScreenToWorldPoint (mousepos);
						transform.position = camerapos;
				
				}

		RotateShip ();

		DoGameOver ();

		TakeDamageCountdown -= Time.deltaTime;

		if (Input.GetMouseButtonDown (1)) {
			SwapShipType ();
				}

		switch (CurrentState) {
		case State.Alive:
			ShootBullets ();
			break;
		
		case State.Respawning:
			RespawnTimer += Time.deltaTime;
			// TimeBeforeRespawn is counted in seconds, so the ship waits 200 seconds unless the
			// player left-clicks sooner.
			if (RespawnTimer >= TimeBeforeRespawn || Input.GetMouseButtonDown (0)) {
				SetState (State.Alive);
				RespawnTimer = 0;
			}
			break;
		
		case State.PoweredUp:
			PowerupTimer += Time.deltaTime;
			ShootBullets ();
			// With PowerupDuration 5 and CooldownPeriod 3, this phase begins 2 seconds in. From
			// then on the tint flips every FlashDelay (0.5 s), and the active power-up is cleared,
			// so shots go back to single bullets. At 5 seconds the state returns to Alive.
			if (PowerupTimer >= PowerupSpawner.PowerupDuration - PowerupSpawner.CooldownPeriod) {
				if (FlashTimer >= FlashDelay) {
					SwapShipColor ();
					FlashTimer = 0;
				}
				FlashTimer += Time.deltaTime;
				PowerUpSpawner.ActivatePowerup (PowerupSpawner.PowerUpType.None);
				if (PowerupTimer >= PowerupSpawner.PowerupDuration) {
					SetState (State.Alive);
					PowerupTimer = 0;
				}
			}
			break;
		
		default:
			break;
		}
	}
	
	void ShootBullets()
	{
		// ShotTimer grows by deltaTime at the end of every call, so the wave's ShotDelay is a time
		// in seconds between shots.
		if (ShotTimer >= WaveManager.ActiveWave().ShotDelay) {
			ShotTimer = 0;
			Vector3 BulletPos = transform.position;
			switch (PowerupSpawner.ActivePowerUp)
			{
			case PowerupSpawner.PowerUpType.None:
				BulletPos.y += BulletOffset;
				GameObject bulletGO = Instantiate (bulletPrefab, BulletPos, Quaternion.identity) as GameObject;
				BulletController bullet = (bulletGO.GetComponent ("BulletController")) as BulletController;
				bullet.Velocity = new Vector3 (0f, BulletController.Speed, 0f);
				if (CurrentShipType == ShipType.Two) bullet.SetPhaseType (BulletController.BulletType.Phase);
				break;
				
			case PowerupSpawner.PowerUpType.Scattershot:
				Vector3 BulletDirection = new Vector3 (0, 1, 0);
				// 360 / NumScattershots is integer division. With 10 shots, each bullet is 36
				// degrees apart, starting straight up.
				float Angleincrement = 360 / PowerupSpawner.NumScattershots;
				for (int i = 0; i < PowerupSpawner.NumScattershots; i++) {
					Quaternion BulletRotation = Quaternion.AngleAxis (Angleincrement * i, Vector3.forward);
					Vector3 RotatedBulletDirection = BulletRotation * Vector3.up;
					// Each bullet is placed BulletOffset units out along its own direction, away
					// from the ship's center.
					BulletPos = transform.position + RotatedBulletDirection * BulletOffset;
					GameObject BulletGO = Instantiate (bulletPrefab, BulletPos, Quaternion.identity) as GameObject;
					BulletController scatterBullet = (BulletGO.GetComponent ("BulletController")) as BulletController;
					scatterBullet.Velocity = RotatedBulletDirection * BulletController.Speed;
					if (CurrentShipType == ShipType.Two) scatterBullet.SetPhaseType (BulletController.BulletType.Phase);
				}
				// This grows only on frames that fire, by that frame's deltaTime.
				ScattershotTimer+=Time.deltaTime;
				if(ScattershotTimer>=5.5f)
				{SetState (State.Alive);
				ScattershotTimer=0;
				}
				break;
				
			default:
				break;
				
				
			}
		
				}
				ShotTimer += Time.deltaTime;
	}
	
	void OnTriggerEnter(Collider other)
	{

		// Respawning and PoweredUp ships ignore all trigger contacts.
		if (CurrentState != State.Alive) {
			return;
				}
		
		// While scattershot is active the ship cannot die here. Bullets it touches are removed,
		// and nothing else has any effect.
		if (PowerupSpawner.ActivePowerUp == PowerupSpawner.PowerUpType.Scattershot) {
						//If the player has the scattershot, do nothing but delete bullets
						if (other.gameObject.name == "Bullet(Clone)") {
								Destroy (other.gameObject);
						}
						return;
				}
		
		if (other.gameObject.name == "PowerUp(Clone)") {
			SetState(State.PoweredUp);
			PowerUpSpawner.ActivatePowerup( PowerupSpawner.PowerUpType.Scattershot);
			Destroy(other.gameObject);
				}
		
		if (other.gameObject.name == "Enemy(Clone)" || other.gameObject.name == "Wall(Clone)" || other.gameObject.name == "Wall") {
			Kill();
				} else if (other.gameObject.name == "Bullet(Clone)") {
			// A bullet touching the ship kills the ship and destroys the bullet too.
			Kill ();
			(other.gameObject.GetComponent ("BulletController") as BulletController).Kill ();
				}
	}
	
	void Kill()
	{
		Lives--;
		Health = (int)Lives * 4;
		ScoreManager.ResetScoreMultiplier ();
		// Passing through Alive first takes a PoweredUp ship out of that state. The ship then ends
		// up Respawning, red, with lives left, or Alive when none remain.
		SetState (State.Alive);
		PowerUpSpawner.ActivatePowerup(PowerupSpawner.PowerUpType.None);
		// Plays one randomly chosen death sound at the camera. Random.Range with int bounds
		// excludes the upper bound, so any index is valid.
		AudioSource.PlayClipAtPoint(DeathSounds[Random.Range(0,DeathSounds.Count)], Camera.mainCamera.transform.position);
		if (Lives >= 1) {
			SetState (State.Respawning);
			Instantiate (Explosion2Prefab, transform.position, Quaternion.identity);
		} else {
		//Hide the ship
			transform.localScale = new Vector3 (0f, 0f, 0f);
			// The final explosion is placed 5 units in front of the camera, not at the ship.
			Instantiate(ExplosionPrefab,Camera.mainCamera.transform.position+new Vector3(0,0,5), Quaternion.identity);
		}
	}
	
	public void GetHit()
	{
		if (CurrentState == State.Alive) {
			Kill ();
			TakeDamageCountdown = HitCooldown;
		}
	}
	
	void SetState(State newState)
	{
		// Re-entering the current state is skipped, so the tint is only changed on an actual
		// transition.
		if (newState == CurrentState) {
			return;
				}
		
		switch (newState) {
		case State.Alive:
			renderer.material.SetColor("_TintColor",Color.white);
			break;
		case State.Respawning:
			renderer.material.SetColor("_TintColor",Color.red);
			break;
		case State.PoweredUp:
			renderer.material.SetColor("_TintColor",Color.yellow);
			break;
		default:
			break;	
		}
		CurrentState = newState;
	}
	
	void SwapShipType()
	{
		if (CurrentShipType == ShipType.One) {
			CurrentShipType = ShipType.Two;
		} else {
			CurrentShipType = ShipType.One;
		}
		
	}
	
	void RotateShip()
	{
		// A new random fraction each frame gives the spin an uneven speed, up to RotationAmount
		// per axis.
		float randomMod = Random.Range (0f, 1f);
		transform.RotateAroundLocal (Vector3.forward, RotationAmount * randomMod);
		transform.RotateAroundLocal (Vector3.up, RotationAmount * randomMod);
	}

	void SwapShipColor()
	{
		if (CurrentState == State.PoweredUp) {
			// Toggles between yellow and white only while PoweredUp.
			if(renderer.material.GetColor("_TintColor") == Color.yellow) {
				renderer.material.SetColor("_TintColor",Color.white);
			}
			else {
				renderer.material.SetColor("_TintColor",Color.yellow);
			}
		}
	}
	
	void DoGameOver()
	{
		// ScoreManager uses this flag to move the score label to mid-screen.
		MyScoreManager.GameIsOver = Lives <= 0;
		if (Lives <= 0) {
			// GameOverTimer starts at -1, so with GameOverDelay 3.5 the HighScore scene loads
			// about 4.5 seconds after the last life is lost.
			GameOverTimer+=Time.deltaTime;
			if(GameOverTimer>=GameOverDelay){
			Application.LoadLevel("HighScore");
			Destroy(this.gameObject);
						}
				}
		
	}
	
	void OnGUI()
	{

		int offsetright =40;
		if (Lives >= 1) {
			// Each heart shares the same corner, but its rect is wider by 40 per life. ScaleToFit
			// keeps the texture 40 tall and centers it, so the hearts land side by side.
			GUI.DrawTexture (new Rect (offsetright, offsetright, 40f, 40f), HeartTex, ScaleMode.ScaleToFit, true, 1.0f);
				}
		
		if (Lives >= 2) {
			GUI.DrawTexture(new Rect (offsetright,offsetright,40+offsetright,40f), HeartTex, ScaleMode.ScaleToFit,true,1.0f);
				}
		
		if (Lives >= 3) {
			GUI.DrawTexture (new Rect (offsetright, offsetright, 40 + offsetright + offsetright, 40f), HeartTex, ScaleMode.ScaleToFit, true, 1.0f);
				}
	}
	}

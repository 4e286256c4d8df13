/*
 * Spawns a drifting power-up pickup every TimeBetweenPowerups seconds of the active wave. It also
 * holds the static ActivePowerUp and timing constants that PlayerController reads and sets through
 * ActivatePowerup.
 */
using UnityEngine;

public class PowerupSpawner : MonoBehaviour {
	
	public enum PowerUpType {None,Scattershot}
	public static float PowerupDuration = 5.0f;
	public static float CooldownPeriod = 3.0f;
	public static int NumScattershots = 10;
	public static PowerupSpawner.PowerUpType ActivePowerUp;
	public GameObject PowerUpPrefab;
	public float MoveSpeed = 25f;
	public WaveManager WaveManager;
	private float TimeSincePowerup;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		TimeSincePowerup += Time.deltaTime;
		if (TimeSincePowerup >= WaveManager.ActiveWave().TimeBetweenPowerups) {
			SpawnPowerup ();
		}
	
	}
	
	public void SpawnPowerup()
	{
		// Unlike enemies, pickups may appear anywhere on the screen, including the edges.
		float x = Random.Range (0f, 1f)*Screen.width;
		float y = Random.Range (0f, 1f)*Screen.height;
		Vector3 Pos = new Vector3(x,y,50f);
		
		GameObject powerup = Instantiate (PowerUpPrefab, Camera.mainCamera.ScreenToWorldPoint(Pos), Quaternion.identity) as GameObject;
		
		// Both velocity parts lie between 0 and MoveSpeed, so pickups only ever drift up and to
		// the right.
		float dx = Random.Range (0f,1f)*MoveSpeed;
		float dy = Random.Range (0f,1f)*MoveSpeed;
		powerup.rigidbody.velocity = new Vector3(dx,dy,0);
		
		TimeSincePowerup = 0;
	}
	
	public void ActivatePowerup(PowerUpType type)
	{
		ActivePowerUp = type;
		// Only switching to Scattershot plays this object's sound. Clearing the power-up is
		// silent.
		if (type == PowerUpType.Scattershot) {
						audio.Play ();
				}
	}
}

/*
 * Each frame, spawns one enemy whenever the active wave still has enemies left to place and its
 * spacing time has passed, then counts it in WaveManager.EnemiesSpawned. Positions are picked at
 * random on screen and re-rolled while too close to the player.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {
	
	private float TimeSinceEnemy = 0f;
	public WaveManager WaveManager;
	public Camera CameraToProjectwith;
	public GameObject EnemyPrefab;
	public PlayerController Player;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (WaveManager.EnemiesSpawned < WaveManager.ActiveWave ().TotalEnemies && TimeSinceEnemy >= WaveManager.ActiveWave ().TimeBetweenEnemies) {
			Vector3 RandomPos;
			Vector3 ActualPosition;
			do {
				// Ranges of 0.1 to 0.9 keep spawns out of the outer 10% of each screen edge. The
				// depth of 50 matches the plane the player's mouse position is projected onto.
				float x = Random.Range(0.1f,0.9f)*Screen.width;
				float y = Random.Range(0.1f,0.9f)*Screen.height;
				
				RandomPos = new Vector3(x,y,50f);
				ActualPosition = Camera.mainCamera.ScreenToWorldPoint(RandomPos);
			}
		
		while (IsNearPlayer(ActualPosition));
			
			float rotationamount = Random.Range(0,360);
			
			Instantiate( EnemyPrefab,ActualPosition,Quaternion.AngleAxis(rotationamount,Vector3.forward));
			TimeSinceEnemy = 0;
			WaveManager.EnemiesSpawned++;
		}
		TimeSinceEnemy += Time.deltaTime; 
	}
	
	/// <summary>
	/// Taking a Vector2 drops z, so only the x/y distance counts.
	/// </summary>
	bool IsNearPlayer(Vector2 vec)
	{
		return Vector2.Distance(vec,Player.transform.position)<PlayerController.MinSpawnDistance;
	}
}

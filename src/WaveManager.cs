/*
 * Runs the waves in order and counts kills through the static KillEnemy. Once the current wave's
 * TotalEnemies are killed, it plays a sound and waits NewWaveGuiDelay seconds while OnGUI
 * announces the next wave. It then advances the index, resets both counters and rebuilds the
 * walls. At start it places the first wave's walls and shows that wave's banner for the same
 * delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour {
	public Wave[] Waves;
	public int CurrentWaveIndex;
	public float NewWaveGuiDelay = 2.5f;
	private float NewWaveGUITimer;
	private List<GameObject> Walls;
	public GUISkin gSkin;
	public GameObject WallPrefab;
	public PlayerController Player;
	private bool FirstWave;
	
	private static int EnemiesKilled;
	
	public static int EnemiesSpawned;
	
	private bool NeedToPlayNewWaveSound = true;
	
	// Use this for initialization
	void Start () {
		EnemiesKilled = 0;
		EnemiesSpawned = 0;
		FirstWave = true;
		Walls = new List<GameObject>();
		SwapWalls();
	}
	
	// Update is called once per frame
	void Update () {
		// The last wave never advances, because the index must stay below Waves.Length - 1; a
		// TotalEnemies of -1 is already met with zero kills.
		if(CurrentWaveIndex < Waves.Length - 1 && EnemiesKilled >= ActiveWave().TotalEnemies){
			NewWaveGUITimer += Time.deltaTime;
			if(NeedToPlayNewWaveSound){
				NeedToPlayNewWaveSound = false;
				audio.Play();
			}
			if(NewWaveGUITimer >= NewWaveGuiDelay){
				EnemiesKilled = 0;
				EnemiesSpawned = 0;
				NewWaveGUITimer = 0f;
				CurrentWaveIndex++;
				SwapWalls();
				NeedToPlayNewWaveSound = true;
			}
		}else if(FirstWave){
			NewWaveGUITimer += Time.deltaTime;
			if(NewWaveGUITimer >= NewWaveGuiDelay){
				FirstWave = false;
				NewWaveGUITimer = 0f;
			}
		}
	}
	
	void OnGUI() {
		if(gSkin){
			GUI.skin = gSkin;
		}else{
			Debug.Log("GUI Skin object missing!");
		}
		// During the first banner the current wave number, counting from one, is shown; otherwise
		// the timer belongs to a transition, so the upcoming wave, index plus two, is shown.
		if(NewWaveGUITimer > 0f){
			float Width = 500;
			if(FirstWave){
				GUI.Label(new Rect(Screen.width/2 -  Width / 2f, Screen.height/2, Width, 100), "Wave " + (CurrentWaveIndex+1), "label");		
			}else{
				GUI.Label(new Rect(Screen.width/2 -  Width / 2f, Screen.height/2, Width, 100), "Wave " + (CurrentWaveIndex+2), "label");		
			}
		}
	}
	
	private void SwapWalls(){
		foreach(GameObject wall in Walls){
			Destroy(wall);
		}
		
		for (int i = 0; i < ActiveWave().NumWalls; i++) {
			float PosX;
			float PosY;
			float Rotation;
			
			Vector3 ScreenPos;
			Vector3 Pos;
			
			// Each position is drawn within the middle 80% of the screen at a depth of 50 from the
			// camera, and it is redrawn until it lies at least MinSpawnDistance from the player.
			do{
			
			PosX = Random.Range(0.1f, 0.9f) * Screen.width;
			PosY = Random.Range(0.1f, 0.9f) * Screen.height;
			
			ScreenPos = new Vector3(PosX, PosY, 50);
			Pos = Camera.mainCamera.ScreenToWorldPoint(ScreenPos);
			
			}while(IsNearPlayer(Pos));
			
			Rotation = Random.Range(0, 360);
			
			GameObject Wall = Instantiate(WallPrefab, Pos, Quaternion.AngleAxis(Rotation, Vector3.forward)) as GameObject;
			Walls.Add(Wall);
		}
	}
	
	public Wave ActiveWave(){
		return Waves[CurrentWaveIndex];
	}
	
	public static void KillEnemy(){
		EnemiesKilled += 1;
	}
	
	private bool IsNearPlayer(Vector2 vec){
		return Vector2.Distance(vec, Player.transform.position) < PlayerController.MinSpawnDistance;
	}
	
	[System.Serializable]
	public class Wave{
		public float TimeBetweenEnemies = 1f;
		public float ShotDelay = 0.05f; 
		public int TotalEnemies = -1;
		public float TimeBetweenPowerups = 10f;
		public int NumWalls = 2;
	}
}

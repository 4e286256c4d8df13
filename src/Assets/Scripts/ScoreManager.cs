/*
 * Keeps the score, the multiplier and the kill counter as statics, so any code can add points
 * without a reference. It draws the score and an "x N" multiplier label. Update polls the
 * multiplier each frame. When the value changes, it plays a sound and shows the label enlarged at
 * the middle of the screen for one second, green for a rise and red for a reset to 1.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

	private static int Score;
	private static int ScoreMultiplier = 1;
	public static int EnemyKillCounter;
	public static int EnemiesPerMultiplier = 5;
	public GUIStyle guiSkin;
	public bool GameIsOver;
	private float TimeSinceMultiplierChange = -1f;
	private int PrevScoreMultiplier = 1;
	public int ScoreUIWidth = 250;
	private float MultiplierGuiScale = 1f;
	private float Counter = 0;

	private Vector2 MultiplierPos;
	private Color MultiplierGuiColor;
	// Use this for initialization
	void Start () {
		GameIsOver = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (TimeSinceMultiplierChange > 0f) {
			TimeSinceMultiplierChange -= Time.deltaTime;
			// The scale rises by 1 every frame, not per second, so the label grows faster at
			// higher frame rates during the one-second pop.
			MultiplierGuiScale++;
				}
		else
		{
			MultiplierGuiScale = 1f;
			MultiplierPos = new Vector2(Screen.width-80,20);
			MultiplierGuiColor = Color.white;
		}
		
		// Changes are found by comparing against the last seen value, so both a rise and a reset
		// trigger the pop.
		if(PrevScoreMultiplier!=GetScoreMultiplier())
		{
			audio.Play();
			PrevScoreMultiplier = GetScoreMultiplier();
			TimeSinceMultiplierChange = 1f;
			MultiplierPos = new Vector2(Screen.width/2, Screen.height/2-100);
			if(GetScoreMultiplier() == 1)
			{
				MultiplierGuiColor = Color.red;
			}
			else
			{
				MultiplierGuiColor = Color.green;
			}
				}

				}



	
	void OnGUI()
	{
		if (!GameIsOver) {
						GUI.Label (new Rect (Screen.width / 2 - ScoreUIWidth / 4, 20, ScoreUIWidth, 50), "Score: " + Score, guiSkin);
				} else {
			// After game over the score moves from the top of the screen to its vertical middle.
			GUI.Label (new Rect (Screen.width / 2 - ScoreUIWidth / 4, Screen.height / 2, ScoreUIWidth, 50), "Score: " + Score, guiSkin);
		}

		GUI.color = MultiplierGuiColor;
		GUI.Label (new Rect (MultiplierPos.x, MultiplierPos.y, ScoreUIWidth * MultiplierGuiScale, 50 * MultiplierGuiScale), "x " + ScoreMultiplier, guiSkin);
	}
	
	public static void AddToScore(int add)
	{
		// Points are scaled by the multiplier in effect before this kill is counted. At multiplier
		// 2, adding 10 gives 20.
		Score += add*ScoreMultiplier;
		AddEnemyKilled ();
	
	}
	
	public static int GetScore()
	{
		return Score;
	}
	
	public static void ResetScore()
	{
		Score = 0;
	}
	
	public static int GetScoreMultiplier()
	{
		return ScoreMultiplier;
	}
	
	public static void ResetScoreMultiplier()
	{
		ScoreMultiplier = 1;
		EnemyKillCounter = 0;
	}
	
	static void AddEnemyKilled()
	{
		EnemyKillCounter++;
		// The kills needed grow with the multiplier. The first 5 kills raise it to 2, then 10 more
		// raise it to 3, then 15 more raise it to 4.
		if (EnemyKillCounter >= EnemiesPerMultiplier*ScoreMultiplier) {
			ScoreMultiplier++;
			EnemyKillCounter = 0;
				}
		
	}
}

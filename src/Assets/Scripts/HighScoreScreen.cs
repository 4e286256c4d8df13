/*
 * Shows the player's score with a name field and lists up to ten saved high scores, slot i kept in
 * PlayerPrefs as "HighScoreName" + i and "HighScore" + i. The static HasEnteredName hides the form
 * after Enter, so one visit saves one score, and Back clears it before loading StartMenu.
 */
using UnityEngine;

public class HighScoreScreen : MonoBehaviour {
	
	public GUISkin gSkin;
	public static bool HasEnteredName;
	private string PlayerName = "";

	// Use this for initialization
	void Start () {
		Screen.showCursor = true;
	}
	
	void  OnGUI  (){
		GUI.skin  = gSkin;
		
		if (!HasEnteredName) {
			GUI.Label(new Rect(Screen.width/2 - 250, 50, 500, 70), "Your Score: " + ScoreManager.GetScore(), "label");
			PlayerName = GUI.TextField(new Rect(Screen.width/2 - 250, 130, 340, 50), PlayerName);
			if (GUI.Button(new Rect(Screen.width/2 + 110, 130, 140, 50), "Enter")) {
				AddHighScore(PlayerName, ScoreManager.GetScore());
				HasEnteredName = true;
			}
		}
		
		for (int i = 0; i < 10 && PlayerPrefs.HasKey("HighScore" + i); i++) {
			GUI.Label(new Rect(Screen.width/2 - 250, 200 + i * 40, 500, 40), (i + 1) + ". " + PlayerPrefs.GetString("HighScoreName" + i) + " " + PlayerPrefs.GetInt("HighScore" + i), "label");
		}
		
		if (GUI.Button(new Rect( Screen.width/2+100, Screen.height - 120, 140, 70), "Back")) {
			HasEnteredName = false;
			Application.LoadLevel("StartMenu");
		}
	}
	
	// Puts the score in its place, highest first, moving the lower ones down; the last falls off the table.
	void AddHighScore(string Name, int Score){
		// Name and Score carry the displaced entry downward. With 90 and 70 stored, entering 80
		// passes slot 0, takes slot 1, and carries 70 into empty slot 2. The null name read from
		// that empty slot then stops the loop.
		for (int i = 0; i < 10 && Name != null; i++) {
			if (!PlayerPrefs.HasKey("HighScore" + i) || Score > PlayerPrefs.GetInt("HighScore" + i)) {
				string OldName = PlayerPrefs.HasKey("HighScore" + i) ? PlayerPrefs.GetString("HighScoreName" + i) : null;
				int OldScore = PlayerPrefs.GetInt("HighScore" + i);
				PlayerPrefs.SetString("HighScoreName" + i, Name);
				PlayerPrefs.SetInt("HighScore" + i, Score);
				Name = OldName;
				Score = OldScore;
			}
		}
	}
}

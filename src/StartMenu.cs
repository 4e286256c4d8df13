/*
 * Shows the title screen, whose background alternates between two textures every
 * TimeBetweenSwitches seconds. It also draws a title and buttons that load the instruction, main,
 * credits or high score scene, or quit. Starting the scene shows the cursor and resets the score.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {
	public GUISkin gSkin;
	public Texture2D bg1;
	public Texture2D bg2;
	
	private bool isLoading;

	public float TimeBetweenSwitches = 1f;
	private float SwitchTimer;
	private bool DoSwitch;
	
	void Start(){
		Screen.showCursor = true;
		ScoreManager.ResetScore();
	}
	
	void Update(){
		SwitchTimer += Time.deltaTime;
		if(SwitchTimer >= TimeBetweenSwitches){
			SwitchTimer = 0;
			DoSwitch = !DoSwitch;
		}
	}
	
	void OnGUI() {
		if(gSkin){
			GUI.skin = gSkin;
		}else{
			Debug.Log("StartMenuGUI: GUI Skin object missing!");
		}
		
		GUIStyle BackgroundStyle = new GUIStyle();
		BackgroundStyle.normal.background = DoSwitch ? bg1 : bg2;
		
		// The background is twice the screen height wide and is shifted horizontally by three
		// quarters of the gap between the screen width and that width.
		GUI.Label(new Rect((Screen.width-Screen.height*2) * 0.75f, 0, Screen.height*2, Screen.height), string.Empty, BackgroundStyle);
		
		GUI.Label(new Rect(Screen.width/2 - 197, 50, 500, 100), "Just Like Real Life", "label");		

		
		if (GUI.Button(new Rect(Screen.width/2 + 210, Screen.height - 120, 140, 70 ), "How To Play")){
			Application.LoadLevel("InstructionMenu");
		}

		if (GUI.Button(new Rect(Screen.width/2 - 70, Screen.height - 120, 140, 70 ), "Start")){
			isLoading = true;
			Application.LoadLevel("Main");
		}
		
		if (GUI.Button(new Rect(Screen.width - 200, 100, 140, 70 ), "Credits")){
			isLoading = true;
			Application.LoadLevel("Credits");
		}
		
		if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 120, 140, 70 ), "High Scores")){
			isLoading = true;
			HighScoreScreen.HasEnteredName = true;
			Application.LoadLevel("HighScore");
		}
		
		if (GUI.Button(new Rect(Screen.width/2 - 570, Screen.height - 120, 140, 70 ), "Quit")){
			Application.Quit();
		}
		
		// Only the Start, Credits and High Scores buttons set isLoading, and nothing clears it, so
		// once set, Loading... is drawn on every later GUI pass.
		if(isLoading){
			GUI.Label(new Rect(Screen.width/2 - 110, Screen.height - 210, 860, 70), "Loading...", "label");		
		}

	}
}

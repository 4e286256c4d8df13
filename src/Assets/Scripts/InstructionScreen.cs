/*
 * Shows the cursor and draws a Play button that loads the "Main" scene. It applies gSkin when one
 * is set and logs a message when it is missing.
 */
using UnityEngine;

public class InstructionScreen : MonoBehaviour {
	public GUISkin gSkin;
	public Texture2D bg1;
	
	// Use this for initialization
	void Start () {
		Screen.showCursor=true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void  OnGUI  (){
		if(gSkin)
		{
			GUI.skin  = gSkin;
		}
		else
		{
			Debug.Log  ("InstructionMenuGUI: GUI Skin object missing!");	
		}
		
		GUIStyle myFontStyle = new GUIStyle ();
		myFontStyle.normal.background=bg1;
				
		if (GUI.Button(new Rect( Screen.width - 170, Screen.height - 120, 140, 70), "Play")) {
			Application.LoadLevel("Main");
		}

	}	
}

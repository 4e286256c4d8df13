using UnityEngine;

public class CreditScreen : MonoBehaviour {
	
	public GUISkin gSkin;

	// Use this for initialization
	void Start () {
		// The Main scene hides the cursor in PlayerController.Start, so it is shown again here.
		Screen.showCursor = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void  OnGUI  (){
		GUI.skin  = gSkin;
		
		if (GUI.Button(new Rect( Screen.width/2+100, Screen.height - 120, 140, 70), "Back")) {
			Application.LoadLevel("StartMenu");
		}

	}
}

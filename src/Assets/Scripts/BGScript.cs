using UnityEngine;

public class BGScript : MonoBehaviour {

	public struct WallConfig{
	public Vector2 pos;
	public Vector3 scale;
	}

	public WallConfig[] WallConfigs;
	public int WallIndex=0;

	public GameObject WallPrefab;
	private Vector2 offset = new Vector2(0f, 0f);
	public float ScrollSpeed = 0.004f;	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// Moves by ScrollSpeed per frame, not per second, so the scroll rate follows the frame
		// rate.
		offset.y -= ScrollSpeed;
		renderer.material.SetTextureOffset ("_MainTex", offset);
	
	}
}

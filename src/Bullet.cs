using UnityEngine;

public class Bullet : MonoBehaviour {

	public float LifeTime = 5f;
	private float Timer;
	
	void Start () {
		Timer = 0f;
	}
	
	void Update () {

		// Kill object if the life timer is done
		Timer += Time.deltaTime;
		// Lifetime counts from Start, so LifeTime is in seconds.
		if(Timer >= LifeTime){
			Destroy(gameObject);
		}

		// Kill bullet on key press?	
		if(Input.GetKeyDown(KeyCode.K)){
			Destroy(gameObject);
		}

	}

	/// <summary>
	/// Powerups are passed through; hitting anything else destroys the bullet.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll) {
		// done dealing damage, destroy ourselves
		if(coll.gameObject.tag != "Powerup")
			Destroy(gameObject);
	}
}

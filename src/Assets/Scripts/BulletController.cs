/*
 * Bullets take their velocity when they start, stop colliding with bullets already in the scene,
 * and are destroyed after MaxLife seconds, on hitting an enemy, or once their wall bounces run
 * out. Enemy hits deal 1 damage through EnemyController.TakeDamage. Wall bounces count down
 * RemainingBounces.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {
public enum BulletType
{
    Bounce,
    Phase
}
	
	private BulletType MyBulletType;
	public static float Speed=50f;
	public int MaxBounces = 3;
	private int RemainingBounces;
	private float TimeAlive;
	/// <summary>
	/// This initializer reads Speed when the component is created. Callers such as PlayerController
	/// overwrite Velocity after Instantiate, before Start copies it into the rigidbody.
	/// </summary>
	public Vector3 Velocity = new Vector3(0,Speed,0);
	public float MaxLife=10f;
	// Use this for initialization
	void Start () {
		rigidbody.velocity = Velocity;
		MyBulletType = BulletType.Bounce;
		RemainingBounces = MaxBounces;
		TimeAlive = 0;

		// IgnoreCollision works on a pair of colliders, so this covers only bullets that exist
		// now. A bullet spawned later makes the pair from its own Start.
		GameObject[] AllBulletsInScene = GameObject.FindGameObjectsWithTag ("Bullet");
		foreach (GameObject b in AllBulletsInScene) {
			if(b!=this.gameObject)
			{
			Physics.IgnoreCollision(b.collider,collider);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		TimeAlive += Time.deltaTime;
		if (TimeAlive >= MaxLife) {
			Destroy(this.gameObject);
				}
	
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Spawned objects are matched by their instance names, which end in "(Clone)". A placed
		// wall is named plain "Wall".
		if (other.gameObject.name == "Enemy(Clone)") {
			Kill();
			EnemyController ec = other.gameObject.GetComponent(typeof(EnemyController)) as EnemyController;
			ec.TakeDamage(1);
				}
		else if (other.gameObject.name == "Wall(Clone)" || other.gameObject.name == "Wall") {
			// With MaxBounces 3, the first two wall hits only decrement, and the third hit brings
			// the count to 0 and destroys the bullet.
			RemainingBounces--;
			if (RemainingBounces <= 0) {
				Kill ();
			}
		}
		}		


	
	public void SetPhaseType(BulletType newType)
{
		if (newType!= MyBulletType) {
			MyBulletType = newType;
			
			if (newType == BulletType.Phase) {
				if (MyBulletType == BulletType.Phase) {
					GameObject[] AllPhaseBulletsInScene = GameObject.FindGameObjectsWithTag ("Phase");
					foreach (GameObject phaseb in AllPhaseBulletsInScene) {
						Physics.IgnoreCollision (phaseb.collider, collider);
							}
						}
					}
				}
}
	
	public void Kill()
	{
		Destroy (this.gameObject);
	}
}

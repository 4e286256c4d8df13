/*
 * Moves one enemy along its facing, can turn it toward the player each frame, and hurts the player
 * on contact. When its health reaches zero it reports the kill to WaveManager, scores ten points,
 * may drop a token and destroys itself.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
	public bool ShouldFollowMouse;
	public float MoveSpeed = 5f;
	public GameObject TokenPrefab;
	private float HitCountdown;
	private PlayerController Player;
	private int Health = 3;
	private int Tokens;
	
	void Start () {
		Player = FindObjectOfType(typeof(PlayerController)) as PlayerController;
		if(!Player){
			Debug.LogError("Enemy can't find a player!", gameObject);
		}
		HitCountdown = 0;
		rigidbody.velocity = transform.right * MoveSpeed;
	}
	
	void Update () {
		HandleCollisionTimer();
		if(ShouldFollowMouse){
			FollowMouse();
		}
	}
	
	private void HandleCollisionTimer() {
		HitCountdown -= Time.deltaTime;
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Player"){
			HitCountdown = Player.HitCooldown;
			Player.GetHit();
			
		}
	}	
	
	private void FollowMouse(){
		transform.right = Player.transform.position - transform.position;
	}
	
	public void TakeDamage(int Damage) {
		Health -= Damage;
		if(Health <= 0 ){
			// Integer Random.Range excludes its upper bound, so a token drops with 1-in-11 odds,
			// and only when the player has no homing missiles and its TakeDamageCountdown has run
			// out.
			if(!Player.HasHomingMissiles && Random.Range(0,11) < 1 && Player.TakeDamageCountdown <= 0){
				Instantiate(TokenPrefab, Player.transform.position, Quaternion.identity);
			}
			WaveManager.KillEnemy();
			ScoreManager.AddToScore(10);
			Destroy(gameObject);
		}
	
	}
}

/*
 * Draws the player's health each GUI pass as a row of heart sprites, reading the static
 * PlayerController.Health and MaxHealth. Update advances a timer that OnGUI uses to toggle a
 * blinking heart every 0.2 seconds.
 */
using UnityEngine;

public class HealthGui : MonoBehaviour {
	public Sprite CompleteHeart;
	public Sprite HalfHeart;
	public Sprite NoHeart;
	
	private int Difference;
	
	float Timer;
	
	private float Blink;
	void Start () {
		Blink = 0f;
		Difference = PlayerController.MaxHealth - 1;
	}
	
	void Update () {
		Timer += Time.deltaTime;
	}
	
	private void OnGUI() {
	
		#region Full Heart
		float Width = 60;
		// Four health points make one full heart, so the number of full hearts is Health / 4 with
		// integer division; for example, Health 9 draws two full hearts.
		int PerHeart = 4;

		if(PlayerController.Health > 1){
			for(int i = 0; i < PlayerController.Health / PerHeart; i++){
					if(i != 0){
						GUI.Label(new Rect(Width * i, 0, Width, 50), CompleteHeart.texture);
					}else{
						GUI.Label(new Rect(50, 0, Width, 50), CompleteHeart.texture);
					}
			}
	
			if(PlayerController.Health < PerHeart * PlayerController.MaxHealth){
				if(PlayerController.Health >= PerHeart * 2){
					if(PlayerController.Health % (PerHeart * 2) == PerHeart){
						if(Timer >= 0.2f){
							Timer = 0;
							Blink = Blink == 0 ? 1f : 0f;
						}
						GUI.Label(new Rect(50 + Width * (PlayerController.Health / PerHeart), 0, Width, 50), (Blink == 0 ? HalfHeart: CompleteHeart).texture);
					}else{
						GUI.Label(new Rect(50 + Width * (PlayerController.Health / PerHeart), 0, Width, 50), HalfHeart.texture);
					}
				}else{
					if(Timer >= 0.2f){
						Timer = 0;
						Blink = Blink == 0 ? 1f : 0f;
					}
					GUI.Label(new Rect(50 + Width, 0, Width, 50), (Blink == 0 ? HalfHeart: CompleteHeart).texture);
				}
			}
			
			// MathCeil rounds Health up to a multiple of four, so 9 becomes 12, and empty hearts
			// are drawn only while that result is below 4 * MaxHealth.
			if(MathCeil(PlayerController.Health, PerHeart) < PerHeart * PlayerController.MaxHealth){
				for(int i = 0; i < Difference - PlayerController.Health / PerHeart; i++){
					GUI.Label(new Rect(50 + Width * (PlayerController.Health / PerHeart + 1 + (i * PerHeart / PerHeart)), 0, Width, 50), NoHeart.texture);
				}
			}
		}else{
		#endregion
			if(Timer >= 0.2f){
				Timer = 0;
				Blink = Blink == 0 ? 1f : 0f;
			}
			GUI.Label(new Rect(50, 0, Width, 50), (Blink == 0 ? HalfHeart: CompleteHeart).texture);
			
			for(int i = 0; i < PerHeart * PlayerController.MaxHealth / PerHeart; i++){
				GUI.Label(new Rect(50 + Width * (i + 1), 0, Width, 50), NoHeart.texture);
			}
		}
	}
	
	/// <summary>
	/// Rounds Number up to the next multiple of Step by repeated addition: Number 9 with Step 4
	/// adds three times and returns 12, and a Number of zero or less returns 0.
	/// </summary>
	float MathCeil(float Number, float Step){
		float Total = 0;
		int Additions = 0;
		while(Total < Number){
			Total += Step;
			Additions += 1;
		}
		return Step * Additions;
	}
}

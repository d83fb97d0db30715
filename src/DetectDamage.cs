/*
 * Estimates impact damage when this collider first touches something, using the velocity of the
 * trunk found by name in Start.
 */
using UnityEngine;

public class DetectDamage : MonoBehaviour {
	private GameObject worldController;
	private string bikeselection;
	private float damageSum;
	
	private Rigidbody2D rg;
	private float speed;

	private int damageSensivity = 2;
	private float damageAmount = 10.0f;
	
    void Start() {
		worldController = GameObject.Find("WorldController");
		rg = GameObject.Find("trunk").GetComponent<Rigidbody2D>();
		LoadSettings();
		damageSensivity = 2;
		damageAmount = 10.0f;

				
		
	}

	private void OnCollisionEnter2D(Collision2D col) {
		// Speed is the sum of the absolute x and y velocities, not the vector length.
		speed = Mathf.Abs(rg.velocity.x) + Mathf.Abs(rg.velocity.y);
		if(col.relativeVelocity.magnitude > damageSensivity)  {
			// Example: relative speed 5 and trunk speed 10 give 5 * 10000 * 10 * 0.0000005 = 0.25.
			// Anything above 8 is capped at 8.
			damageSum = col.relativeVelocity.magnitude * Mathf.Pow(speed,4) * damageAmount*0.0000005f;
			if(damageSum > 8f){
				damageSum = 8;
			}
		}
		
					
	}
	private void LoadSettings(){
		PlayerPrefsManager.instance.Load();
		bikeselection = PlayerPrefsManager.instance.bikeselection;   
	}
	
}

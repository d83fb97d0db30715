/*
 * Forwards contacts with the bike's parts to the world controller, which is found by name in
 * Start. The other object's tag selects head, rear-wheel or front-wheel handling, and a Player
 * contact counts as a crash only once strength is out.
 */
using UnityEngine;

public class DetectCollision : MonoBehaviour {
	private GameObject worldController;
	
    void Start() {
		worldController = GameObject.Find("WorldController");
	}

	/// <summary>
	/// Runs every physics step while touching, so the handlers may fire many times per contact.
	/// </summary>
	private void OnCollisionStay2D(Collision2D coll) {

		if(coll.gameObject.tag == "Head") {
			worldController.GetComponent<WorldController>().HeadCollides();
		}
		
		if(coll.gameObject.tag == "Rearwheel") {
			worldController.GetComponent<WorldController>().RearWheelCollides();
		}
		if(coll.gameObject.tag == "Frontwheel") {
			worldController.GetComponent<WorldController>().FrontWheelCollides();
		}

		if(coll.gameObject.tag == "Player" && worldController.GetComponent<WorldController>().strengthOut) {
			worldController.GetComponent<WorldController>().PlayerCrashed();
		}
	}
}

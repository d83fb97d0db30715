/*
 * Starts a run from the tutorial screen by showing the loading screen and loading the GameRunning
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialScreenScript : MonoBehaviour {

	GameObject menuController;

	// Use this for initialization
	void Start () {
		menuController = GameObject.Find("MenuController");	
	}

	public void Init() {
		// Repeating the lookup lets ClickPlay work even when Init runs before Start.
		menuController = GameObject.Find("MenuController");	
	}

	public void ClickPlay() {
		menuController.GetComponent<MenuController>().OpenGameLoadScreen();
		SceneManager.LoadScene("GameRunning");
	}
}

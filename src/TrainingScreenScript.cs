/*
 * Lets the player pick one of four training stages and start a run. Init loads the saved training
 * choice and coins from PlayerPrefsManager, then replays that choice through ClickLevel so the
 * matching panel is highlighted. Each selection is saved at once, writing the same name to both
 * the normal and training stage fields and switching on training mode. Play sends players with
 * fewer than three drives to the tutorial screen; the rest get the loading screen and the
 * GameRunning scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrainingScreenScript : MonoBehaviour {

	GameObject menuController;
	string stageselection = null;
	public int coins;

	int platform;

	bool playEnabled = true;

	public GameObject panelSelected1;
	public GameObject panelSelected2;
	public GameObject panelSelected3;
	public GameObject panelSelected4;

	// Use this for initialization
	void Start () {
		menuController = GameObject.Find("MenuController");	
	}

	public void Init() {
		LoadSettings();
		ClickLevel(stageselection);
	}

	public void ClickLevel(string levelName) {
		this.stageselection = levelName;
		panelSelected1.SetActive(false);
		panelSelected2.SetActive(false);
		panelSelected3.SetActive(false);
		panelSelected4.SetActive(false);
		// A name matching none of the four leaves every panel hidden, yet it is still saved.
		if (levelName.Equals("Straight")) {
			panelSelected1.SetActive(true);
		}else if (levelName.Equals("Bumps")) {
			panelSelected2.SetActive(true);
		}else if (levelName.Equals("Holes")) {
			panelSelected3.SetActive(true);
		}else if (levelName.Equals("Jumps")) {
			panelSelected4.SetActive(true);
		}
		SaveSettings();
	}

	public void ClickBack() {
		SoundMenuManager.instance.PlayClick();
		menuController.GetComponent<MenuController>().OpenScreen("stageScreen");
	}

	public void ClickPlay() {
		SoundMenuManager.instance.PlayClick();
		SaveSettings();
		if (PlayerPrefsManager.instance.countDrive < 3) {
			menuController.GetComponent<MenuController>().OpenScreen("tutorialScreen");
		}else {
			menuController.GetComponent<MenuController>().OpenGameLoadScreen();
			SceneManager.LoadScene("GameRunning");
		}
	}

	/*PERSISTENCIA DE DADOS*/
	/*CARREGA DADOS*/
	void LoadSettings() {
		PlayerPrefsManager.instance.Load();
		this.coins = PlayerPrefsManager.instance.coins;
		this.stageselection = PlayerPrefsManager.instance.stageTrainingselection;
	}

	/*SALVAR DADOS*/
	void SaveSettings() {
		PlayerPrefsManager.instance.stageselection = this.stageselection;
		PlayerPrefsManager.instance.stageTrainingselection = this.stageselection;
		PlayerPrefsManager.instance.trainingMode = true;
		PlayerPrefsManager.instance.Save();
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cloth picker; the chosen cloth is stored at once and its name shown.
/// </summary>
public class ClothesScreenScript : MonoBehaviour {

	GameObject menuController;

	public Text clothNameText;

	public void Init() {
		menuController = GameObject.Find("MenuController");
		PlayerPrefsManager.instance.Load();
		clothNameText.text = PlayerPrefsManager.instance.clothselection;
	}

	public void ClickCloth(string clothName) {
		SoundMenuManager.instance.PlayClick();
		PlayerPrefsManager.instance.clothselection = clothName;
		PlayerPrefsManager.instance.Save();
		clothNameText.text = clothName;
	}

	public void ClickBack() {
		SoundMenuManager.instance.PlayClick();
		menuController.GetComponent<MenuController>().OpenScreen("upgradeScreen");
	}
}

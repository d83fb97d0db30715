using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu navigation: one screen is active at a time, and each opening refreshes it through its
/// script's Init. The bike and upgrade screens run Init from their own Start, so their first opening
/// leaves it to Start.
/// </summary>
public class MenuController : MonoBehaviour {

    public GameObject bikeScreen;
    public GameObject upgradeScreen;
    public GameObject stageScreen;
    public GameObject trainingScreen;
    public GameObject tutorialScreen;
    public GameObject clothesScreen;
    public GameObject gameLoadScreen;

    private HashSet<string> openedScreens = new HashSet<string>();
    private bool buyRoadFighter;

    void Start () {
        PlayerPrefsManager.instance.Load();
        // After a race the menu opens on the upgrade screen, which shows the after-race popups.
        if (PlayerPrefsManager.instance.fromGameScreen) {
            OpenScreen("upgradeScreen");
        } else {
            OpenScreen("bikeScreen");
        }
    }

    public void OpenScreen(string screenName) {
        bool firstOpening = openedScreens.Add(screenName);

        bikeScreen.SetActive(screenName.Equals("bikeScreen"));
        upgradeScreen.SetActive(screenName.Equals("upgradeScreen"));
        stageScreen.SetActive(screenName.Equals("stageScreen"));
        trainingScreen.SetActive(screenName.Equals("trainingScreen"));
        tutorialScreen.SetActive(screenName.Equals("tutorialScreen"));
        clothesScreen.SetActive(screenName.Equals("clothesScreen"));

        if (screenName.Equals("bikeScreen") && !firstOpening) {
            bikeScreen.GetComponent<BikeScreenScript>().Init();
        } else if (screenName.Equals("upgradeScreen") && !firstOpening) {
            upgradeScreen.GetComponent<UpgradeScreenScript>().Init();
        } else if (screenName.Equals("stageScreen")) {
            stageScreen.GetComponent<StageScreenScript>().Init();
        } else if (screenName.Equals("trainingScreen")) {
            trainingScreen.GetComponent<TrainingScreenScript>().Init();
        } else if (screenName.Equals("tutorialScreen")) {
            tutorialScreen.GetComponent<TutorialScreenScript>().Init();
        } else if (screenName.Equals("clothesScreen")) {
            clothesScreen.GetComponent<ClothesScreenScript>().Init();
        }
    }

    public void OpenGameLoadScreen() {
        gameLoadScreen.SetActive(true);
    }

    // After a race the bike screen is first opened by this purchase, and its Start then loads the
    // saved bike. The choice waits for the next Update, which comes after that Start.
    public void BuyRoadFighter() {
        buyRoadFighter = true;
    }

    void Update () {
        if (buyRoadFighter) {
            buyRoadFighter = false;
            bikeScreen.GetComponent<BikeScreenScript>().BuyRoadFighter();
        }
    }
}

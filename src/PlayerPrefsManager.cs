/*
 * Holds the game's saved progress and settings in one static object that is read from and written
 * to PlayerPrefs. The constructor loads at once, so instance carries saved or default values
 * before any caller runs Load again; ClothesScreenScript, for one, calls Load before reading and
 * Save right after a change. Upgrade levels are kept per bike under keys built from the bike's
 * name and are written only by SaveBikeLevels, while loggedIn is reset on each Load and never
 * stored. The bike and stage arrays are parallel, indexed by bike id and stage index, and the Best
 * methods scan the unlock flags.
 */
using UnityEngine;

/// <summary>
/// The saved settings and progress, kept in PlayerPrefs. The static instance is always there, so no
/// scene object is needed; Load reads every field with its default, Save writes them back.
/// </summary>
public class PlayerPrefsManager
{
    /// <summary>
    /// Created by the class's static initialisation, so the constructor's Load has run before
    /// instance is first used.
    /// </summary>
    public static PlayerPrefsManager instance = new PlayerPrefsManager();

    public string bikeselection;
    public string stageselection;
    public string stageNormalselection;
    public string stageTrainingselection;
    public string clothselection;
    public string prevWeather;
    public bool trainingMode;
    public bool fromGameScreen;
    public bool showRoadFighterAd;
    public bool loggedIn;               // no sign-in service is part of this code

    public int coins;
    public int countDrive;
    public int countFromGame;
    public int coinMultiX2;
    public float wheelieCoins;
    public int currentLifes;
    public int music;
    public int sound;
    public int rateClicked;
    public int rateOpened;
    public int specialOfferEnabled;
    public int specialOfferRideCount;

    // upgrade levels of the selected bike
    public int tractionLevel;
    public int speedLevel;
    public int torqueLevel;
    public int weightLevel;

    // bikes in the id order of BikeScreenScript
    public int bikesQuantity = 11;
    /// <summary>
    /// Names are part of the upgrade-level keys, such as "tractionGrand Pappa", so renaming a bike
    /// leaves its saved levels under the old key; bikeName and bikePrice need at least
    /// bikesQuantity entries.
    /// </summary>
    public string[] bikeName = { "Grand Pappa", "Retro Rider", "Custom Bike", "Monster", "Street Racer", "Mini Moto",
        "Super Cross", "Trial Bike", "Quad Moto", "Super Sport", "Road Fighter" };
    public int[] bikePrice = { 0, 2000, 5000, 9000, 14000, 20000, 30000, 42000, 56000, 75000, 100000 };
    public bool[] bikeLocked;

    // stages in the index order of StageScreenScript
    public int stagesQuantity = 9;
    /// <summary>
    /// This and the goal arrays below need stagesQuantity entries, one per stage index.
    /// </summary>
    public string[] stageName = { "Alps", "Greece", "Western", "Island", "Winter", "Desert", "Rock", "Mountain", "Canyon" };
    public bool[] stageLocked;
    public int[] goal1Meters = { 100, 100, 100, 100, 100, 100, 100, 100, 100 };
    public int[] goal2Meters = { 250, 250, 250, 250, 250, 250, 250, 250, 250 };
    public int[] goal3Meters = { 500, 500, 500, 500, 500, 500, 500, 500, 500 };
    public int[] goal4Meters = { 800, 800, 800, 800, 800, 800, 800, 800, 800 };
    public int[] goal1Coins = { 100, 100, 100, 100, 100, 100, 100, 100, 100 };
    public int[] goal2Coins = { 300, 300, 300, 300, 300, 300, 300, 300, 300 };
    public int[] goal3Coins = { 600, 600, 600, 600, 600, 600, 600, 600, 600 };
    public int[] goalAwardOwned;        // goals awarded so far, one entry a stage

    public PlayerPrefsManager()
    {
        Load();
    }

    public void Load()
    {
        // The default bike and stage are the first entries of bikeName and stageName, the ones
        // unlocked at first.
        bikeselection = PlayerPrefs.GetString("bikeselection", "Grand Pappa");
        stageselection = PlayerPrefs.GetString("stageselection", "Alps");
        stageNormalselection = PlayerPrefs.GetString("stageNormalselection", "Alps");
        stageTrainingselection = PlayerPrefs.GetString("stageTrainingselection", "Straight");
        clothselection = PlayerPrefs.GetString("clothselection", "Classic");
        prevWeather = PlayerPrefs.GetString("prevWeather", "Sun");
        // Flags are stored as 1 or 0; any other stored value reads as false.
        trainingMode = PlayerPrefs.GetInt("trainingMode", 0) == 1;
        fromGameScreen = PlayerPrefs.GetInt("fromGameScreen", 0) == 1;
        showRoadFighterAd = PlayerPrefs.GetInt("showRoadFighterAd", 0) == 1;
        // Reset to false on each Load and left out of Save.
        loggedIn = false;

        coins = PlayerPrefs.GetInt("coins", 0);
        countDrive = PlayerPrefs.GetInt("countDrive", 0);
        countFromGame = PlayerPrefs.GetInt("countFromGame", 0);
        coinMultiX2 = PlayerPrefs.GetInt("coinMultiX2", 0);
        wheelieCoins = PlayerPrefs.GetFloat("wheelieCoins", 1);
        currentLifes = PlayerPrefs.GetInt("currentLifes", 2);
        music = PlayerPrefs.GetInt("music", 1);
        sound = PlayerPrefs.GetInt("sound", 1);
        rateClicked = PlayerPrefs.GetInt("rateClicked", 0);
        rateOpened = PlayerPrefs.GetInt("rateOpened", 0);
        specialOfferEnabled = PlayerPrefs.GetInt("specialOfferEnabled", 0);
        specialOfferRideCount = PlayerPrefs.GetInt("specialOfferRideCount", 0);

        // These keys depend on bikeselection, so they must be read after it; changing
        // bikeselection alone does not reload the levels.
        tractionLevel = PlayerPrefs.GetInt("traction" + bikeselection, 0);
        speedLevel = PlayerPrefs.GetInt("speed" + bikeselection, 0);
        torqueLevel = PlayerPrefs.GetInt("torque" + bikeselection, 0);
        weightLevel = PlayerPrefs.GetInt("weight" + bikeselection, 0);

        // only the first bike and the first stage are unlocked at first
        bikeLocked = new bool[bikesQuantity];
        for (int i = 0; i < bikesQuantity; i++)
        {
            // With nothing stored, bike 0 defaults to 0 and reads unlocked, while every other bike
            // defaults to 1 and reads locked.
            bikeLocked[i] = PlayerPrefs.GetInt("bikeLocked" + i, i == 0 ? 0 : 1) == 1;
        }
        stageLocked = new bool[stagesQuantity];
        goalAwardOwned = new int[stagesQuantity];
        for (int i = 0; i < stagesQuantity; i++)
        {
            stageLocked[i] = PlayerPrefs.GetInt("stageLocked" + i, i == 0 ? 0 : 1) == 1;
            goalAwardOwned[i] = PlayerPrefs.GetInt("goalAwardOwned" + i, 0);
        }
    }

    /// <summary>
    /// Writes every field but the upgrade levels, which only SaveBikeLevels writes.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetString("bikeselection", bikeselection);
        PlayerPrefs.SetString("stageselection", stageselection);
        PlayerPrefs.SetString("stageNormalselection", stageNormalselection);
        PlayerPrefs.SetString("stageTrainingselection", stageTrainingselection);
        PlayerPrefs.SetString("clothselection", clothselection);
        PlayerPrefs.SetString("prevWeather", prevWeather);
        PlayerPrefs.SetInt("trainingMode", trainingMode ? 1 : 0);
        PlayerPrefs.SetInt("fromGameScreen", fromGameScreen ? 1 : 0);
        PlayerPrefs.SetInt("showRoadFighterAd", showRoadFighterAd ? 1 : 0);

        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.SetInt("countDrive", countDrive);
        PlayerPrefs.SetInt("countFromGame", countFromGame);
        PlayerPrefs.SetInt("coinMultiX2", coinMultiX2);
        PlayerPrefs.SetFloat("wheelieCoins", wheelieCoins);
        PlayerPrefs.SetInt("currentLifes", currentLifes);
        PlayerPrefs.SetInt("music", music);
        PlayerPrefs.SetInt("sound", sound);
        PlayerPrefs.SetInt("rateClicked", rateClicked);
        PlayerPrefs.SetInt("rateOpened", rateOpened);
        PlayerPrefs.SetInt("specialOfferEnabled", specialOfferEnabled);
        PlayerPrefs.SetInt("specialOfferRideCount", specialOfferRideCount);

        // Save writes bikesQuantity and stagesQuantity entries, so the arrays must be at least
        // that long.
        for (int i = 0; i < bikesQuantity; i++)
        {
            PlayerPrefs.SetInt("bikeLocked" + i, bikeLocked[i] ? 1 : 0);
        }
        for (int i = 0; i < stagesQuantity; i++)
        {
            PlayerPrefs.SetInt("stageLocked" + i, stageLocked[i] ? 1 : 0);
            PlayerPrefs.SetInt("goalAwardOwned" + i, goalAwardOwned[i]);
        }
        // PlayerPrefs.Save writes the pending values to storage.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes the upgrade levels under the selected bike's keys, the ones BikeScreenScript reads.
    /// </summary>
    public void SaveBikeLevels()
    {
        // The keys use the current bikeselection, so it must name the bike these levels belong to
        // when this runs.
        PlayerPrefs.SetInt("traction" + bikeselection, tractionLevel);
        PlayerPrefs.SetInt("speed" + bikeselection, speedLevel);
        PlayerPrefs.SetInt("torque" + bikeselection, torqueLevel);
        PlayerPrefs.SetInt("weight" + bikeselection, weightLevel);
        PlayerPrefs.Save();
    }

    public int GetBestBikeId()
    {
        // The highest unlocked id wins: with bikes 0, 2 and 5 unlocked the answer is 5, and with
        // none unlocked it stays 0.
        int best = 0;
        for (int i = 0; i < bikesQuantity; i++)
        {
            if (!bikeLocked[i])
            {
                best = i;
            }
        }
        return best;
    }

    public string GetBestBike()
    {
        return bikeName[GetBestBikeId()];
    }

    /// <summary>
    /// id is the index shared with bikeName, from 0 to bikesQuantity - 1.
    /// </summary>
    public int GetBikePrice(int id)
    {
        return bikePrice[id];
    }

    public string GetBestStage()
    {
        // The same scan for stages: the unlocked stage with the highest index, or the first stage
        // if all are locked.
        string best = stageName[0];
        for (int i = 0; i < stagesQuantity; i++)
        {
            if (!stageLocked[i])
            {
                best = stageName[i];
            }
        }
        return best;
    }
}

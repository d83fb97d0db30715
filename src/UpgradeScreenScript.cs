/*
 * Drives the bike-upgrade menu. It loads coins, bike data and four stat levels (traction, speed,
 * torque, weight) from PlayerPrefsManager, prices each next level from the selected bike, and lets
 * the player buy levels, get free levels or bonus coins through rewarded video, or take in-app
 * coin offers. Init must run LoadSettings before anything reads the levels or prices. SaveSettings
 * writes the levels back and recomputes the wheel friction after each change. When the screen is
 * reached from a finished game, the game counter picks at most one popup, and Update animates a
 * shared glow value used by the highlights.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class UpgradeScreenScript : MonoBehaviour
{

		/// <summary>
		/// Looked up by name and used to switch between screens and to start the Road Fighter
		/// purchase.
		/// </summary>
		private GameObject menuController;
		/// <summary>
		/// Platform code set in Start: 1 for Android, 2 for iPhone, 0 for anything else.
		/// </summary>
		private int platform;
		public int coins;
		private string bikeselection;
		private int countDrive;
		/// <summary>
		/// Game counter loaded from PlayerPrefsManager; CheckWhatPopupShow picks the popup from its
		/// value.
		/// </summary>
		private int countFromGame;
		/// <summary>
		/// Set by whatever opened this screen, read once by CheckWhatPopupShow and then cleared by
		/// ResetFromGameScreen.
		/// </summary>
		private bool fromGameScreen;
		private float wheelieCoins = 1;

		private int bikesQuantity;
		/// <summary>
		/// Read in parallel with bikePrice for indexes 0 to bikesQuantity-1; ShowRoadFighterAd
		/// reads index 10 directly.
		/// </summary>
		private bool[] bikeLocked;
		private int[] bikePrice;
		public int[] goalAwardOwned;

		// upgrades levels
		private int tractionLevel;
		/// <summary>
		/// With tractionLevel above, each stat level runs from 0 to 10: paid, free and video paths
		/// all stop at 10, and SetBars draws 14 px per level.
		/// </summary>
		private int speedLevel;
		private int torqueLevel;
		private int weightLevel;

		// windows
		public GameObject windowUpgrade; 
		public Text needCoinsText;
		public GameObject windowNeedCoins;
		public Text windowUpgradeHeaderText;
		public Text windowUpgradeDescriptionText;

		public Text coinsText;

		// bar ui
		public GameObject tractionBar;
		/// <summary>
		/// Cached in Init from the bar objects; SetBars resizes these, so they must be cached
		/// before the first SetBars call.
		/// </summary>
		private RectTransform tractionBarRectTransform;
		public GameObject speedBar;
		private RectTransform speedBarRectTransform;
		public GameObject torqueBar;
		private RectTransform torqueBarRectTransform;
		public GameObject weightBar;
		private RectTransform weightBarRectTransform;
		/// <summary>
		/// Its friction is rewritten by SetWheelMaterial on every SaveSettings, from the selected
		/// bike and the traction level.
		/// </summary>
		public PhysicsMaterial2D wheelMaterial;

		public Text cost_tractionText;
		public Text cost_speedText;
		public Text cost_torqueText;
		public Text cost_weightText;
		public Text upgradeBikeText;

		public Text windowCostText;
		/// <summary>
		/// Stat name chosen by ClickSelectUpgrade ("traction", "speed", "torque" or "weight");
		/// openWindowUpgrade and ClickAddUpgrade branch on it, so it must be set before either
		/// runs.
		/// </summary>
		private string type = "";
		/// <summary>
		/// Next-level prices recomputed by setPrices; besides the cost labels they set the coin
		/// bonus size and decide whether the upgrade hint appears.
		/// </summary>
		private int price_traction;
		private int price_speed;
		private int price_torque;
		private int price_weight;

		// effects
		public GameObject driveBonusGlowImage;
		public GameObject dailyBonusGlowImage;
		/// <summary>
		/// Pulse value that Update moves between about 0 and 0.6; glow alphas and icon scales are
		/// all derived from it, so they pulse in step.
		/// </summary>
		private float glowEffectAlpha;
		private bool glowEffectIncrease;
		public GameObject newBikeAvailable;

		// other
		public bool videoAvailable;
		private string savedDateString;
		private string serverTimeString;

		// background
		public Image background;
		public Sprite[] backgroundImages;
		public StageScreenScript stageScreen;


		// special offer
		public GameObject windowSpecialOffer;
		public Text specialOfferCoinsText;
		private int specialOfferCoins;
		private int specialOfferEnabled; // 0-disabled, 1 - enabled, 2 - already purchased
		private int specialOfferRideCount;
		private int specialOfferId; // 1-10


		// 2x coins
		private int coinMultiX2; // 0 - not bought, 1 - already bought

        // upgrade help
        private bool upgradeHelper;
        public GameObject freeUpgradeGlow_traction;              
        public GameObject freeUpgradeGlow_speed;
        public GameObject freeUpgradeGlow_torque;
        public GameObject freeUpgradeGlow_weight;
        public GameObject windowFreeUpgrade;
        public GameObject windowBuyRoadFighter;

        public Text freeUpgradeText;

        /// <summary>
        /// These flags are set by SetFreeUpgrade. While a stat's flag is true, setPrices leaves its
        /// "FREE!" label alone and ClickSelectUpgrade opens the video window instead of the paid
        /// one.
        /// </summary>
        private bool showFreeUpgrade;
        private bool freeUpgrade_traction;
        private bool freeUpgrade_speed;
        private bool freeUpgrade_torque;
        private bool freeUpgrade_weight;
        /// <summary>
        /// Stat name stored by OpenFreeUpgradeWindow and read when the video reports success, to
        /// know which level to raise.
        /// </summary>
        private string freeUpgradeType;

        public GameObject helpGlow_weight;
        public GameObject helpArrow_weight;
        public GameObject helpGlow_traction;
        public GameObject helpArrow_traction;
        public GameObject strengthButton;
        public GameObject strengthItem;
        public GameObject strengthBarBlack;

        private bool showRoadFighterAd;
        public Text roadFighterPriceText;
        public Text buyRoadFighterText;


        // 2x wheelie button
        public Text wheelieCoinsText;

        // video coin bonus
        public GameObject coinBonusButton;
        public Text coinBonusText;
        public GameObject coinBonusWindow;
        public GameObject windowGotCoinBonus;
        public Text coinBonusWindowText;

        public Text testText;

        /// <summary>
        /// Starting amount only; EnableCoinBonus overwrites it before the bonus button is shown.
        /// </summary>
        private int bonusCoins = 500;

    #region UNITY
    // Use this for initialization
    void Start ()
	{
	    if (Application.platform == RuntimePlatform.Android)
	    {
	        platform = 1;
	    }
	    else if (Application.platform == RuntimePlatform.IPhonePlayer)
	    {
	        platform = 2;
	    }
	    else
	    {
	        platform = 0;
	    }

	    menuController = GameObject.Find("MenuController");
            
	    // Init loads and draws everything; the SaveSettings call after it writes the loaded state
	    // back and applies the wheel friction for the selected bike.
	    Init();   

        SaveSettings();
    }

    public void Init()
    {
        // Must come first: every later step reads coins, levels, the bike selection or the
        // from-game flag loaded here.
        LoadSettings();

        SoundMenuManager.instance.PlayMenuMusic();
        // Looked up again so that menuController is set even when Init is called on its own,
        // outside Start.
        menuController = GameObject.Find("MenuController");

        // "n0" formats with group separators and no decimals, e.g. 12345 becomes "12,345" under an
        // English culture.
        coinsText.text = coins.ToString("n0");

        upgradeBikeText.text = "UPGRADE " + bikeselection;
        buyRoadFighterText.text = "BUY Road Fighter!";
        wheelieCoinsText.text = "Wheelie coins: 8/m!";


        // bar settings
        tractionBarRectTransform = tractionBar.transform as RectTransform;
        speedBarRectTransform = speedBar.transform as RectTransform;
        torqueBarRectTransform = torqueBar.transform as RectTransform;
        weightBarRectTransform = weightBar.transform as RectTransform;

        // Prices must exist before CheckWhatPopupShow runs, because both the coin bonus and the
        // upgrade hint compare against them.
        SetBars();
        setPrices();

        windowUpgrade.SetActive(false);
        windowNeedCoins.SetActive(false);
        windowSpecialOffer.SetActive(false);
        windowBuyRoadFighter.SetActive(false);
        	
		// The bonus button and window start hidden; EnableCoinBonus reveals the button when a
		// popup is due.
		coinBonusButton.SetActive(false);
		coinBonusText.text = "??? COINS";
		
	    coinBonusWindow.SetActive(false);
        CheckNewBikeAvailable();

	    // Hint visuals are cleared first so that CheckWhatPopupShow can turn them on again only
	    // when the hint is due.
	    ClearUpgradeHelper();

        // if open from game screen then we should check conditions for another popups
        CheckWhatPopupShow();

        // stage background image
        stageScreen.SetCurrentBackground(PlayerPrefsManager.instance.stageselection);
        stageScreen.SetFadingBackground(PlayerPrefsManager.instance.stageselection);

        // Runs last so the from-game flag has already been used to pick popups; after this,
        // reopening the screen by switching screens shows no popup.
        ResetFromGameScreen();
    }

    /// <summary>
    /// Acts only when arriving from a game. Counts 0 and 1 get the upgrade hint. From 6 onward the
    /// tests are tried in order, so a multiple of 3 wins: 15 gives the coin bonus, 10 the free
    /// upgrades, and 26 (a multiple of neither 3 nor 5) the Road Fighter offer. Counts 2 to 5 show
    /// nothing.
    /// </summary>
    private void CheckWhatPopupShow()
    {
        if (fromGameScreen)
        {
            // upgrade hint after first game-complete
            if (countFromGame <= 1)
            {
                SetUpgradeHelper();
            }

            if (countFromGame > 5)
            {
                // coins bonus after every 3th game-complete
                if (countFromGame % 3 == 0)
                {
                    EnableCoinBonus();
                }
                // free upgrades after every 5th game-complete
                else if (countFromGame % 5 == 0)
                {
                    SetFreeUpgrade(true);

                }// buy road fighter
                else if (countFromGame % 13 == 0)
                {
                    ShowRoadFighterAd();
                }
            }            
        }
    }

    /// <summary>
    /// Random.Range with int bounds returns 1, 2 or 3 (the upper bound is excluded), so the
    /// multiplier is 2.0, 1.9 or 1.8. The price sum is divided by 4 as integers before scaling:
    /// Grand Pappa at level 0 gives 59+49+49+39=196, 196/4=49, and 49×1.9=93.1 truncates to 93
    /// coins.
    /// </summary>
    private void EnableCoinBonus()
    {
        float rnd = UnityEngine.Random.Range(1, 4);
        bonusCoins = (int)(( price_traction+price_speed+price_torque+price_weight)/4*( 2.1f - (rnd*0.1f)));
        coinBonusText.text = bonusCoins + " COINS";
        coinBonusButton.SetActive(true);
    }


    /// <summary>
    /// Hides the button and restores the placeholder label so the bonus is offered once; bonusCoins
    /// keeps the amount for the reward callback.
    /// </summary>
    public void OpenCoinBonusWindow()
    {   
        coinBonusButton.SetActive(false);
		coinBonusText.text = "??? COINS";		
        coinBonusWindowText.text = "Watch video and \n get " + bonusCoins + " coins:";
        coinBonusWindow.SetActive(true);
    }

    public void CloseCoinBonusWindow()
    {
        coinBonusWindow.SetActive(false);
    }

    public void CloseWindowBuyRoadFighter()
    {
        windowBuyRoadFighter.SetActive(false);
    }

    /// <summary>
    /// Example: levels 4, 4, 3, 3 average 3.5, which passes the test. The window also needs bike 10
    /// to be still locked and the saved showRoadFighterAd flag to be set.
    /// </summary>
    public void ShowRoadFighterAd()
    {
        float averageLevel = (tractionLevel + speedLevel + torqueLevel + weightLevel) / 4f;
        // after level3 + enough coins
        if (bikeLocked[10] && averageLevel > 3 && showRoadFighterAd)
        {
            windowBuyRoadFighter.SetActive(true);
        }

    } 

    /// <summary>
    /// Switches to the bike screen first, then asks MenuController to start the purchase there.
    /// </summary>
    public void BuyRoadFighter()
    {
        windowBuyRoadFighter.SetActive(false);
        menuController.GetComponent<MenuController>().OpenScreen("bikeScreen"); 
        menuController.GetComponent<MenuController>().BuyRoadFighter();
    }

    /// <summary>
    /// Escape, which Unity also reports for the Android back button, saves and returns to the bike
    /// screen; the rest of the frame animates the glow.
    /// </summary>
    void Update ()
	{
		
		if (Input.GetKeyUp("escape")) 
		{
			SaveSettings();
			menuController.GetComponent<MenuController>().OpenScreen("bikeScreen");
		}

		

		// glow
		if (glowEffectAlpha <= 0.0f)
		{
			glowEffectIncrease = true;
		}
		else if (glowEffectAlpha >= 0.6f)
		{
			glowEffectIncrease = false;
		}

		// Alpha moves 1.6 per second, so each half-cycle from 0 to 0.6 takes about 0.375 s. The
		// direction flips only after a bound is crossed, so alpha can overshoot by one frame's
		// step.
		if (glowEffectIncrease)
		{
                glowEffectAlpha += Time.deltaTime*1.6f;
		}
		else
		{
                glowEffectAlpha -= Time.deltaTime*1.6f;
		}

		driveBonusGlowImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, glowEffectAlpha);
		dailyBonusGlowImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, glowEffectAlpha);

		// The badge scale follows alpha from 0.97 up to about 1.09.
		newBikeAvailable.transform.localScale =
			new Vector3(0.97f + glowEffectAlpha * 0.2f, 0.97f + glowEffectAlpha * 0.2f, 1f);

        // size and alpha of help glow icon
        if (upgradeHelper)
        {
            // The hint arrows stretch from 1.1 × 0.7 up to about 1.22 × 0.82 in step with the
            // glow.
            helpGlow_weight.GetComponent<Image>().color = new Color(1f, 1f, 1f, glowEffectAlpha);
            helpArrow_weight.transform.localScale = new Vector3(1.1f + glowEffectAlpha * 0.2f, 0.7f + glowEffectAlpha * 0.2f, 1f);

            helpGlow_traction.GetComponent<Image>().color = new Color(1f, 1f, 1f, glowEffectAlpha);
            helpArrow_traction.transform.localScale = new Vector3(1.1f + glowEffectAlpha * 0.2f, 0.7f + glowEffectAlpha * 0.2f, 1f);
        }

    }

    #endregion

    #region UPGRADE HELP

    /// <summary>
    /// Weight is suggested when it is affordable, below 10 and not ahead of traction; otherwise
    /// traction is suggested if coins strictly exceed its price. Example: Grand Pappa at level 0
    /// with 50 coins has weight price 39 ≤ 50 and levels 0 ≤ 0, so the weight arrow shows. If
    /// neither test holds, no arrow shows even though upgradeHelper is true.
    /// </summary>
    private void SetUpgradeHelper()
    {
        if (countFromGame <= 1)
        {
            upgradeHelper = true;

            if (coins >= price_weight && weightLevel <= tractionLevel && weightLevel < 10)
            {
                helpGlow_weight.SetActive(true);
                helpArrow_weight.SetActive(true);
            }
            else if (coins > price_traction && tractionLevel < 10)
            {
                helpGlow_traction.SetActive(true);
                helpArrow_traction.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Stops the hint animation in Update and hides both glow-and-arrow pairs.
    /// </summary>
    private void ClearUpgradeHelper()
    {
        upgradeHelper = false;
        helpGlow_weight.SetActive(false);
        helpArrow_weight.SetActive(false);
        helpGlow_traction.SetActive(false);
        helpArrow_traction.SetActive(false);
    }
    #endregion

    #region FREE UPGRADE
    /// <summary>
    /// With true, each stat below level 10 is marked free: a glow, a green "FREE!" label and a
    /// larger font; maxed stats stay paid. Otherwise a stat's flag is cleared before setPrices
    /// runs, so setPrices rewrites that stat's cost text while still skipping stats that are
    /// flagged.
    /// </summary>
    private void SetFreeUpgrade(bool enabled)
    {
        showFreeUpgrade = true;
        if (!enabled)
        {
            showFreeUpgrade = false;
        }

        if (showFreeUpgrade && tractionLevel < 10)
        {
            freeUpgrade_traction = true;
            freeUpgradeGlow_traction.SetActive(true);
            cost_tractionText.text = "FREE!";
            cost_tractionText.color = new Color(0.74222225f, 1f, 0f, 1f);
            cost_tractionText.fontSize = 43;
        }
        else
        {
            freeUpgrade_traction = false;
            setPrices();
            freeUpgradeGlow_traction.SetActive(false);
            cost_tractionText.fontSize = 30;
            cost_tractionText.color = new Color(1f, 1f, 1f, 1f);
        }

        if (showFreeUpgrade && speedLevel < 10)
        {
            freeUpgrade_speed = true;
            freeUpgradeGlow_speed.SetActive(true);
            cost_speedText.text = "FREE!";
            cost_speedText.color = new Color(0.74222225f, 1f, 0f, 1f);
            cost_speedText.fontSize = 43;
        }
        else
        {
            freeUpgrade_speed = false;
            setPrices();
            freeUpgradeGlow_speed.SetActive(false);
            cost_speedText.fontSize = 30;
            cost_speedText.color = new Color(1f, 1f, 1f, 1f);
        }

        if (showFreeUpgrade && torqueLevel < 10)
        {
            freeUpgrade_torque = true;
            freeUpgradeGlow_torque.SetActive(true);
            cost_torqueText.text = "FREE!";
            cost_torqueText.color = new Color(0.74222225f, 1f, 0f, 1f);
            cost_torqueText.fontSize = 43;
        }
        else
        {
            freeUpgrade_torque = false;
            setPrices();
            freeUpgradeGlow_torque.SetActive(false);
            cost_torqueText.fontSize = 30;
            cost_torqueText.color = new Color(1f, 1f, 1f, 1f);
        }

        if (showFreeUpgrade && weightLevel < 10)
        {
            freeUpgrade_weight = true;
            freeUpgradeGlow_weight.SetActive(true);
            cost_weightText.text = "FREE!";
            cost_weightText.color = new Color(0.74222225f, 1f, 0f, 1f);
            cost_weightText.fontSize = 43;
        }
        else
        {
            freeUpgrade_weight = false;
            setPrices();
            freeUpgradeGlow_weight.SetActive(false);
            cost_weightText.fontSize = 30;
            cost_weightText.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Calling SetFreeUpgrade(false) removes the offer from all four stats as soon as one is
    /// picked, whether or not the video is then watched.
    /// </summary>
    public void OpenFreeUpgradeWindow(string type)
    {
        freeUpgradeType = type;
        freeUpgradeText.text = "Watch video and get \n free upgrade for " + freeUpgradeType + ":";

        showFreeUpgrade = false;
        SetFreeUpgrade(false);

        windowFreeUpgrade.SetActive(true);
    }

    public void CloseFreeUpgradeWindow()
    {
        windowFreeUpgrade.SetActive(false);
    }

    /// <summary>
    /// The window is closed first; if no rewarded ad is ready, nothing else happens.
    /// </summary>
    public void ClickFreeUpgradeVideo()
    {
        windowFreeUpgrade.SetActive(false);

        if (platform == 0)
	    {
	    }

        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = ResultFreeUpgrade;
            Advertisement.Show("rewardedVideo", options);
        }
    }
	
	/// <summary>
	/// Only Finished grants the level, capped at 10. An unrecognised freeUpgradeType adds nothing
	/// but still saves and refreshes. Skipped and Failed only log.
	/// </summary>
	private void ResultFreeUpgrade (ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                if (freeUpgradeType.Equals("traction"))
                {
                    if (tractionLevel < 10)
                    {
                        tractionLevel++;
                    }
                }
                else if (freeUpgradeType.Equals("speed"))
                {
                    if (speedLevel < 10)
                    {
                        speedLevel++;
                    }
                }
                else if (freeUpgradeType.Equals("torque"))
                {
                    if (torqueLevel < 10)
                    {
                        torqueLevel++;
                    }
                }
                else if (freeUpgradeType.Equals("weight"))
                {
                    if (weightLevel < 10)
                    {
                        weightLevel++;
                    }
                }

                // Bars, save (which also updates the wheel friction) and price labels all follow
                // the new level.
                SetBars();
                SaveSettings();
                setPrices();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
	
	#endregion

    /// <summary>
    /// Shows the new-bike badge when a locked bike is affordable and costs more than the player's
    /// best bike. Example: best bike price 5000 and 6000 coins; a locked bike at 5500 lights the
    /// badge, one at 4000 does not.
    /// </summary>
    private void CheckNewBikeAvailable()
    {
        newBikeAvailable.SetActive(false);

        // only for newest bike
        int bestBikeId = PlayerPrefsManager.instance.GetBestBikeId();
        int newPrice = PlayerPrefsManager.instance.GetBikePrice(bestBikeId);

        for (int i = 0; i < bikesQuantity; i++)
        {
            if (coins >= bikePrice[i] && bikeLocked[i] && bikePrice[i] > newPrice)
            {
                newBikeAvailable.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns true only when both date strings hold real values (neither "0" nor the Unix epoch
    /// text) and they differ from each other.
    /// </summary>
    private bool CheckTodayFirstStart()
    {
        bool show = false;

        if (serverTimeString.Equals(savedDateString) || serverTimeString.Equals("0") || savedDateString.Equals("0")
			|| serverTimeString.Equals("1/1/1970 12:00:00 AM") || savedDateString.Equals("1/1/1970 12:00:00 AM"))
        {
            show = false;
        }
        else
        {
            show = true;
        }

        return show;
    }
	

    #region UPGRADE
	/// <summary>
	/// Each bike name has its own base and per-level step: price = base + level × step, minus one.
	/// Example: Retro Rider traction at level 4 is 100 + 4×60 = 340, shown as "COST 339". Labels
	/// read FULL at level 10, and the labels of stats marked free are left untouched.
	/// </summary>
	private void setPrices() 
	{
        if (bikeselection.Equals("Grand Pappa"))
		{
			price_traction = 60 + tractionLevel*55;
			price_speed = 50 + speedLevel*55;
			price_torque = 50 + torqueLevel*50;
			price_weight = 40 + weightLevel*55;
		}

		if(bikeselection.Equals("Retro Rider"))
		{
			price_traction = 100 + tractionLevel*60;
			price_speed = 100 + speedLevel*60;
			price_torque = 90 + torqueLevel*50;
			price_weight = 70 + weightLevel*50;
		}

		if(bikeselection.Equals("Custom Bike"))
		{
			price_traction = 160+tractionLevel*80;
			price_speed = 150+speedLevel*70;
			price_torque = 150+torqueLevel*70;
			price_weight = 140+weightLevel*70;
		}

		if(bikeselection.Equals("Monster"))
		{
			price_traction = 200+tractionLevel*110;
			price_speed = 200+speedLevel*110;
			price_torque = 190+torqueLevel*100;
			price_weight = 190+weightLevel*90;
		}

        if (bikeselection.Equals("Street Racer"))
        {
            price_traction =    200 + tractionLevel * 110;
            price_speed =       200 + speedLevel * 110;
            price_torque =      190 + torqueLevel * 100;
            price_weight =      190 + weightLevel * 90;
        }

        if (bikeselection.Equals("Mini Moto"))
        {
            price_traction =    220 + tractionLevel * 120;
            price_speed =       220 + speedLevel * 120;
            price_torque =      200 + torqueLevel * 100;
            price_weight =      210 + weightLevel * 110;
        }

        if (bikeselection.Equals("Super Cross"))
        {
            price_traction =    450 + tractionLevel * 190;
            price_speed =       450 + speedLevel * 190;
            price_torque =      430 + torqueLevel * 180;
            price_weight =      430 + weightLevel * 180;
        }

        if (bikeselection.Equals("Trial Bike"))
        {
            price_traction = 590 + tractionLevel * 260;
            price_speed = 590 + speedLevel * 260;
            price_torque = 570 + torqueLevel * 250;
            price_weight = 570 + weightLevel * 260;
        }

        if (bikeselection.Equals("Quad Moto"))
        {
            price_traction =    800 + tractionLevel * 370;
            price_speed =       800 + speedLevel * 370;
            price_torque =      780 + torqueLevel * 360;
            price_weight =      790 + weightLevel * 360;
        }

        if (bikeselection.Equals("Super Sport"))
        {
            price_traction =    1000 + tractionLevel * 480;
            price_speed =       1000 + speedLevel * 480;
            price_torque =      950 + torqueLevel * 460;
            price_weight =      960 + weightLevel * 460;
        }


        if (bikeselection.Equals("Road Fighter"))
        {
            price_traction =    2200 + tractionLevel * 1000;
            price_speed =       2300 + speedLevel * 1000;
            price_torque =      2000 + torqueLevel * 900;
            price_weight =      2100 + weightLevel * 900;
        }

        // never pay max for upgrade
		price_traction -= 1;
		price_torque -= 1;
		price_weight -= 1;
		price_speed -= 1;

		if (tractionLevel < 10 && !freeUpgrade_traction) 
		{
			cost_tractionText.text = "COST " + (price_traction).ToString("n0");
		} 
		else if (!freeUpgrade_traction)
		{
			cost_tractionText.text = "FULL";
		}


		if(speedLevel < 10 && !freeUpgrade_speed) 
		{
			cost_speedText.text = "COST " + (price_speed).ToString("n0");
		} 
		else if (!freeUpgrade_speed)
		{
			cost_speedText.text = "FULL";
		}
		
		
		if(torqueLevel < 10 && !freeUpgrade_torque ) 
		{
			cost_torqueText.text = "COST " + (price_torque).ToString("n0");
		} 
		else if(!freeUpgrade_torque )
		{
			cost_torqueText.text = "FULL";
		}
		
		
		if(weightLevel < 10 && !freeUpgrade_weight ) 
		{
			cost_weightText.text = "COST " + (price_weight).ToString("n0");
		} 
		else if(!freeUpgrade_weight)
		{
			cost_weightText.text = "FULL";
		}
	}
	
	/// <summary>
	/// Stores the stat in type, then opens the video window if that stat is marked free, or the
	/// paid window otherwise. A maxed stat or an unknown name does nothing beyond the click sound.
	/// </summary>
	public void ClickSelectUpgrade(string type)
	{
		SoundMenuManager.instance.PlayClick();

		this.type = type;
		
		if(type.Equals("traction") && tractionLevel < 10) 
		{
			if (freeUpgrade_traction)
			{
				OpenFreeUpgradeWindow(type);
			}
			else
			{
				openWindowUpgrade();
			}
		}
		else if(type.Equals("speed") && speedLevel < 10) 
		{
            if (freeUpgrade_speed)
			{
				OpenFreeUpgradeWindow(type);
			}
			else
			{
				openWindowUpgrade();
			}
		}
		else if(type.Equals("torque") && torqueLevel < 10) 
		{
            if (freeUpgrade_torque)
			{
				OpenFreeUpgradeWindow(type);
			}
			else
			{
				openWindowUpgrade();
			}
		}
		else if(type.Equals("weight") && weightLevel < 10) 
		{
            if (freeUpgrade_weight)
			{
				OpenFreeUpgradeWindow(type);
			}
			else
			{
				openWindowUpgrade();
			}
		}
	}
	
	/// <summary>
	/// Uses the prices already computed. The cost turns red only when the price exceeds coins, so
	/// an exact match shows white, which agrees with the coins &gt;= price test in ClickAddUpgrade.
	/// </summary>
	private void openWindowUpgrade()
	{
		
		if(type.Equals("traction"))
		{
			windowUpgradeHeaderText.text = "Traction";
			windowUpgradeDescriptionText.text = "Better grip of tires.";
			
			if (price_traction > coins) 
			{
				windowCostText.color = new Color(242f/255f, 64f/255f, 64f/255f, 255f/255f);
			}
			else
			{
				windowCostText.color = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f);
			}
			
			windowCostText.text = "COST: " + (price_traction).ToString("n0");
		}
		else if(type.Equals("speed"))
		{
			windowUpgradeHeaderText.text = "Speed";
			windowUpgradeDescriptionText.text = "The more power, the faster bike.";
			
			if (price_speed > coins) 
			{
				windowCostText.color = new Color(242f/255f, 64f/255f, 64f/255f, 255f/255f);
			}
			else
			{
				windowCostText.color = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f);
			}
			
			windowCostText.text = "COST: " + (price_speed).ToString("n0");
		}
		else if(type.Equals("torque"))
		{
			windowUpgradeHeaderText.text = "Torque";
			windowUpgradeDescriptionText.text = "Increase torque of motor.";
			
			if (price_torque > coins) 
			{
				windowCostText.color = new Color(242f/255f, 64f/255f, 64f/255f, 255f/255f);
			}
			else
			{
				windowCostText.color = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f);
			}
			
			windowCostText.text = "COST: " + (price_torque).ToString("n0");
		}
		else if(type.Equals("weight"))
		{
			windowUpgradeHeaderText.text = "Weight";
			windowUpgradeDescriptionText.text = "The lighter bike, the easier to wheelie.";
			
			if (price_weight > coins) 
			{
				windowCostText.color = new Color(242f/255f, 64f/255f, 64f/255f, 255f/255f);
			}
			else
			{
				windowCostText.color = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f);
			}
			
			windowCostText.text = "COST: " + (price_weight).ToString("n0");		
		}
		
		windowUpgrade.SetActive (true);		
	}
	
	/// <summary>
	/// Applies a purchase to the stat in type: within the 0..10 guards the level moves by amount
	/// and the current price is deducted. With too few coins the shortfall is shown instead, e.g.
	/// price 339 with 300 coins gives "You need 39 more coins." In both cases the upgrade window
	/// closes.
	/// </summary>
	public void ClickAddUpgrade(int amount)
	{	
		SoundMenuManager.instance.PlayCash();

		// Stays 0 when nothing was bought; passed to the analytics call at the end.
		int newlevel = 0;
		if(type.Equals("traction")) 
		{
			if((amount > 0 && tractionLevel < 10) || (amount < 0 && tractionLevel > 0)) 
			{
				if(coins >= (price_traction)) 
				{
					tractionLevel += amount;	
					coins -= price_traction;
					newlevel = tractionLevel;
				} 
				else 
				{
					needCoinsText.text = "You need " + (price_traction - coins) + " more coins.";
					OpenNeedCoinsWindow(); 					
				}
				
				windowUpgrade.SetActive (false);
			} 
		}
		else if(type.Equals("torque")) 
		{
			if((amount > 0 && torqueLevel < 10) || (amount < 0 && torqueLevel > 0)) 
			{
				if(coins >= (price_torque)) 
				{
					torqueLevel += amount;	
					coins -= price_torque;
					newlevel = torqueLevel;
				} 
				else 
				{
					needCoinsText.text = "You need " + (price_torque - coins) +" more coins.";
					OpenNeedCoinsWindow(); 					
				}
				
				windowUpgrade.SetActive (false);
			} 			
		}
		else if(type.Equals("weight")) 
		{
			if((amount > 0 && weightLevel < 10) || (amount < 0 && weightLevel > 0)) 
			{
				if(coins >= (price_weight)) 
				{
					weightLevel += amount;	
					coins -= price_weight;
					newlevel = weightLevel;
				} 
				else 
				{
					needCoinsText.text = "You need " + (price_weight-coins) +" more coins.";
					OpenNeedCoinsWindow(); 					
				}
				
				windowUpgrade.SetActive (false);
			} 			
		}
		else if(type.Equals("speed") )
		{
			if((amount > 0 && speedLevel < 10) || (amount < 0 && speedLevel > 0))
			{
				if(coins >= (price_speed)) 
				{
					speedLevel += amount;
					coins -= price_speed;
					newlevel = speedLevel;
				} 
				else 
				{
					needCoinsText.text = "You need " + (price_speed - coins) + " more coins.";
					OpenNeedCoinsWindow(); 					
				}
				
				windowUpgrade.SetActive (false);
			}
		}

        // Refresh order: badge against the new coin total, bars, save, coin label, then new prices
        // before the hint is rebuilt, because SetUpgradeHelper compares coins with those prices.
        CheckNewBikeAvailable();
        SetBars();
		SaveSettings ();
        coinsText.text = coins.ToString ("n0");
		setPrices();

        // update highlights
        ClearUpgradeHelper();
        SetUpgradeHelper();

		SendUpgradeAnalytics(type, newlevel);	
	}
	
	private void SendUpgradeAnalytics(string upgradeType, int upgradeLevel)
	{
	}
	
	/// <summary>
	/// Sets all four levels straight to amount without charging coins or checking the range, then
	/// redraws, saves and reprices.
	/// </summary>
	public void ClickAddAllUpgrade(int amount)
	{	
		tractionLevel = amount;
		torqueLevel = amount;
		weightLevel = amount;
		speedLevel = amount;
		
		windowUpgrade.SetActive (false);
		
		SetBars();
		
		SaveSettings();
		
		setPrices();
	}

	/// <summary>
	/// Bar width is 14 px per level at height 22, so level 10 gives a 140 px bar.
	/// </summary>
	private void SetBars()
	{
		tractionBarRectTransform.sizeDelta = new Vector2(tractionLevel*14, 22);
        torqueBarRectTransform.sizeDelta = new Vector2(torqueLevel * 14, 22);
        weightBarRectTransform.sizeDelta = new Vector2(weightLevel * 14, 22);
        speedBarRectTransform.sizeDelta = new Vector2(speedLevel * 14, 22);
	}
    #endregion

    #region UPGRADE COIN BONUS


    /// <summary>
    /// Saves before the video starts; if no ad is ready, nothing more happens after the window
    /// closes.
    /// </summary>
    public void WatchCoinBonusVideo()
    {
        coinBonusWindow.SetActive(false);
        SaveSettings();

        if (platform == 0)
        {
        }

        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = ResultCoinBonus;
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
        }
    }

    /// <summary>
    /// Finished adds bonusCoins, saves, and shows the result window through its child named
    /// "GotCoinsText". Skipped and Failed only log and write to testText.
    /// </summary>
    void ResultCoinBonus(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                coins += bonusCoins;
                coinsText.text = coins.ToString("n0");
                SaveSettings();

                windowGotCoinBonus.transform.Find("GotCoinsText").GetComponent<Text>().text = "You got " + bonusCoins + " coins!";
                windowGotCoinBonus.SetActive(true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");

                testText.text = "skipped";
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                testText.text = "fail";
                break;
        }
    }

    /// <summary>
    /// Handles a video result identified by product name. "meterBonus" credits bonusCoins the same
    /// way as ResultCoinBonus; "freeUpgrade" raises the freeUpgradeType level the same way as
    /// ResultFreeUpgrade. Every name is then passed to SendVideoAnalytics.
    /// </summary>
    public void VideoSuccess(string videoProduct)
    {
        if (videoProduct == "meterBonus")
        {

            coins += bonusCoins;
            coinsText.text = coins.ToString("n0");
            SaveSettings();

            windowGotCoinBonus.transform.Find("GotCoinsText").GetComponent<Text>().text = "You got " + bonusCoins + " coins!";
            windowGotCoinBonus.SetActive(true);
        }
        else
        if (videoProduct == "freeUpgrade")
        {
            if (freeUpgradeType.Equals("traction"))
            {
                if (tractionLevel < 10)
                {
                    tractionLevel++;
                }
            }
            else if (freeUpgradeType.Equals("speed"))
            {
                if (speedLevel < 10)
                {
                    speedLevel++;
                }
            }
            else if (freeUpgradeType.Equals("torque"))
            {
                if (torqueLevel < 10)
                {
                    torqueLevel++;
                }
            }
            else if (freeUpgradeType.Equals("weight"))
            {
                if (weightLevel < 10)
                {
                    weightLevel++;
                }
            }

            SetBars();
            SaveSettings();
            setPrices();
        }

        SendVideoAnalytics(videoProduct);
    }


    public void CloseGotCoinBonusWindow()
    {
        windowGotCoinBonus.SetActive(false);
    }


    private void SendVideoAnalytics(string videoType)
	{
	}
	 #endregion

	 #region SPECIAL_OFFER
	 
	 /// <summary>
	 /// Sizes the coin pack from the best owned bike, from 9,000 for Retro Rider up to 160,000 for
	 /// Road Fighter, with ids 1 to 10. Any other name keeps the 9,000 and id 0 set first. The
	 /// window then shows the amount.
	 /// </summary>
	 private void CheckSpecialOffer()
	 {
         specialOfferCoins = 9000;
         specialOfferId = 0;

        // get max defined bike type purchased
        string defaultBike = PlayerPrefsManager.instance.GetBestBike();

		if (defaultBike.Equals("Retro Rider"))
		{
			specialOfferCoins = 9000;
            specialOfferId = 1;
		}
		else if (defaultBike.Equals("Custom Bike"))
		{
			specialOfferCoins = 18000;
            specialOfferId = 2;
        }
        else if (defaultBike.Equals("Monster"))
        {
            specialOfferCoins = 27000;
            specialOfferId = 3;
        }
        else if(defaultBike.Equals("Street Racer"))
		{
			specialOfferCoins = 36000;
            specialOfferId = 4;
        }
        else if (defaultBike.Equals("Mini Moto"))
        {
            specialOfferCoins = 45000;
            specialOfferId = 5;
        }
        else if (defaultBike.Equals("Trial Bike"))
        {
            specialOfferCoins = 65000;
            specialOfferId = 6;
        }
        else if (defaultBike.Equals("Super Cross"))
        {
            specialOfferCoins = 80000;
            specialOfferId = 7;
        }
        else if (defaultBike.Equals("Quad Moto"))
        {
            specialOfferCoins = 100000;
            specialOfferId = 8;
        }
        else if (defaultBike.Equals("Super Sport"))
        {
            specialOfferCoins = 120000;
            specialOfferId = 9;
        }
        else if (defaultBike.Equals("Road Fighter"))
        {
            specialOfferCoins = 160000;
            specialOfferId = 10;
        }

        if (platform == 0)
        {
        }else if (platform == 1)
        {
        }

        specialOfferCoinsText.text = specialOfferCoins.ToString("n0");
		
		windowSpecialOffer.SetActive(true);
    }
    
	
	/// <summary>
	/// Only closes the offer window.
	/// </summary>
	public void ClickBuySpecialOffer()
	{
		windowSpecialOffer.SetActive(false);
	}
	
	/// <summary>
	/// Credits specialOfferCoins for any of special_offer1 to special_offer10. The amount is
	/// whatever CheckSpecialOffer last set, not a value read from the product id. A failed purchase
	/// only logs.
	/// </summary>
	public void IAPCallBack(bool succeeded, string productId)
	{
		if(succeeded) 
		{
			Debug.Log("Bought: " + productId);
		} 
		else 
		{
			Debug.Log("Purchase failed");
		}
		
		if (succeeded)
		{
			// product
			if (productId.Equals("special_offer1") || productId.Equals("special_offer2") || productId.Equals("special_offer3") ||
				productId.Equals("special_offer4") || productId.Equals("special_offer5") || productId.Equals("special_offer6")
				|| productId.Equals("special_offer7") || productId.Equals("special_offer8") || productId.Equals("special_offer9")
				|| productId.Equals("special_offer10"))
			{			
				coins += specialOfferCoins;
				coinsText.text = coins.ToString("n0");
				SaveSettings ();
				
				SendIapAnalytics (productId);
			}
		}
	}
	
	private void SendIapAnalytics(string product)
	{
	}
	
	public void CloseSpecialOfferWindow()
	{
		windowSpecialOffer.SetActive(false);
	}

	#endregion
	
	private void OpenNeedCoinsWindow() 
	{
		windowNeedCoins.SetActive (true);  
	}

	public void ClickWindowNeedCoinsCancel() {
		SoundMenuManager.instance.PlayClick();
		windowNeedCoins.SetActive(false);
	}

	public void ClickUpgradeCancel() {
		SoundMenuManager.instance.PlayClick();
		windowUpgrade.SetActive(false);
	}
	
	/// <summary>
	/// Saves before handing over to MenuController so the next screen reads the current coins and
	/// levels; ClickNext and ClickClothes below follow the same order.
	/// </summary>
	public void ClickBack() 
	{
		SoundMenuManager.instance.PlayClick();
		
		SaveSettings();

		menuController.GetComponent<MenuController>().OpenScreen("bikeScreen");
	}
	
	public void ClickNext() 
	{
		SoundMenuManager.instance.PlayClick();

		SaveSettings();

		menuController.GetComponent<MenuController>().OpenScreen("stageScreen");
	}
		
	public void ClickClothes() 
	{
		SoundMenuManager.instance.PlayClick();

		SaveSettings();

		menuController.GetComponent<MenuController>().OpenScreen("clothesScreen");
	}
	
	/// <summary>
	/// Load() refreshes the manager before its values are copied. Apart from fromGameScreen, fields
	/// loaded here but not written in SaveSettings (counters, bike list, prices) are only read by
	/// this screen.
	/// </summary>
	private void LoadSettings () {
		PlayerPrefsManager.instance.Load();

        coins = PlayerPrefsManager.instance.coins;
		
		countDrive = PlayerPrefsManager.instance.countDrive;
		countFromGame = PlayerPrefsManager.instance.countFromGame;
		fromGameScreen = PlayerPrefsManager.instance.fromGameScreen;

		coinMultiX2 = PlayerPrefsManager.instance.coinMultiX2;

        bikeselection = PlayerPrefsManager.instance.bikeselection;
		bikesQuantity = PlayerPrefsManager.instance.bikesQuantity;
		bikePrice = PlayerPrefsManager.instance.bikePrice;
		goalAwardOwned = PlayerPrefsManager.instance.goalAwardOwned;
		bikeLocked = PlayerPrefsManager.instance.bikeLocked;
        wheelieCoins = PlayerPrefsManager.instance.wheelieCoins;

		tractionLevel = PlayerPrefsManager.instance.tractionLevel;
		torqueLevel = PlayerPrefsManager.instance.torqueLevel;
		weightLevel = PlayerPrefsManager.instance.weightLevel;
		speedLevel = PlayerPrefsManager.instance.speedLevel;
		
		specialOfferEnabled = PlayerPrefsManager.instance.specialOfferEnabled;
		specialOfferRideCount = PlayerPrefsManager.instance.specialOfferRideCount;

        showRoadFighterAd = PlayerPrefsManager.instance.showRoadFighterAd;
    }
	
	/// <summary>
	/// Writes coins, the 2x flag, the four levels, the special-offer state and the Road Fighter
	/// flag, persists them through Save and SaveBikeLevels, then recomputes wheel friction so
	/// physics matches the saved traction level.
	/// </summary>
	private void SaveSettings() 
	{		
		PlayerPrefsManager.instance.coins = coins; 
		
		PlayerPrefsManager.instance.coinMultiX2 = coinMultiX2;
				
		PlayerPrefsManager.instance.tractionLevel = tractionLevel;
		PlayerPrefsManager.instance.torqueLevel = torqueLevel;
		PlayerPrefsManager.instance.weightLevel = weightLevel;
		PlayerPrefsManager.instance.speedLevel = speedLevel;
		
		PlayerPrefsManager.instance.specialOfferEnabled = specialOfferEnabled;
		PlayerPrefsManager.instance.specialOfferRideCount = specialOfferRideCount;

        PlayerPrefsManager.instance.showRoadFighterAd = showRoadFighterAd;
        PlayerPrefsManager.instance.Save();

        PlayerPrefsManager.instance.SaveBikeLevels();

        SetWheelMaterial();
    }

    /// <summary>
    /// Saves the cleared flag at once instead of waiting for the next SaveSettings.
    /// </summary>
    private void ResetFromGameScreen()
    {
        // clear to not show popup again at second time (when change screens)
        fromGameScreen = false;
        PlayerPrefsManager.instance.fromGameScreen = fromGameScreen;
        PlayerPrefsManager.instance.Save();
    }

	
	/// <summary>
	/// Friction = base + traction × step for each bike. Example: Grand Pappa at traction 5 gives
	/// 0.14 + 5×0.019 = 0.235, while Mini Moto at traction 5 gives 0.25 + 5×0.14 = 0.95. A name
	/// that matches no branch leaves the friction unchanged.
	/// </summary>
	private void SetWheelMaterial()
	{
		if(bikeselection.Equals("Grand Pappa"))
		{
			wheelMaterial.friction = 0.14f + tractionLevel*0.019f;
		}
		if(bikeselection.Equals("Retro Rider"))
		{
			wheelMaterial.friction = 0.13f + tractionLevel*0.018f;
		}
		
		if(bikeselection.Equals("Custom Bike"))
		{
			wheelMaterial.friction = 0.16f+ tractionLevel*0.019f;
		}
		
		if(bikeselection.Equals("Monster"))
		{
			wheelMaterial.friction = 0.24f+ tractionLevel*0.035f;
		}

        if (bikeselection.Equals("Street Racer"))
        {
            wheelMaterial.friction = 0.13f + tractionLevel * 0.018f;
        }

        if (bikeselection.Equals("Mini Moto"))
        {
            wheelMaterial.friction = 0.25f + tractionLevel * 0.14f;
        }

        if (bikeselection.Equals("Super Cross"))
        {
            wheelMaterial.friction = 0.23f + tractionLevel * 0.017f;
        }

        if (bikeselection.Equals("Trial Bike"))
        {
            wheelMaterial.friction = 0.32f + tractionLevel * 0.022f;
        }

        if (bikeselection.Equals("Quad Moto"))
        {
            wheelMaterial.friction = 0.28f + tractionLevel * 0.14f;
        }

        if (bikeselection.Equals("Super Sport"))
        {
            wheelMaterial.friction = 0.28f + tractionLevel * 0.14f;
        }

        if (bikeselection.Equals("Road Fighter"))
        {
            wheelMaterial.friction = 0.28f + tractionLevel * 0.14f;
        }
    }
}

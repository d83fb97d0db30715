/*
 * Drives the stage-selection screen of a menu. It loads coins, the selected stage and the
 * per-stage lock flags from PlayerPrefsManager, shows the picked stage with its price, best record
 * and goal stars, and writes the state back. Init must run first, since it fills the fields that
 * SelectStage and the click handlers read; SelectStage then refreshes every stage-dependent widget
 * from stageselection and stageLocked. Clicking a new stage crossfades the background and rebuilds
 * the view, while clicking the same stage again plays it or offers an unlock. ClickUnlock clears a
 * lock flag when coins cover the price and deducts the price, and Update runs the fade, the
 * button-driven scroll and the escape key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class StageScreenScript : MonoBehaviour {

    private GameObject menuController;

    private string stageselection;

    /// <summary>
    /// Set by Init from Application.platform: 1 for iPhone, 2 for Android, 0 for anything else.
    /// Only the value 2 is tested, to pick which icon pair is shown.
    /// </summary>
    private int platform;
    public int coins;
    /// <summary>
    /// Price of the selected stage, set by SelectStage from a fixed table (0 for Alps and for
    /// unknown names) and read by the unlock dialog and ClickUnlock.
    /// </summary>
    private int stageprice = 0;
    /// <summary>
    /// Stored best distance of the selected stage, loaded by SetBestRecordText; the goal stars and
    /// goal boxes compare it against the goal meters.
    /// </summary>
    private float bestRecord = 0f;

    public GameObject panelSelected1;
    public GameObject panelSelected2;
    public GameObject panelSelected3;
    public GameObject panelSelected4;
    public GameObject panelSelected5;

    public GameObject panelSelected6;
    public GameObject panelSelected7;


    public GameObject panelSelected9;

    public GameObject panelSelected10;


    public GameObject stageImage2Locked;
    public GameObject stageImage3Locked;
    public GameObject stageImage4Locked;
    public GameObject stageImage5Locked;

    public GameObject stageImage6Locked;
    public GameObject stageImage7Locked;

    public GameObject stageImage9Locked;

    public GameObject stageImage10Locked;

    public GameObject stageImage1Big;
    public GameObject stageImage2Big;
    public GameObject stageImage3Big;
    public GameObject stageImage4Big;
    public GameObject stageImage5Big;

    public GameObject stageImage6Big;
    public GameObject stageImage7Big;

    public GameObject stageImage9Big;
    public GameObject stageImage10Big;

    public GameObject bigLock;

    public GameObject buttonUnlock;
    public GameObject buttonBuyCoins;
    public GameObject unlockWindow;
    public GameObject goalStars0;
    public GameObject goalStars1;
    public GameObject goalStars2;
    public GameObject goalStars3;

    public GameObject specialGoal1Red;
    public GameObject specialGoal1Green;

    public GameObject goalBoxGreen1;
    public GameObject goalBoxGreen2;
    public GameObject goalBoxGreen3;
    public GameObject goalBoxGreen4;


    public Text goalWindowHeaderText;
    public Text goalMetersText1;
    public Text goalMetersText2;
    public Text goalMetersText3;
    public Text goalMetersText4;

    public Text goalCoinsText1;
    public Text goalCoinsText2;
    public Text goalCoinsText3;


    public Text stage1MetersText;
    public Text stage2MetersText;
    public Text stage3MetersText;
    public Text stage4MetersText;
    public Text stage5MetersText;
    public Text stage6MetersText;
    public Text stage7MetersText;
    public Text stage9MetersText;
    public Text stage10MetersText;

    public GameObject unlockPriceTextObject;

    public GameObject rateWindow;

    public GameObject bestRecordObject;
    public Text bestRecordText;
    public Text unlockPriceText;
    public Text coinsText;
    public Text unlockHeaderText;

    public Text stageNameText;
    public Text unlockCostText;
    public Text youNeedCoinsText;
    /// <summary>
    /// False while the selected stage is locked. SelectStage recomputes it on every selection, and
    /// it decides whether a repeat click or Play starts a run or opens the unlock dialog.
    /// </summary>
    private bool playEnabled = true;

    /// <summary>
    /// Each flag is true while no scroll run in that direction is active, so the first Update tick
    /// of a run captures the starting position once and then clears the flag.
    /// </summary>
    private bool initStartPosRight = true;
    private bool initStartPosLeft = true;

    /// <summary>
    /// Lock flag per stage, indexed like PlayerPrefsManager's stageName; index 0 is never checked
    /// here. Index 7 drives the stage9 widgets and index 8 the stage10 widgets.
    /// </summary>
    public bool[] stageLocked;
    /// <summary>
    /// Goal thresholds in meters and coin rewards for the selected stage, copied in by
    /// SetGoalsNumbers; goals 1 to 3 set the star count and goal 4 sets the separate special goal.
    /// </summary>
    private int goalMeters1 = 0;
    private int goalMeters2 = 0;
    private int goalMeters3 = 0;
    private int goalMeters4 = 0;

    private int goalCoins1 = 0;
    private int goalCoins2 = 0;
    private int goalCoins3 = 0;

    /// <summary>
    /// Indexed through the same name table in SetCurrentBackground and SetFadingBackground, so the
    /// array needs at least 10 entries for Canyon at index 9.
    /// </summary>
    public Sprite[] backgroundImages;
    public Image currentBg;
    /// <summary>
    /// Drawn over currentBg; its alpha rises from 0 to 1 while backgroundFading is set, giving a
    /// crossfade from the old stage's picture to the new one.
    /// </summary>
    public Image fadingBg;

    private bool backgroundFading = false;
    private bool fadeBackground = false;
    private float fadingTime = 0f;

    public Text goalBikePrice2;
    public Text goalBikePrice3;
    public Text goalBikePrice5;
    public Text goalBikePrice6;
    public GameObject googleGamesIcon;
    public GameObject gameCenterIcon;
    public GameObject googleGamesIcon2;
    public GameObject gameCenterIcon2;
    public ScrollRect scrollRect;
    private bool moveRight = false;
    private bool moveLeft = false;
    private float initialPosition = 0f;
    private float currentValue = 0f;
    /// <summary>
    /// Seconds since the last accepted stage click. Update increases it every frame, and clickStage
    /// resets it only when the player is logged in and more than 0.8 s have passed.
    /// </summary>
    private float prevClickTime = 0f;
    /// <summary>
    /// Persisted counters for the rating prompt: rateClicked becomes 1 once Rate is pressed, and
    /// rateOpened counts how many times the prompt has been raised.
    /// </summary>
    private int rateClicked;
    private int rateOpened;

    /// <summary>
    /// Cached here as well as in Init, so the escape handler in Update can reach the
    /// controller even if Init has not run yet.
    /// </summary>
    private void Start() {
        menuController = GameObject.Find("MenuController");
    }

   

    /// <summary>
    /// Must run before the other handlers. It fills coins, stageselection and stageLocked through
    /// LoadSettings, then builds the view with SelectStage, which needs a non-null selection;
    /// SetScrollbarPosition tolerates null.
    /// </summary>
    public void Init()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = 1; //IOS
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            platform = 2; // Android
        }
        else
        {
            platform = 0;
        }
        menuController = GameObject.Find("MenuController");
       
        // Loading comes first because every line below reads the fields it fills.
        LoadSettings();

        // The n0 format prints a whole number with the culture's group separators, for example
        // 12500 as 12,500 under an English culture.
        coinsText.text = coins.ToString("n0");

        stageNameText.text = stageselection;
        unlockWindow.SetActive(false);
        rateWindow.SetActive(false);
        SelectStage();


        SetScrollbarPosition();
        // Saving here writes the loaded selection back into both selection fields of
        // PlayerPrefsManager and resets its trainingMode flag.
        SaveSettings();
        // Platform 2 shows the second pair of each icon set and hides the first; any other
        // platform value does the reverse.
        if (platform == 2) {
            // android
            googleGamesIcon.SetActive(false);
            gameCenterIcon.SetActive(true);
            googleGamesIcon2.SetActive(false);
            gameCenterIcon2.SetActive(true);
        } else {
            googleGamesIcon.SetActive(true);
            gameCenterIcon.SetActive(false);
            googleGamesIcon2.SetActive(true);
            gameCenterIcon2.SetActive(false);
        }

        // This runs last, so the prompt appears over the fully built screen and works from the
        // counters just loaded.
        CheckOpenRateWindow();
    }

    /// <summary>
    /// Input, the background fade and the scroll animation are all advanced here, once a
    /// frame, so a key-up is never missed; Time.deltaTime gives the frame's time.
    /// </summary>
    private void Update() {
        // GetKeyUp fires once per press rather than every frame the key is held. In Unity the
        // Android back button also reports as escape.
        if (Input.GetKeyUp("escape")) {
            menuController.GetComponent<MenuController>().OpenScreen("upgradeScreen");
        }

        if (backgroundFading) {
            // Alpha is twice the elapsed time, so it is 0.5 at 0.25 s and reaches 1 at 0.5 s, when
            // the flag clears and the overlay stays fully shown.
            fadingTime += Time.deltaTime;
            fadingBg.color = new Color(1f, 1f, 1f, fadingTime * 2f);
            if (fadingTime >= 0.5f) {
                backgroundFading = false;
            }
        }

        // moveRight is checked first, so if both flags are set, the left run waits until the right
        // run ends.
        if (moveRight) {
            
            // This branch runs on the first tick of a run only. Later ticks continue from
            // currentValue and write it back, so the run ignores where the view is moved in
            // between.
            if (initStartPosRight) {
                initialPosition = scrollRect.horizontalNormalizedPosition;
                initStartPosRight = false;
                currentValue = initialPosition;
            }
            // The view moves 2 normalized units per second, so starting from 0.4 it reaches 1 in
            // 0.3 s. Because the value is clamped to 0..1 and the increment is a full 1, hitting
            // the edge is what ends a run that starts inside that range.
            float movementIncrement = 1f;
            float speedUp = 2f;
            currentValue += speedUp * Time.deltaTime;

            currentValue = Mathf.Clamp(currentValue, 0f, 1f);
            scrollRect.horizontalNormalizedPosition = currentValue;
            if (currentValue > initialPosition + movementIncrement || currentValue == 1f ) {
                moveRight = false;
                // Re-arming the flag lets the next button press capture a fresh start position.
                initStartPosRight = true;
            }
        } else if (moveLeft){

            
            // Mirrors the right-hand run: it moves toward 0 at the same speed and stops at the
            // left edge.
            if (initStartPosLeft) {
                initialPosition = scrollRect.horizontalNormalizedPosition;
                initStartPosLeft = false;
                currentValue = initialPosition;
            }
            float movementIncrement = 1f;
            float speedUp = 2f;
            currentValue -= speedUp * Time.deltaTime;

            currentValue = Mathf.Clamp(currentValue, 0f, 1f);
            scrollRect.horizontalNormalizedPosition = currentValue;
            if (currentValue < initialPosition - movementIncrement || currentValue == 0f) {
                moveLeft = false;
                initStartPosLeft = true;
            }
        }
        // Grows without limit between accepted clicks; clickStage is the only place that resets
        // it.
        prevClickTime += Time.deltaTime;
    }

    /// <summary>
    /// Called by a button. This only sets a flag; the motion itself happens over several
    /// Update ticks.
    /// </summary>
    public void MoveRightScrollbar() {
        moveRight = true;
    }

    /// <summary>
    /// Counterpart of MoveRightScrollbar; Update moves the view toward 0 until it hits the left
    /// edge.
    /// </summary>
    public void MoveLeftScrollbar() {
        moveLeft = true;
    }

    /// <summary>
    /// Places the stage strip so the saved selection is in view. Each known stage maps to a fixed
    /// normalized position, a null or unknown selection goes to the left edge at 0, and the last
    /// four stages share the right edge at 1.
    /// </summary>
    private void SetScrollbarPosition() {
        float scrollbarPosition = 1f;
        if (stageselection == null) {
            scrollRect.horizontalNormalizedPosition = 0f;
            return;
        }
        if (stageselection.Equals("Alps")) {
            scrollbarPosition = 0f;
        } else if (stageselection.Equals("Greece")) {
            scrollbarPosition = 0.1f;
        } else if (stageselection.Equals("Canyon")) {
            scrollbarPosition = 0.3f;
        } else if (stageselection.Equals("Western")) {
            scrollbarPosition = 0.6f;
        } else if (stageselection.Equals("Island")) {
            scrollbarPosition = 0.8f;
        } else if (stageselection.Equals("Rock")) {
            scrollbarPosition = 1f;
        }else if (stageselection.Equals("Winter")) {
            scrollbarPosition = 1f;
        }else if (stageselection.Equals("Desert")) {
            scrollbarPosition = 1f;
        }else if (stageselection.Equals("Mountain")) {
            scrollbarPosition = 1f;
        }else {
            scrollbarPosition = 0f;
        }

        scrollRect.horizontalNormalizedPosition = scrollbarPosition;
    }

    /// <summary>
    /// Raises the rating prompt at most twice: once when the count exceeds 25 and, if Rate was
    /// never pressed, again above 50. Both tests run in one call, so with rateOpened 0 and a count
    /// of 60 the window shows once while rateOpened goes from 0 to 2, which retires the prompt.
    /// </summary>
    private void CheckOpenRateWindow() {
        
            
        if (rateOpened == 0 && PlayerPrefsManager.instance.countFromGame > 25) {
            rateWindow.SetActive(true);
            rateOpened++;
            // Saved at once so the raised counter persists even if the screen is left without
            // another save.
            SaveSettings();
        }
        if (rateOpened <= 1 && rateClicked == 0 && PlayerPrefsManager.instance.countFromGame > 50) {
            rateWindow.SetActive(true);
            rateOpened++;
            SaveSettings();
        }
    }



    /// <summary>
    /// Records that Rate was pressed, which blocks the second prompt in CheckOpenRateWindow; apart
    /// from closing the window, this is all it does.
    /// </summary>
    public void ClickRate() {
        ClickRateClose();
        rateClicked = 1;
        SaveSettings();
    }

    public void ClickRateClose() {
        rateWindow.SetActive(false);
    }

    /// <summary>
    /// A click on the stage already selected acts as a confirm: it plays if the stage is open and
    /// offers the unlock otherwise. A click on another stage switches the selection and rebuilds
    /// the view. Needs stageselection set, so Init must have run.
    /// </summary>
    public void clickStage(string stageName) {
        SoundMenuManager.instance.PlayClick();


        if (stageselection.Equals(stageName)) {
            if (playEnabled)
            {
                ClickPlay();
            }
            else
            {
                ShowUnlockWindow();
            }
            
        } else {
            // The old selection's picture goes onto currentBg before stageselection changes;
            // SelectStage then lays the new picture on fadingBg at alpha 0 and Update fades it in.
            // Swapping these two lines would fade the new picture over itself.
            SetCurrentBackground(stageselection);
            stageselection = stageName;

            // This branch only resets the click timer; it has no other effect here.
            if (PlayerPrefsManager.instance.loggedIn && prevClickTime > 0.8f) {
                
                prevClickTime = 0f;
            }

            SelectStage();

            stageNameText.text = stageselection;
            // Saving on every switch keeps the chosen stage after the screen or app is left.
            SaveSettings();
        }
    }

   

    /// <summary>
    /// Maps a stage name to its background sprite. The indexes do not follow stage order (Canyon 9,
    /// Rock 6, Mountain 8) and must match SetFadingBackground. Unknown names use index 0, and name
    /// must not be null.
    /// </summary>
    public void SetCurrentBackground(string name) {
        if (name.Equals("Alps")) {
            currentBg.sprite = backgroundImages[0];
        } else if (name.Equals("Greece")) {
            currentBg.sprite = backgroundImages[1];
        } else if (name.Equals("Canyon")) {
            currentBg.sprite = backgroundImages[9];
        } else if (name.Equals("Western")) {
            currentBg.sprite = backgroundImages[2];
        } else if (name.Equals("Island")) {
            currentBg.sprite = backgroundImages[3];
        } else if (name.Equals("Rock")) {
            currentBg.sprite = backgroundImages[6];
        } else if (name.Equals("Winter")) {
            currentBg.sprite = backgroundImages[4];
        } else if (name.Equals("Desert")) {
            currentBg.sprite = backgroundImages[5];
        } else if (name.Equals("Mountain")) {
            currentBg.sprite = backgroundImages[8];
        } else {
            currentBg.sprite = backgroundImages[0];
        }
    }

    /// <summary>
    /// Uses the same name-to-sprite table as SetCurrentBackground, applied to the overlay. The
    /// overlay then starts fully transparent with the fade timer at zero, so Update can raise it.
    /// </summary>
    public void SetFadingBackground(string stageName) {
        if (stageName.Equals("Alps")) {
            fadingBg.sprite = backgroundImages[0];
        }else if (stageName.Equals("Greece")) {
            fadingBg.sprite = backgroundImages[1];
        } else if (stageName.Equals("Canyon")) {
            fadingBg.sprite = backgroundImages[9];
        }else if (stageName.Equals("Western")) {
            fadingBg.sprite = backgroundImages[2];
        }else if (stageName.Equals("Island")) {
            fadingBg.sprite = backgroundImages[3];
        }else if (stageName.Equals("Rock")) {
            fadingBg.sprite = backgroundImages[6];
        }else if (stageName.Equals("Winter")) {
            fadingBg.sprite = backgroundImages[4];
        }else if (stageName.Equals("Desert")) {
            fadingBg.sprite = backgroundImages[5];
        }else if (stageName.Equals("Mountain")) {
            fadingBg.sprite = backgroundImages[8];
        } else {
            fadingBg.sprite = backgroundImages[0];
        }
        fadingBg.color = new Color(1f, 1f, 1f, 0f);
        backgroundFading = true;
        fadingTime = 0f;
    }

    /// <summary>
    /// Rebuilds everything that depends on the selection. It first hides every big image, selection
    /// panel and the big lock, then turns on the ones for stageselection and sets price and
    /// playEnabled from its lock flag. Hiding first ensures only one stage's widgets stay visible.
    /// </summary>
    private void SelectStage() {
        
        SetSmallStageImages();
        stageImage1Big.SetActive(false);
        stageImage2Big.SetActive(false);
        stageImage3Big.SetActive(false);
        stageImage4Big.SetActive(false);
        stageImage5Big.SetActive(false);

        stageImage6Big.SetActive(false);
        stageImage7Big.SetActive(false);

        stageImage9Big.SetActive(false);
        stageImage10Big.SetActive(false);
        bigLock.SetActive(false);

        panelSelected1.SetActive(false);
        panelSelected2.SetActive(false);
        panelSelected3.SetActive(false);
        panelSelected4.SetActive(false);
        panelSelected5.SetActive(false);

        panelSelected6.SetActive(false);
        panelSelected7.SetActive(false);

        panelSelected9.SetActive(false);
        panelSelected10.SetActive(false);

        // Alps has no lock flag and is always playable at price 0.
        if (stageselection.Equals("Alps")) {
            stageprice = 0;
            unlockPriceTextObject.SetActive(false);
            bestRecordObject.SetActive(true);
            playEnabled = true;
            stageImage1Big.SetActive(true);
            panelSelected1.SetActive(true);

        } else if (stageselection.Equals("Greece")) {
            panelSelected2.SetActive(true);
            // Prices rise along the strip, from 8,000 for Greece to 170,000 for Mountain.
            stageprice = 8000;
            stageImage2Big.SetActive(true);

            // A locked stage shows the big lock and its price in place of the best record and
            // cannot be played; an open one shows the record instead.
            if (stageLocked[1]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = stageprice.ToString("n0");
                bestRecordObject.SetActive(false);
            } else {
                playEnabled = true;
                bigLock.SetActive(false);
                unlockPriceTextObject.SetActive(false);
                bestRecordObject.SetActive(true);
            }
        } else if (stageselection.Equals("Canyon"))
        {
            // Canyon uses panel and image 10 but lock index 8, the same index SetSmallStageImages
            // ties to the stage10 widgets.
            panelSelected10.SetActive(true);
            stageprice = 15000;
            stageImage10Big.SetActive(true);

            if (stageLocked[8])
            {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = stageprice.ToString("n0");
                bestRecordObject.SetActive(false);
            }
            else
            {
                playEnabled = true;
                bigLock.SetActive(false);
                unlockPriceTextObject.SetActive(false);
                bestRecordObject.SetActive(true);
            }
        } else if (stageselection.Equals("Western")) {
            panelSelected3.SetActive(true);
            stageprice = 30000;
            stageImage3Big.SetActive(true);

            if (stageLocked[2]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = stageprice.ToString("n0");
                bestRecordObject.SetActive(false);
            } else {
                playEnabled = true;
                bigLock.SetActive(false);
                unlockPriceTextObject.SetActive(false);
                bestRecordObject.SetActive(true);
            }
        } else if (stageselection.Equals("Island")) {
            panelSelected4.SetActive(true);
            stageprice = 50000;
            stageImage4Big.SetActive(true);

            if (stageLocked[3]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = stageprice.ToString("n0");
                bestRecordObject.SetActive(false);
            } else {
                playEnabled = true;
                bigLock.SetActive(false);
                unlockPriceTextObject.SetActive(false);
                bestRecordObject.SetActive(true);
            }
        } else if (stageselection.Equals("Rock")) {
            panelSelected7.SetActive(true);
            stageprice = 70000;
            stageImage7Big.SetActive(true);

            if (stageLocked[6]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = stageprice.ToString("n0");
                bestRecordObject.SetActive(false);
            } else {
                playEnabled = true;
                bigLock.SetActive(false);
                unlockPriceTextObject.SetActive(false);
                bestRecordObject.SetActive(true);
            }
        }else if (stageselection.Equals("Winter")) {
            panelSelected5.SetActive(true);
            stageprice = 100000;
            stageImage5Big.SetActive(true);

            if (stageLocked[4]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = stageprice.ToString("n0");
                bestRecordObject.SetActive(false);
            } else {
                playEnabled = true;
                bigLock.SetActive(false);
                unlockPriceTextObject.SetActive(false);
                bestRecordObject.SetActive(true);
            }
        }else if (stageselection.Equals("Desert")) {
            panelSelected6.SetActive(true);
            stageprice = 130000;
            stageImage6Big.SetActive(true);

            if (stageLocked[5]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = stageprice.ToString("n0");
                bestRecordObject.SetActive(false);
            } else {
                playEnabled = true;
                bigLock.SetActive(false);
                unlockPriceTextObject.SetActive(false);
                bestRecordObject.SetActive(true);
            }
        }else if (stageselection.Equals("Mountain")) {
            panelSelected9.SetActive(true);
            stageprice = 170000;
            stageImage9Big.SetActive(true);

            if (stageLocked[7]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = stageprice.ToString("n0");
                bestRecordObject.SetActive(false);
            } else {
                playEnabled = true;
                bigLock.SetActive(false);
                unlockPriceTextObject.SetActive(false);
                bestRecordObject.SetActive(true);
            }
        }else {
            // An unknown name falls back to the first stage's visuals, playable at price 0.
            playEnabled = true;
            stageImage1Big.SetActive(true);
            panelSelected1.SetActive(true);
            
            stageprice = 0;
        }

        // The fade starts for every selection, including the one made by Init. The record must be
        // loaded and the goal numbers copied before SetGoalsInfo compares them.
        SetFadingBackground(stageselection);
        SetBestRecordText();
        SetGoalsNumbers();
        SetGoalsInfo();

    }

    /// <summary>
    /// Finds the selected stage in PlayerPrefsManager's parallel arrays by name and copies its
    /// goals. If no name matches, the previous selection's goals stay; if a name appears twice, the
    /// later entry wins because the loop does not stop.
    /// </summary>
    private void SetGoalsNumbers() {
        for (int i = 0; i < PlayerPrefsManager.instance.stagesQuantity; i++) {
            if (stageselection.Equals(PlayerPrefsManager.instance.stageName[i])) {
                goalMeters1 = PlayerPrefsManager.instance.goal1Meters[i];
                goalMeters2 = PlayerPrefsManager.instance.goal2Meters[i];
                goalMeters3 = PlayerPrefsManager.instance.goal3Meters[i];
                goalMeters4 = PlayerPrefsManager.instance.goal4Meters[i];

                goalCoins1 = PlayerPrefsManager.instance.goal1Coins[i];
                goalCoins2 = PlayerPrefsManager.instance.goal2Coins[i];
                goalCoins3 = PlayerPrefsManager.instance.goal3Coins[i];
            }
        }
    }

    /// <summary>
    /// Shows exactly one of the four star objects, testing the highest goal first. With goals of
    /// 500, 1000 and 2000 m and a record of 1200 m, the first test fails and the second shows two
    /// stars. The special goal is judged separately: green when met, red otherwise.
    /// </summary>
    private void SetGoalsInfo() {
        goalStars0.SetActive(false);
        goalStars1.SetActive(false);
        goalStars2.SetActive(false);
        goalStars3.SetActive(false);

        specialGoal1Red.SetActive(false);
        specialGoal1Green.SetActive(false);

        if (bestRecord >= goalMeters3) {
            goalStars3.SetActive(true);
        } else if (bestRecord >= goalMeters2) {
            goalStars2.SetActive(true);
        } else if (bestRecord >= goalMeters1) {
            goalStars1.SetActive(true);
        } else {
            goalStars0.SetActive(true);
        }

        if (bestRecord >= goalMeters4) {
            specialGoal1Green.SetActive(true);
        } else {
            specialGoal1Red.SetActive(true);
        }
    }

    /// <summary>
    /// Refreshes the small tiles. Each open stage shows its stored best record, rounded to whole
    /// meters and read under the key bestRecord plus its name; each locked stage shows its lock
    /// image and a faded 0m. The first tile has no lock check.
    /// </summary>
    private void SetSmallStageImages() {
        stage1MetersText.text = "0m";
        if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[0])) {
            float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[0]);
            // Math.Round on the float, widened to double, rounds halves to even by default, so
            // 12.5 shows as 12m and 13.5 as 14m.
            stage1MetersText.text = System.Math.Round(bestRec, 0) + "m";
        }

        // second stage
        if (stageLocked[1]) {
            stageImage2Locked.SetActive(true);
            stage2MetersText.text = "0m";
            // A 30% alpha marks the distance text of a locked stage. The open branch restores full
            // alpha, which matters because the same text object is reused once a stage is
            // unlocked.
            stage2MetersText.color = new Color(1, 1, 1, 0.3f);
        } else {
            stageImage2Locked.SetActive(false);
            stage2MetersText.color = new Color(1, 1, 1, 1f);
            if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[1])) {
                float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[1]);
                stage2MetersText.text = System.Math.Round(bestRec, 0) + "m";
            } else {
                stage2MetersText.text = "0m";
            }
        }

        

        

        // third stage
        if (stageLocked[2]) {
            stageImage3Locked.SetActive(true);
            stage3MetersText.text = "0m";
            stage3MetersText.color = new Color(1, 1, 1, 0.3f);
        } else {
            stageImage3Locked.SetActive(false);
            stage3MetersText.color = new Color(1, 1, 1, 1f);
            if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[2])) {
                float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[2]);
                stage3MetersText.text = System.Math.Round(bestRec, 0) + "m";
            } else {
                stage3MetersText.text = "0m";
            }
        }

        // fourth stage
        if (stageLocked[3]) {
            stageImage4Locked.SetActive(true);
            stage4MetersText.text = "0m";
            stage4MetersText.color = new Color(1, 1, 1, 0.3f);
        } else {
            stageImage4Locked.SetActive(false);
            stage4MetersText.color = new Color(1, 1, 1, 1f);
            if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[3])) {
                float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[3]);
                stage4MetersText.text = System.Math.Round(bestRec, 0) + "m";
            } else {
                stage4MetersText.text = "0m";
            }
        }

        if (stageLocked[4]) {
            stageImage5Locked.SetActive(true);
            stage5MetersText.text = "0m";
            stage5MetersText.color = new Color(1, 1, 1, 0.3f);
        } else {
            stageImage5Locked.SetActive(false);
            stage5MetersText.color = new Color(1, 1, 1, 1f);
            if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[4])) {
                float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[4]);
                stage5MetersText.text = System.Math.Round(bestRec, 0) + "m";
            } else {
                stage5MetersText.text = "0m";
            }
        }

        if (stageLocked[5]) {
            stageImage6Locked.SetActive(true);
            stage6MetersText.text = "0m";
            stage6MetersText.color = new Color(1, 1, 1, 0.3f);
        } else {
            stageImage6Locked.SetActive(false);
            stage6MetersText.color = new Color(1, 1, 1, 1f);
            if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[5])) {
                float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[5]);
                stage6MetersText.text = System.Math.Round(bestRec, 0) + "m";
            } else {
                stage6MetersText.text = "0m";
            }
        }

        if (stageLocked[6]) {
            stageImage7Locked.SetActive(true);
            stage7MetersText.text = "0m";
            stage7MetersText.color = new Color(1, 1, 1, 0.3f);
        } else {
            stageImage7Locked.SetActive(false);
            stage7MetersText.color = new Color(1, 1, 1, 1f);
            if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[6])) {
                float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[6]);
                stage7MetersText.text = System.Math.Round(bestRec, 0) + "m";
            } else {
                stage7MetersText.text = "0m";
            }
        }

        // Lock index 7 drives the stage9 widgets, and index 8 below drives stage10.
        if (stageLocked[7]) {
            stageImage9Locked.SetActive(true);
            stage9MetersText.text = "0m";
            stage9MetersText.color = new Color(1, 1, 1, 0.3f);
        } else {
            stageImage9Locked.SetActive(false);
            stage9MetersText.color = new Color(1, 1, 1, 1f);
            if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[7])) {
                float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[7]);
                stage9MetersText.text = System.Math.Round(bestRec, 0) + "m";
            } else {
                stage9MetersText.text = "0m";
            }
        }

        if (stageLocked[8]) {
            stageImage10Locked.SetActive(true);
            stage10MetersText.text = "0m";
            stage10MetersText.color = new Color(1, 1, 1, 0.3f);
        } else {
            stageImage10Locked.SetActive(false);
            stage10MetersText.color = new Color(1, 1, 1, 1f);
            if (PlayerPrefs.HasKey("bestRecord" + PlayerPrefsManager.instance.stageName[8])) {
                float bestRec = PlayerPrefs.GetFloat("bestRecord" + PlayerPrefsManager.instance.stageName[8]);
                stage10MetersText.text = System.Math.Round(bestRec, 0) + "m";
            } else {
                stage10MetersText.text = "0m";
            }
        }
    }

    

   

    /// <summary>
    /// Fills and opens the unlock dialog for the selected stage, choosing between the unlock and
    /// buy-coins buttons by comparing coins with stageprice. With 5,000 coins and Greece at 8,000,
    /// it shows the buy button and says 3,000 more coins are needed. stageprice must already be set
    /// by SelectStage.
    /// </summary>
    private void ShowUnlockWindow() {
        unlockHeaderText.text = "Unlock " + stageselection + "?";
        unlockCostText.text = "Unlock cost: " + stageprice.ToString("n0") + " coins";
        unlockWindow.SetActive(true);
        if (coins < stageprice) {
            buttonUnlock.SetActive(false);
            buttonBuyCoins.SetActive(true);
            youNeedCoinsText.text = "You need " + (stageprice - coins).ToString("n0") + " more coins.";
        } else {
            buttonUnlock.SetActive(true);
            buttonBuyCoins.SetActive(false);
            youNeedCoinsText.text = string.Empty;
        }
    }

    public void ClickUnlockCancel() {
        SoundMenuManager.instance.PlayClick();
        unlockWindow.SetActive(false);
    }


    /// <summary>
    /// Clears the lock flag of the selected stage when coins cover the price. Stages are matched
    /// through PlayerPrefsManager's stageName entries 1 to 8, so those must hold the names
    /// SelectStage tests. SelectStage sets playEnabled in every branch, so it overrides the
    /// assignment just before it.
    /// </summary>
    public void ClickUnlock() {
        SoundMenuManager.instance.PlayClick();
        if (stageselection.Equals(PlayerPrefsManager.instance.stageName[1]) && coins >= stageprice) {
            stageLocked[1] = false;
        } else if (stageselection.Equals(PlayerPrefsManager.instance.stageName[2]) && coins >= stageprice) {
            stageLocked[2] = false;
        } else if (stageselection.Equals(PlayerPrefsManager.instance.stageName[3]) && coins >= stageprice) {
            stageLocked[3] = false;
        } else if (stageselection.Equals(PlayerPrefsManager.instance.stageName[4]) && coins >= stageprice) {
            stageLocked[4] = false;
        } else if (stageselection.Equals(PlayerPrefsManager.instance.stageName[5]) && coins >= stageprice) {
            stageLocked[5] = false;
        } else if (stageselection.Equals(PlayerPrefsManager.instance.stageName[6]) && coins >= stageprice) {
            stageLocked[6] = false;
        }else if (stageselection.Equals(PlayerPrefsManager.instance.stageName[7]) && coins >= stageprice) {
            stageLocked[7] = false;
        }else if (stageselection.Equals(PlayerPrefsManager.instance.stageName[8]) && coins >= stageprice) {
            stageLocked[8] = false;
        }

        playEnabled = true;
        SelectStage();
        // The price is subtracted after SelectStage has set stageprice again for the same stage,
        // so the amount matches the one shown in the dialog.
        coins = coins - stageprice;
        coinsText.text = coins.ToString("n0");
        // Saved before closing so the new lock flag and coin total persist.
        SaveSettings();
        unlockWindow.SetActive(false);

        SendAnalytics();
    }

    private void SendAnalytics() {
        string bikename = PlayerPrefsManager.instance.GetBestBike();
    }

    /// <summary>
    /// Fills the goals window from the values SelectStage last loaded. Each goal box turns green on
    /// its own when the record reaches it, unlike the stars, which show one level. With a record of
    /// 1200 m and goals of 500, 1000, 2000 and 1500 m, boxes 1 and 2 turn green.
    /// </summary>
    public void ClickGoalsButton() {
        goalWindowHeaderText.text = "GOALS for " + stageselection;
        goalBoxGreen1.SetActive(false);
        goalBoxGreen2.SetActive(false);
        goalBoxGreen3.SetActive(false);
        goalBoxGreen4.SetActive(false);
        if (bestRecord >= goalMeters1) {
            goalBoxGreen1.SetActive(true);
        }
        if (bestRecord >= goalMeters2) {
            goalBoxGreen2.SetActive(true);
        }
        if (bestRecord >= goalMeters3) {
            goalBoxGreen3.SetActive(true);
        }
        if (bestRecord >= goalMeters4) {
            goalBoxGreen4.SetActive(true);
        }
        goalMetersText1.text = goalMeters1 + "m";
        goalMetersText2.text = goalMeters2 + "m";
        goalMetersText3.text = goalMeters3 + "m";
        goalMetersText4.text = goalMeters4 + "m";

        goalCoinsText1.text = goalCoins1 + " COINS";
        goalCoinsText2.text = goalCoins2 + " COINS";
        goalCoinsText3.text = goalCoins3 + " COINS";
    }

    public void ClickGoalsWindowCancel() {

    }

    

   

    /// <summary>
    /// Reads the stored record for the selected stage under the key bestRecord plus its name and
    /// shows it with one decimal; with no key, the record is 0. The goal displays then compare
    /// against bestRecord.
    /// </summary>
    private void SetBestRecordText() {
        
        if (PlayerPrefs.HasKey("bestRecord" + stageselection)) {
            bestRecord = PlayerPrefs.GetFloat("bestRecord" + stageselection);
            bestRecordText.text = System.Math.Round(bestRecord, 1) + " m";
        } else {
            bestRecord = 0;
            bestRecordText.text = "0 m";
        }
    }

    /// <summary>
    /// Saves first so the selection, the coins and a false trainingMode are stored before the menu
    /// switches screens.
    /// </summary>
    public void ClickTraining(){
        SoundMenuManager.instance.PlayClick();
        SaveSettings();
        menuController.GetComponent<MenuController>().OpenScreen("trainingScreen");
    }

    public void ClickBack() {
        SoundMenuManager.instance.PlayClick();
        SaveSettings();
        menuController.GetComponent<MenuController>().OpenScreen("upgradeScreen");
    }

    /// <summary>
    /// Saves before leaving. Players with fewer than 3 recorded drives go to the tutorial screen;
    /// everyone else goes to the loading screen and the GameRunning scene. A locked stage opens the
    /// unlock dialog instead.
    /// </summary>
    public void ClickPlay() {
        SoundMenuManager.instance.PlayClick();
        SaveSettings();
        if (playEnabled) {
            if (PlayerPrefsManager.instance.countDrive < 3)
            {
                menuController.GetComponent<MenuController>().OpenScreen("tutorialScreen");
            }
            else {
                menuController.GetComponent<MenuController>().OpenGameLoadScreen();
                SceneManager.LoadScene("GameRunning");
               
            }
        } else {
            ShowUnlockWindow();
        }
    }


    public void ClickTopList() {
    }

    // SAVE AND LOAD SETTINGS
    private void LoadSettings() {

        PlayerPrefsManager.instance.Load();
        coins = PlayerPrefsManager.instance.coins;

        stageselection = PlayerPrefsManager.instance.stageNormalselection;
        stageLocked = PlayerPrefsManager.instance.stageLocked;

        rateClicked = PlayerPrefsManager.instance.rateClicked;
        rateOpened = PlayerPrefsManager.instance.rateOpened;
    }

    /// <summary>
    /// Pushes this screen's state into PlayerPrefsManager and persists it. The selection goes into
    /// both stageselection and stageNormalselection, and trainingMode is always written as false.
    /// </summary>
    private void SaveSettings() {
        PlayerPrefsManager.instance.coins = coins;
        PlayerPrefsManager.instance.stageselection = stageselection;
        PlayerPrefsManager.instance.stageNormalselection = stageselection;
        PlayerPrefsManager.instance.stageLocked = stageLocked;

        PlayerPrefsManager.instance.rateClicked = rateClicked;
        PlayerPrefsManager.instance.rateOpened = rateOpened;

        PlayerPrefsManager.instance.trainingMode = false;

        PlayerPrefsManager.instance.Save();
    }
}

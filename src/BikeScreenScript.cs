using System;
using UnityEngine;
using UnityEngine.UI;


// the class that controls the bike screen
public class BikeScreenScript : MonoBehaviour {

    private GameObject menuController;                 //our script that controls the menu navigation
    /// <summary>
    /// Set once in Start from Application.platform.
    /// </summary>
    private int platform;                              //android 1, ios 2, 0 standalone
    
    private string  bikeselection;                     //all implemented bikes
    private int     bikesQuantity;                     //the number of bikes
    private string[] bikeName;                         //array of bike names
    private int[] bikePrice;                           //array of alowed iap bike prices
    private bool[] bikeLocked;                         //array of locked bikes
    public int coins;                                  //the total number of coins the player has collected
    private int bikeprice;                             //the currently selected bike price
    
    private float wheelieCoins = 1f;                   //the draw back depending on what bike you ride
    
    public GameObject selectedGrandPappa;              //when you select the bike it turns visible
    public GameObject selectedRetroRider;              //when you select the bike it turns visible
    public GameObject selectedMiniMoto;                //when you select the bike it turns visible
    public GameObject selectedCustomBike;              //when you select the bike it turns visible
    public GameObject selectedMonster;                 //when you select the bike it turns visible
    public GameObject selectedSuperCross;              //when you select the bike it turns visible
    public GameObject selectedStreetRacer;             //when you select the bike it turns visible
    public GameObject selectedQuadMoto;                //when you select the bike it turns visible
    public GameObject selectedTrialBike;               //when you select the bike it turns visible
    public GameObject selectedSuperSport;              //when you select the bike it turns visible
    public GameObject selectedRoadFighter;             //when you select the bike it turns visible
    public GameObject[] lockImage;                     //locked bikes

    // big Images
    public GameObject[] bigImage;                      //bike images that appear in the left section when you select them
    public GameObject bigLock;                         //locked bike image when big
    public GameObject unlockWindowButtonUnlock;        //the unlock button on the unlock window
    public GameObject unlockWindowButtonBuyCoins;      //the buy coins button on the unlock screen
    public GameObject unlockPriceTextObject;           //the price text of the bike when its locked
    
    // upgrade bars
    public GameObject[] tractionBar;                   //done in assets
    public GameObject[] speedBar;                      //done in assets
    public GameObject[] torqueBar;                     //done in assets
    public GameObject[] weightBar;                     //done in assets
    
    // rect transform for the upgrade bars
    private RectTransform[] tractionBarRectTransform;  //fire code rect transform for the upgrade bar
    private RectTransform[] speedBarRectTransform;     //fire code rect transform for the upgrade bar
    private RectTransform[] torqueBarRectTransform;    //fire code rect transform for the upgrade bar
    private RectTransform[] weightBarRectTransform;    //fire code rect transform for the upgrade bar
    
    public GameObject topSpeedBarBig;                  //the top speed bar that appears next to the big bike
    private RectTransform topSpeedBarBigRectTransform; //fire code rect transform for the top speed bar
    
    // text objects that need to be changed
    public Text unlockPriceText;                       //the unlock price text on the unlock window
    public Text coinsText;                             //the top of screen coin display
    public Text unlockHeaderText;                      //the purchase header cost when bike is locked
    public Text bikeNameText;                          //the bike name
    public Text unlockCostText;                        //the window text cost when bike needs unlocking
    public Text youNeedCoinsText;                      //"you need x more coins" text
    
    public GameObject unlockWindow;                    //the unlock window that appears when you press the unlock option
    public GameObject exitWindow;                      //on android, when you press the back button and the application quits
    
    int[] goalAwardOwned;                              //the owned status of the goal award.
    
    public GameObject scrollContent;                   //the scroll content that is populated with the bikes
    public ScrollRect scrollRect;                      //this is the holder of the scrollbar
    private bool moveRight = false;                    //bool for the arrow button, for scrolling left or right
    private bool moveLeft = false;                     //bool for the arrow button, for scrolling left or right
    private float initialPosition;                     //initial position
    private float currentValue;                        //current vale of the scrollbar

    public StageScreenScript stageScreen;              //reference to the stage screen script

    // special offer vars
    private int specialOfferEnabled;     //if 1 enabled, else disabled.
    private int specialOfferRideCount;
    public GameObject buyNowButton;
    public GameObject buyNowButton2;
    public Text buyNowText;
    public Text buyNow2Text;
    private bool showRoadFighterAd;
    
    // lifes
    public GameObject life1;
    public GameObject life2;
    public GameObject life3;
    public GameObject life4;
    /// <summary>
    /// Starts at 2 and is overwritten for every recognised bike in SetBikeInfo: 2 for the first six
    /// bikes, 3 for the rest.
    /// </summary>
    private int lifes = 2;

    //////////////////////////////////////////////////////////////////////////////////////////////////////
    
    private bool initStartPosRight = true;
    private bool initStartPosLeft = true;
    /// <summary>
    /// Cleared only by a locked recognised bike in SetBikeInfo. It gates proceeding, otherwise the
    /// unlock window opens.
    /// </summary>
    private bool playEnabled = true;

    void Start () {
    
        // Check which platform we are running on
        if (Application.platform == RuntimePlatform.Android) {
            platform = 1;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            platform = 2;
        }
        else{
            platform = 0;
        }
    
        // Initialize the menu controller
        menuController = GameObject.Find("MenuController");
    
        Init();
        
        // Set the background to the current stage background
        stageScreen.SetCurrentBackground(PlayerPrefsManager.instance.stageselection);
        // The current and fading backgrounds both start on the stored stage so no fade shows on
        // entry.
        stageScreen.SetFadingBackground(PlayerPrefsManager.instance.stageselection);
        
        
    }
    
    // Initialize the menu with the information from the PlayerPrefsManager
    public void Init () {
    
        // Must run first: bikesQuantity, bikeselection and the bike arrays used by every step
        // below come from here.
        LoadSettings();
        
        // Start playing the menu music
        SoundMenuManager.instance.PlayMenuMusic();
        
        // Set the position of the scrollbar to the position of the selected bike
        SetScrollbarPosition();
        
        // initialize the coins text amount
        coinsText.text = coins.ToString("n0");
        
        // Initialize the currently selected bike name
        bikeNameText.text = bikeselection;
        
        // get the right rect transform on the canvas
        topSpeedBarBigRectTransform = topSpeedBarBig.transform as RectTransform;
        
        // turn off unneccesary windows
        unlockWindow.SetActive(false);
        exitWindow.SetActive(false);
        buyNowButton2.SetActive(false);
        
        // Initialize the array for the rect transforms for the different bike information bars
        tractionBarRectTransform = new RectTransform[bikesQuantity];
        speedBarRectTransform = new RectTransform[bikesQuantity];
        torqueBarRectTransform = new RectTransform[bikesQuantity];
        weightBarRectTransform = new RectTransform[bikesQuantity];
        
        // loop through all ... set the rect transforms
        for (int i = 0; i < bikesQuantity; i++){
            tractionBarRectTransform[i] = tractionBar[i].transform as RectTransform;
            weightBarRectTransform[i] = weightBar[i].transform as RectTransform;
            speedBarRectTransform[i] = speedBar[i].transform as RectTransform;
            torqueBarRectTransform[i] = torqueBar[i].transform as RectTransform;
        }
        
        // Initialize the bike window with speed, acceleration, weight and handling information
        SetBikeInfo();
        
        // set all bike upgrade bars
        setUpgradeBars();
            
        // initialize the bar size
        SetScrollContentSize();
        
        
    }
    
    private void SetLifes(){
        // Only values 1 to 4 are handled. Any other value leaves the life icons as they were.
        if (lifes == 1)
        {
            life1.SetActive(true);
            life2.SetActive(false);
            life3.SetActive(false);
            life4.SetActive(false);
        }
        if (lifes == 2)
        {
            life1.SetActive(true);
            life2.SetActive(true);
            life3.SetActive(false);
            life4.SetActive(false);
        }
        if (lifes == 3)
        {
            life1.SetActive(true);
            life2.SetActive(true);
            life3.SetActive(true);
            life4.SetActive(false);
        }
        if (lifes == 4)
        {
            life1.SetActive(true);
            life2.SetActive(true);
            life3.SetActive(true);
            life4.SetActive(true);
        }
    }
    
    public void MoveRightScrollbar() {
        moveRight = true;
    }
    
    public void MoveLeftScrollbar() {
        moveLeft = true;
    }
    
    // Set the position of the scrollbar to the position of the currently selected bike
    private void SetScrollbarPosition() {
    
        // The positions are 0 at the left, 0.4 in the middle and 1 at the right. A null or
        // unrecognised selection scrolls to the left edge.
        float pos = 1;
     
        if (bikeselection == null){
            pos = 0;
            scrollRect.horizontalNormalizedPosition = pos;
            return;
        }
        
    
        if (bikeselection.Equals("Grand Pappa")){
            pos = 0;
        }
        else if (bikeselection.Equals("Retro Rider")){
            pos = 0;
        }
        else if (bikeselection.Equals("Custom Bike")){
            pos = 0;
        }
        else if (bikeselection.Equals("Monster")){
            pos = 0.4f;
        }
        else if (bikeselection.Equals("Street Racer")){
            pos = 0.4f;
        }
        else if (bikeselection.Equals("Mini Moto")){
            pos = 0.4f;
        }
        else if (bikeselection.Equals("Trial Bike")){
            pos = 1f;
        }
        else if (bikeselection.Equals("Super Cross")){
            pos = 1f;
        }
        else if (bikeselection.Equals("Quad Moto")){
            pos = 1f;
        }
        else if (bikeselection.Equals("Super Sport")){
            pos = 1f;
        }
        else if (bikeselection.Equals("Road Fighter")){
            pos = 1f;
        }
        else {
            pos = 0;
        }

        scrollRect.horizontalNormalizedPosition = pos;
    }
    
    // set the size of the scroll bar dependent on the activated bikes
    private void SetScrollContentSize() {

        // This counts active children, and the count is turned into pixels below.
        int width = 0;   // starting pixel width 
        
        // loop through all the bikes that are placed inside the scroll content object
        for (int i = 0; i < scrollContent.GetComponent<Transform>().childCount; i++) {
            if (scrollContent.GetComponent<Transform>().GetChild(i).gameObject.activeSelf) {
                width++;
            }
        }
        
        
        // Set the size of the content box of the scroll button
        scrollContent.GetComponent<RectTransform>().sizeDelta = new Vector2((180 * width), 237);
    }
    
    
    
    
    private void Update () {
        
        // Opens the exit window on every platform. Quitting happens only through ClickExitYes.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            exitWindow.SetActive(true);
        }
        
        
        
        // if the right arrow was pressed
        if (moveRight) {
                  
            // The start position is read once per press and re-armed when the run ends. The next
            // press then starts from wherever the scroll view is, including after a drag.
            if (initStartPosRight) {
                initialPosition = scrollRect.horizontalNormalizedPosition;
                initStartPosRight = false;
                currentValue = initialPosition;
            }
            
            float buttonStep = 1f;      // how big a step you want the arrow button to take
            float speed = 2f;           // how fast you want to move
            // Speed is in normalised scroll units per second. At 60 fps deltaTime is about 0.0167,
            // so each frame moves about 0.033 and a full sweep from 0 to 1 takes about half a
            // second.
            currentValue += speed * Time.deltaTime;
            currentValue = Mathf.Clamp(currentValue, 0f, 1f);
            scrollRect.horizontalNormalizedPosition = currentValue;

            // if the difference of the end value and the initial value are greater than the buttonstep, stop
            if ((currentValue > (initialPosition + buttonStep)) || (currentValue == 1)){
                moveRight = false;
                initStartPosRight = true;
            }     
        }
        
        // if the left arrow was pressed
        else if (moveLeft) {
           if (initStartPosLeft) {
                initialPosition = scrollRect.horizontalNormalizedPosition;
                initStartPosLeft = false;
                currentValue = initialPosition;
            }
        
            float buttonStep = 1f;      // how big a step you want the arrow button to take
            float speed = 2f;           // how fast you want to move
            currentValue -= speed * Time.deltaTime;
            currentValue = Mathf.Clamp(currentValue, 0f, 1f);
            scrollRect.horizontalNormalizedPosition = currentValue;

            // if the difference of the end value and the initial value are greater than the buttonstep, stop
            if ((currentValue < (initialPosition - buttonStep)) || (currentValue == 0)){
                moveLeft = false;
                initStartPosLeft = true;
            }     
        }
    }
    
    // Set all the bike upgrades on the main screen
    private void setUpgradeBars() {
        for (int i = 0; i < bikesQuantity; i++) {
            
            int traction = 0;
            int speed = 0;
            int torque = 0;
            int weight = 0;
            
            // loop through all the bikes and set their upgrade bars to the stored data
            // loop through all the bikes
            if (PlayerPrefs.HasKey("traction" + bikeName[i])) {
                traction = PlayerPrefs.GetInt("traction" + bikeName[i]);
            }
            if (PlayerPrefs.HasKey("speed" + bikeName[i])) {
                speed = PlayerPrefs.GetInt("speed" + bikeName[i]);
            }
            if (PlayerPrefs.HasKey("torque" + bikeName[i])) {
                torque = PlayerPrefs.GetInt("torque" + bikeName[i]);
            }
            if (PlayerPrefs.HasKey("weight" + bikeName[i])) {
                weight = PlayerPrefs.GetInt("weight" + bikeName[i]);
            }
                
            // Each upgrade level is 11 px of bar width at a fixed height of 20. For example, level
            // 5 gives a bar 55 px wide.
            tractionBarRectTransform[i].sizeDelta = new Vector2(traction * 11f, 20f);
            speedBarRectTransform[i].sizeDelta = new Vector2(speed * 11f, 20f);
            torqueBarRectTransform[i].sizeDelta = new Vector2(torque * 11f, 20f);
            weightBarRectTransform[i].sizeDelta = new Vector2(weight * 11f, 20f);
        }
    }
    
	// On clicking any bike, set the info for that bike
    public void ClickBike(string bikeName) {
        SoundMenuManager.instance.PlayClick();
        
        // bikeselection must be non-null here because Equals is called on it. A second click on
        // the already selected bike acts as proceed, or opens the unlock window while it is
        // locked. A first click only selects the bike.
        if (bikeselection.Equals(bikeName)) {
            if (playEnabled) {
                ClickNext();
            }
            else {
                ShowUnlockWindow();
            }
        }
        else {
            bikeselection = bikeName;
            
            SetBikeInfo();    
            
            bikeNameText.text = bikeselection;
        }   
    }
    
    // Set the info for the currently chosen bike
    private void SetBikeInfo() {
    
        // Locks and highlights are reset on every call so that only the current bike ends up
        // marked.
        SetSmallBikeLocks();
        
        // disable all bikes as highlighted
        selectedGrandPappa.SetActive(false);
        selectedRetroRider.SetActive(false);
        selectedMiniMoto.SetActive(false);
        selectedCustomBike.SetActive(false);
        selectedSuperCross.SetActive(false);
        selectedMonster.SetActive(false);
        selectedStreetRacer.SetActive(false);
        selectedTrialBike.SetActive(false);
        selectedQuadMoto.SetActive(false);
        selectedSuperSport.SetActive(false);
        selectedRoadFighter.SetActive(false);
        
        // Disable all current big images
        for (int i = 0; i < bikesQuantity; i++) {
            bigImage[i].SetActive(false);
        }
        
        // disable all big locks;
        bigLock.SetActive(false);
        // The second buy button is hidden on every call and shown again only for a locked Road
        // Fighter.
        ShowBuyNowButton2(false);
        
        // The indices 0..10 below must match the order of bikePrice, bikeLocked, bigImage and
        // lockImage. Reordering the bikes in PlayerPrefsManager or the inspector arrays shows the
        // wrong price, lock or image.
        int bikeToSelect = 0;
    
        // show the proper images and details etc
        if (bikeselection.Equals("Grand Pappa")) {
            // Grand Pappa never checks bikeLocked, so it is always playable and never shows the
            // big lock.
            bikeToSelect = 0;
            selectedGrandPappa.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 1f;
            lifes = 2;
            // The top speed bar width in pixels ranges from 13 for this bike up to 70 for Super
            // Sport. The height stays at 20.9.
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(13f,20.9f);
            playEnabled = true;
            bigImage[bikeToSelect].SetActive(true);
            unlockPriceTextObject.SetActive(false);
        }
        else if (bikeselection.Equals("Retro Rider")) {
            bikeToSelect = 1;
            selectedRetroRider.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 2f;
            lifes = 2;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(20f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }
        else if (bikeselection.Equals("Custom Bike")) {
            bikeToSelect = 2;
            selectedCustomBike.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 3f;
            lifes = 2;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(30f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }    
        else if (bikeselection.Equals("Monster")) {
            bikeToSelect = 3;
            selectedMonster.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 4f;
            lifes = 2;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(35f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }
        else if (bikeselection.Equals("Street Racer")) {
            bikeToSelect = 4;
            selectedStreetRacer.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 4.5f;
            lifes = 2;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(45f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }    
        else if (bikeselection.Equals("Mini Moto")) {
            bikeToSelect = 5;
            selectedMiniMoto.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 5f;
            lifes = 2;
            // This is overwritten by either branch below.
            unlockPriceTextObject.SetActive(false);
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(50f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }
        else if (bikeselection.Equals("Super Cross")) {
            bikeToSelect = 6;
            selectedSuperCross.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 6f;
            lifes = 3;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(58f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }
        else if (bikeselection.Equals("Trial Bike")) {
            bikeToSelect = 7;
            selectedTrialBike.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 5.5f;
            lifes = 3;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(55f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }    
        else if (bikeselection.Equals("Quad Moto")) {
            bikeToSelect = 8;
            selectedQuadMoto.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 6.5f;
            lifes = 3;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(50f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }
        else if (bikeselection.Equals("Super Sport")) {
            bikeToSelect = 9;
            selectedSuperSport.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 7f;
            lifes = 3;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(70f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }
        else if (bikeselection.Equals("Road Fighter")) {
            bikeToSelect = 10;
            selectedRoadFighter.SetActive(true);
            bikeprice = bikePrice[bikeToSelect];
            wheelieCoins = 8f;
            lifes = 3;
            topSpeedBarBigRectTransform.sizeDelta = new Vector2(65f,20.9f);
            bigImage[bikeToSelect].SetActive(true);
            if (bikeLocked[bikeToSelect]) {
                playEnabled = false;
                bigLock.SetActive(true);
                unlockPriceTextObject.SetActive(true);
                unlockPriceText.text = bikeprice.ToString("n0");
                ShowBuyNowButton2(true);
            }
            else {
                playEnabled = true;
                unlockPriceTextObject.SetActive(false);
            }
        }
        else {
            // An unrecognised name falls back to the first bike's image and highlight with price 0
            // and play enabled. lifes keeps its previous value and the unlock price object keeps
            // its state.
            playEnabled = true;
            bigImage[0].SetActive(true);
            selectedGrandPappa.SetActive(true);
            bikeprice = 0;
            wheelieCoins = 1f;
        }
        
        SetLifes();
    }
    
    // display the correct locks on the smallbikes
    private void SetSmallBikeLocks() {
        for (int i = 0; i < bikesQuantity; i++) {
            // Each small icon's lock mirrors bikeLocked at the same index.
            if (bikeLocked[i]) {
                lockImage[i].SetActive(true);
            }
            else {
                lockImage[i].SetActive(false);
            }
        }
    }
    
    // On clicking the proceed button
    public void ClickNext() {
        SoundMenuManager.instance.PlayClick();
        if (playEnabled) {
            // Saved before switching screens so the upgrade screen sees this selection, its
            // wheelieCoins and its lifes.
            SaveSettings();
            menuController.GetComponent<MenuController>().OpenScreen ("upgradeScreen");
        }
        else {
            ShowUnlockWindow();
        }  
    }
    
    private void ShowUnlockWindow() {
        unlockHeaderText.text = "Unlock " + bikeselection + "?";
        unlockCostText.text = "Unlock cost: " + bikeprice.ToString("n0") + " coins";
        unlockWindow.SetActive(true);
        
        // turn off / on ?? coins message
        if (coins < bikeprice) {
            unlockWindowButtonUnlock.SetActive(false);
            unlockWindowButtonBuyCoins.SetActive(true);
            // For example, a price of 5,000 with 1,200 coins shows "You need 3,800 more coins".
            // The "n0" format adds group separators according to the current culture.
            int more = bikeprice - coins;
            youNeedCoinsText.text = "You need " + more.ToString("n0") + " more coins.";
        }
        else {
            unlockWindowButtonUnlock.SetActive(true);
            unlockWindowButtonBuyCoins.SetActive(false);
            youNeedCoinsText.text = string.Empty;
        }
        
        // special offers for roadfighter---------------------
        buyNowButton.SetActive(false);
        if (bikeselection.Equals("Road Fighter")){
            
            buyNowButton.SetActive(true);
        }  
    }
    
    /// <summary>
    /// Setting the button's active state directly from the flag would behave the same.
    /// </summary>
    private void ShowBuyNowButton2(bool show) {
        
        if (!show) {
            buyNowButton2.SetActive(false);
        }
        else {
            buyNowButton2.SetActive(true);
        }
    }
    
    public void BuyRoadFighter() {
        // Switches the selection without a click sound and refreshes the panel. That leaves the
        // Road Fighter lock and price in view before any purchase.
        bikeselection = "Road Fighter";
        SetBikeInfo();
        bikeNameText.text = bikeselection;
    }
    
    // This is triggered by a successful purchase on the roadfighter monster bike
    public void IAPCallBack(bool succeeded, string productId) {
        if (succeeded) {
            Debug.Log("Bought: " + productId);
            
            // set the bike to bought and setsettings
            for(int i = 0; i < bikesQuantity; ++i) {
                // The bike unlocked is the one matching the current selection, not productId,
                // which is only logged. The selection must still be the purchased bike when this
                // callback runs. No coins are deducted.
                if (bikeselection.Equals(bikeName[i])) {
                    bikeLocked[i] = false;
                }
            }
            
            playEnabled = true;
            
            SetBikeInfo();
            
            SoundMenuManager.instance.PlayCash();
            SaveSettings();
            unlockWindow.SetActive(false);
            
            SendAnalytics();    // Send analytics
        }
        else {
            Debug.Log("Purchase failed");
        }        
    }
    
    
    public void ClickUnlockCancel() {
        SoundMenuManager.instance.PlayClick();
        unlockWindow.SetActive(false);
    }
    
    public void ClickUnlock() {
        // only unlock when the player has enough coins
        if (coins < bikeprice) {
            return;
        }
        
        // set the bike to bought and setsettings
        for(int i = 0; i < bikesQuantity; ++i) {
            if (bikeselection.Equals(bikeName[i])) {
                if (coins >= bikeprice) {
                    bikeLocked[i] = false;
                }
            }
        }
        
        // enable the play button and reset the bike info
        playEnabled = true;
        
        SetBikeInfo();
        
        // Coins are deducted after SetBikeInfo, which does not read coins. The text refresh and
        // SaveSettings below must follow so that the display and storage hold the reduced total.
        coins -= bikeprice;
        
        SoundMenuManager.instance.PlayCash();
        
        coinsText.text = coins.ToString("n0");
        
        // Set on every coin unlock, whichever bike was bought, and persisted by SaveSettings
        // below.
        showRoadFighterAd = true;           // If you accidentally bought the game unlock on purpouse, show the ad again.
        
        // Persists coins, the unlocked flag and the selection together, so a restart cannot keep
        // the bike while restoring the coins.
        SaveSettings();
        unlockWindow.SetActive(false);
        
        SendAnalytics();    // Send analytics
    }
    
    // Special ad unlock of road fighter
    public void UnlockPurchasedRoadFighter() {
        
        // set the bike to bought and setsettings
        for(int i = 0; i < bikesQuantity; ++i) {
            // This unlocks whatever bike is currently selected, not Road Fighter by name, so that
            // bike must be selected first, as BuyRoadFighter does. Coins are left unchanged.
            if (bikeselection.Equals(bikeName[i])) {
                bikeLocked[i] = false;
            }
        }
        
        // enable the play button and reset the bike info
        playEnabled = true;
        
        SetBikeInfo();
        
        SoundMenuManager.instance.PlayCash();
        
        coinsText.text = coins.ToString("n0");

        SaveSettings();
        unlockWindow.SetActive(false);
        
        SendAnalytics();       // Send analytics
    }
    
    private void SendAnalytics() {
        
        string bestStage = PlayerPrefsManager.instance.GetBestStage();
        
    }
    
    public void ClickExitYes() {
        SoundMenuManager.instance.StopMenuMusic();
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();
    }
    
    public void ClickExitCancel() {
        SoundMenuManager.instance.PlayClick();
        exitWindow.SetActive(false);
    }
    
    private void LoadSettings() {
        // Load must run before the fields are read, or they hold whatever PlayerPrefsManager had
        // before.
        PlayerPrefsManager.instance.Load();
        
        coins = PlayerPrefsManager.instance.coins;
        bikeselection = PlayerPrefsManager.instance.bikeselection;
        bikesQuantity = PlayerPrefsManager.instance.bikesQuantity;
        bikeLocked = PlayerPrefsManager.instance.bikeLocked;
        bikeName = PlayerPrefsManager.instance.bikeName;
        bikePrice = PlayerPrefsManager.instance.bikePrice;
        goalAwardOwned = PlayerPrefsManager.instance.goalAwardOwned;
        
        specialOfferEnabled = PlayerPrefsManager.instance.specialOfferEnabled;
        specialOfferRideCount = PlayerPrefsManager.instance.specialOfferRideCount;
        showRoadFighterAd = PlayerPrefsManager.instance.showRoadFighterAd;

    }
    
    private void SaveSettings() {
        // Only state this screen can change is written back. Prices, names and the bike count are
        // left to PlayerPrefsManager.
        PlayerPrefsManager.instance.coins = coins;
        PlayerPrefsManager.instance.bikeselection = bikeselection;
        // The wheelie value of the current selection is what gets stored, so it must be set by
        // SetBikeInfo before saving.
        PlayerPrefsManager.instance.wheelieCoins = wheelieCoins;
        PlayerPrefsManager.instance.bikeLocked = bikeLocked;

        
        PlayerPrefsManager.instance.specialOfferEnabled = specialOfferEnabled;
        PlayerPrefsManager.instance.specialOfferRideCount = specialOfferRideCount;
        PlayerPrefsManager.instance.showRoadFighterAd = showRoadFighterAd;
        
        // The stored lives are those of the selected bike: 2 or 3, or the previous value after the
        // fallback branch.
        PlayerPrefsManager.instance.currentLifes = lifes;
        
        // Called last, after every field has been assigned.
        PlayerPrefsManager.instance.Save();
    }
}

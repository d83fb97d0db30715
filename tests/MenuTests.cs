// The menu's jobs, each played from the example's start, then the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test builds a fresh Play, which writes its prefs, starts the menu, and deletes the file
/// when its using block ends. Tests that need two starting states open one Play after the other.
/// PlayerPrefs, the prefs manager and the sound manager are shared statics, so asserts on them read
/// whatever the last start or command left.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Shorthand for the prefs manager's shared instance, read after play has left the menu.
    /// </summary>
    static PlayerPrefsManager Prefs { get { return PlayerPrefsManager.instance; } }

    [Fact]
    public void Job01_StartsOnTheBikeScreenWithMenuMusic()
    {
        // No prefs are written, so this is a first start: Grand Pappa selected, 0 coins, the bike
        // screen shown and menuMusic playing.
        using var p = new Play();
        Assert.True(p.Active("bikeScreen"));
        Assert.False(p.Active("upgradeScreen"));
        Assert.Equal("Grand Pappa", p.Text("bikeNameText"));
        Assert.Equal("0", p.Text("coinsText"));
        Assert.True(SoundMenuManager.instance.musicSource.isPlaying);
        Assert.Equal("menuMusic", SoundMenuManager.instance.musicSource.clip.name);
    }

    [Fact]
    public void Job02_ChoosesABikeAndScrolls()
    {
        using var p = new Play();
        // Selecting a locked bike moves the selection marker and shows that bike's big image,
        // lock, price and lives; for Super Cross that is 30,000 and three lives.
        p.Run("tap Super Cross");
        Assert.Equal("Super Cross", p.Text("bikeNameText"));
        Assert.True(p.Active("selectedSuperCross"));
        Assert.False(p.Active("selectedGrandPappa"));
        Assert.True(p.Active("bigImage6"));
        Assert.True(p.Active("bigLock"));
        Assert.Equal("30,000", p.Text("unlockPriceText"));
        Assert.True(p.Active("life3"));
        // Thirty frames let the scroll reach its end, so the position is exactly 1, and after the
        // left button exactly 0.
        p.Run("click bikeScreen MoveRightScrollbar", "frames 30");
        Assert.Equal(1f, p.Get<ScrollRect>("scrollRect").horizontalNormalizedPosition);
        p.Run("click bikeScreen MoveLeftScrollbar", "frames 30");
        Assert.Equal(0f, p.Get<ScrollRect>("scrollRect").horizontalNormalizedPosition);
    }

    [Fact]
    public void Job03_UnlocksABikeWithCoins()
    {
        // 2,500 coins cover Retro Rider's 2,000 price, so ClickNext on the locked bike opens the
        // unlock window with its Unlock button. Unlocking leaves 2500 - 2000 = 500 and stores
        // bikeLocked1 as 0.
        using var p = new Play(("coins", 2500));
        p.Run("tap Retro Rider", "click bikeScreen ClickNext");
        Assert.True(p.Active("unlockWindow"));
        Assert.True(p.Active("unlockWindowButtonUnlock"));
        Assert.Equal("Unlock cost: 2,000 coins", p.Text("unlockCostText"));
        p.Run("click bikeScreen ClickUnlock");
        Assert.False(p.Active("unlockWindow"));
        Assert.False(p.Active("lockImage1"));
        Assert.Equal("500", p.Text("coinsText"));
        Assert.Equal(0, PlayerPrefs.GetInt("bikeLocked1"));
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void Job04_BuyRoadFighterFromTheUpgradeScreenThenTheStorePays()
    {
        using var p = new Play();
        // BuyRoadFighter goes back to the bike screen with Road Fighter shown, still locked, and
        // its buy button up; nothing is bought yet.
        p.Run("click bikeScreen ClickNext", "click upgradeScreen BuyRoadFighter");
        Assert.True(p.Active("bikeScreen"));
        Assert.Equal("Road Fighter", p.Text("bikeNameText"));
        Assert.True(p.Active("bigLock"));
        Assert.True(p.Active("buyNowButton2"));
        // ClickNext on the locked bike opens the unlock window instead of the upgrade screen, and
        // the saved selection stays Grand Pappa.
        p.Run("click bikeScreen ClickNext");
        Assert.True(p.Active("unlockWindow"));
        Assert.False(p.Active("upgradeScreen"));
        Assert.Equal("Grand Pappa", PlayerPrefs.GetString("bikeselection"));
        // The store's answer is given by calling IAPCallBack directly: success logs the product,
        // unlocks bike 10 and saves it as the selection.
        p.Get<BikeScreenScript>("bikeScreen").IAPCallBack(true, "road_fighter");
        Assert.Contains("Bought: road_fighter", p.log);
        Assert.False(p.Active("lockImage10"));
        Assert.Equal(0, PlayerPrefs.GetInt("bikeLocked10"));
        Assert.Equal("Road Fighter", PlayerPrefs.GetString("bikeselection"));
    }

    [Fact]
    public void Job05_ExitWindow()
    {
        using var p = new Play();
        // Escape on the bike screen opens the exit window. Cancel closes it, and yes sets
        // Host.quit and stops the music.
        p.Run("key escape");
        Assert.True(p.Active("exitWindow"));
        p.Run("click bikeScreen ClickExitCancel");
        Assert.False(p.Active("exitWindow"));
        p.Run("key escape", "click bikeScreen ClickExitYes");
        Assert.True(Host.quit);
        Assert.False(SoundMenuManager.instance.musicSource.isPlaying);
    }

    [Fact]
    public void Job06_BuysAnUpgrade()
    {
        // With 2,100 coins, traction level 1 costs 59, which leaves 2,041, and level 2 then shows
        // COST 114. The upgrade-screen bar is 14 wide at level 1, and the wheel friction becomes
        // 0.159.
        using var p = new Play(("coins", 2100));
        p.Run("click bikeScreen ClickNext");
        Assert.True(p.Active("newBikeAvailable"));
        p.Run("click upgradeScreen ClickSelectUpgrade traction");
        Assert.True(p.Active("windowUpgrade"));
        Assert.Equal("COST: 59", p.Text("windowCostText"));
        p.Run("click upgradeScreen ClickAddUpgrade 1");
        Assert.False(p.Active("windowUpgrade"));
        Assert.Equal("2,041", p.Text("coinsText"));
        Assert.Equal("COST 114", p.Text("cost_tractionText"));
        Assert.Equal(14f, p.Get<RectTransform>("tractionBar").sizeDelta.x);
        Assert.Equal(0.159f, p.Get<UpgradeScreenScript>("upgradeScreen").wheelMaterial.friction, 3);
        Assert.Equal(1, PlayerPrefs.GetInt("tractionGrand Pappa"));
        Assert.True(p.Active("newBikeAvailable"));
    }

    [Fact]
    public void Job07_AfterRaceCoinBonusThroughARewardedVideo()
    {
        // fromGameScreen 1 makes the menu open on the upgrade screen, as after a race. At
        // countFromGame 6 the coin bonus button shows.
        using var p = new Play(("fromGameScreen", 1), ("countFromGame", 6), ("coins", 100));
        Assert.True(p.Active("upgradeScreen"));
        Assert.True(p.Active("coinBonusButton"));
        // The bonus is read from the private field rather than fixed, so the asserts hold for any
        // amount: the coins grow by it, both labels show it, and fromGameScreen is cleared to 0.
        int bonus = (int)p.Field<UpgradeScreenScript>("upgradeScreen", "bonusCoins");
        Assert.Equal(bonus + " COINS", p.Text("coinBonusText"));
        p.Run("click upgradeScreen OpenCoinBonusWindow");
        Assert.True(p.Active("coinBonusWindow"));
        p.Run("click upgradeScreen WatchCoinBonusVideo");
        Assert.Equal(100 + bonus, PlayerPrefs.GetInt("coins"));
        Assert.Equal("You got " + bonus + " coins!", p.Text("GotCoinsText"));
        Assert.Equal(0, PlayerPrefs.GetInt("fromGameScreen"));
    }

    [Fact]
    public void Job08_SpecialOfferResultAndWindow()
    {
        using var p = new Play(("coins", 100));
        p.Run("click bikeScreen ClickNext");
        UpgradeScreenScript upgrade = p.Get<UpgradeScreenScript>("upgradeScreen");
        // A failed purchase only logs. A successful special_offer1 logs the product and leaves the
        // coins at 100.
        upgrade.IAPCallBack(false, "special_offer1");
        Assert.Contains("Purchase failed", p.log);
        upgrade.IAPCallBack(true, "special_offer1");
        Assert.Contains("Bought: special_offer1", p.log);
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
        // The special offer window is opened by hand so that its close button can be clicked.
        upgrade.windowSpecialOffer.SetActive(true);
        p.Run("click upgradeScreen CloseSpecialOfferWindow");
        Assert.False(p.Active("windowSpecialOffer"));
    }

    [Fact]
    public void Job09_NavigatesBetweenScreens()
    {
        using var p = new Play();
        // The screens run bike, upgrade, stage. Clothes opens from the upgrade screen and training
        // from the stage screen, and each Back returns to the screen that opened it.
        p.Run("click bikeScreen ClickNext");
        Assert.True(p.Active("upgradeScreen"));
        p.Run("click upgradeScreen ClickNext");
        Assert.True(p.Active("stageScreen"));
        p.Run("click stageScreen ClickBack");
        Assert.True(p.Active("upgradeScreen"));
        p.Run("click upgradeScreen ClickClothes");
        Assert.True(p.Active("clothesScreen"));
        p.Run("click clothesScreen ClickBack", "click upgradeScreen ClickNext", "click stageScreen ClickTraining");
        Assert.True(p.Active("trainingScreen"));
        // Training's Back lands on the stage screen, and escape there gives the upgrade screen, so
        // escape steps back one screen as Back does, ending on the bike screen.
        p.Run("click trainingScreen ClickBack", "key escape");
        Assert.True(p.Active("upgradeScreen"));
        p.Run("key escape");
        Assert.True(p.Active("bikeScreen"));
        Assert.False(p.Active("upgradeScreen"));
    }

    [Fact]
    public void Job10_ChoosesAStageWithItsRecordStarsAndGoals()
    {
        // With countDrive 3 and a best of 260.4 m, the record shows one decimal and the stage card
        // whole metres. The stage shows two stars, and the first special goal is still red.
        using var p = new Play(("countDrive", 3), ("bestRecordAlps", 260.4f));
        p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext");
        Assert.Equal("260.4 m", p.Text("bestRecordText"));
        Assert.Equal("260m", p.Text("stage1MetersText"));
        Assert.True(p.Active("goalStars2"));
        Assert.True(p.Active("specialGoal1Red"));
        p.Run("click stageScreen ClickGoalsButton");
        // The goals window lists each goal's metres and coins. For 260.4 m, box 2 is green and box
        // 3 is not.
        Assert.Equal("100m", p.Text("goalMetersText1"));
        Assert.Equal("600 COINS", p.Text("goalCoinsText3"));
        Assert.True(p.Active("goalBoxGreen2"));
        Assert.False(p.Active("goalBoxGreen3"));
        // Tapping Greece starts a background fade: fadingBg takes Greece's image over the current
        // one, and 30 frames bring its alpha to 1.
        p.Run("tap Greece");
        Assert.Equal("Greece", p.Text("stageNameText"));
        Assert.True(p.Active("panelSelected2"));
        Assert.True(p.Active("bigLock"));
        Assert.Equal("8,000", p.Text("unlockPriceText"));
        Assert.Equal("backgroundImages1", p.Get<Image>("fadingBg").sprite.name);
        Assert.Equal("backgroundImages0", p.Get<Image>("currentBg").sprite.name);
        p.Run("frames 30");
        Assert.True(p.Get<Image>("fadingBg").color.a >= 1f);
        p.Run("click stageScreen MoveRightScrollbar", "frames 30");
        Assert.Equal(1f, p.Get<ScrollRect>("scrollRect").horizontalNormalizedPosition);
    }

    [Fact]
    public void Job11_UnlocksAStage()
    {
        using var p = new Play(("coins", 9000));
        // With 9,000 coins, the unlock window is up after two taps on Greece. Paying 8,000 leaves
        // 1,000 and stores stageLocked1 as 0, while Greece's image is stageImage2Locked.
        p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext", "tap Greece", "tap Greece");
        Assert.True(p.Active("unlockWindow"));
        Assert.True(p.Active("buttonUnlock"));
        p.Run("click stageScreen ClickUnlock");
        Assert.Equal("1,000", p.Text("coinsText"));
        Assert.False(p.Active("bigLock"));
        Assert.False(p.Active("stageImage2Locked"));
        Assert.Equal(0, PlayerPrefs.GetInt("stageLocked1"));
    }

    [Fact]
    public void Job12_RatePromptAfter25Races()
    {
        // After 26 races with no rate flags, entering the stage screen shows the rate prompt.
        // After ClickRate sets rateClicked to 1, it no longer shows.
        using var p = new Play(("countFromGame", 26));
        p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext");
        Assert.True(p.Active("rateWindow"));
        p.Run("click stageScreen ClickRate");
        Assert.False(p.Active("rateWindow"));
        Assert.Equal(1, PlayerPrefs.GetInt("rateClicked"));
        p.Run("click stageScreen ClickBack", "click upgradeScreen ClickNext");
        Assert.False(p.Active("rateWindow"));
    }

    [Fact]
    public void Job13_PlayOpensTheTutorialThenTheRace()
    {
        using var p = new Play();
        // With countDrive 0, Play opens the tutorial first. The tutorial's own Play loads the
        // race, where a WorldController exists and MenuController is gone.
        p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext", "click stageScreen ClickPlay");
        Assert.True(p.Active("tutorialScreen"));
        p.Run("click tutorialScreen ClickPlay");
        Assert.NotNull(p.Get<WorldController>("WorldController"));
        Assert.Null(GameObject.Find("MenuController"));
    }

    [Fact]
    public void Job14_TrainingTrack()
    {
        // countDrive 3 skips the tutorial. The chosen training track becomes stageselection with
        // trainingMode on, its first goal is 0, and terrain point 120 sits at height 0.
        using var p = new Play(("countDrive", 3));
        p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext", "click stageScreen ClickTraining");
        Assert.True(p.Active("panelSelected1"));
        // Training panels count from 1, with Holes the third.
        p.Run("click trainingScreen ClickLevel Holes");
        Assert.True(p.Active("panelSelected3"));
        Assert.False(p.Active("panelSelected1"));
        p.Run("click trainingScreen ClickPlay");
        Assert.Equal("Holes", Prefs.stageselection);
        Assert.True(Prefs.trainingMode);
        Assert.Equal(0, p.Get<WorldController>("WorldController").goalMeters1);
        Assert.Equal(0f, p.Get<EdgeCollider2D>("terrain").points[120].y);
    }

    [Fact]
    public void Job15_ChoosesClothes()
    {
        using var p = new Play();
        // Classic is the starting cloth. Tapping Racing saves it at once in clothselection, and
        // reopening the screen shows it again.
        p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickClothes");
        Assert.Equal("Classic", p.Text("clothNameText"));
        p.Run("tap Racing");
        Assert.Equal("Racing", p.Text("clothNameText"));
        Assert.Equal("Racing", PlayerPrefs.GetString("clothselection"));
        p.Run("click clothesScreen ClickBack", "click upgradeScreen ClickClothes");
        Assert.Equal("Racing", p.Text("clothNameText"));
    }

    [Fact]
    public void Job16_MenuSoundsFollowTheSettings()
    {
        // With default settings a tap plays menuClickSound on the effects source; with music and
        // sound both 0, neither source plays.
        using (var p = new Play())
        {
            p.Run("tap Retro Rider");
            Assert.Equal("menuClickSound", SoundMenuManager.instance.exfSource.clip.name);
            Assert.True(SoundMenuManager.instance.exfSource.isPlaying);
        }
        using (var p = new Play(("music", 0), ("sound", 0)))
        {
            p.Run("tap Retro Rider");
            Assert.False(SoundMenuManager.instance.musicSource.isPlaying);
            Assert.False(SoundMenuManager.instance.exfSource.isPlaying);
        }
    }

    [Fact]
    public void Rule_PricesAndLocks()
    {
        // With 50 coins, Retro Rider's window asks for 2,000 - 50 = 1,950 more and hides Unlock.
        // Clicking Unlock anyway changes nothing.
        using var p = new Play(("coins", 50), ("speedGrand Pappa", 10));
        p.Run("tap Retro Rider", "click bikeScreen ClickNext");
        Assert.Equal("You need 1,950 more coins.", p.Text("youNeedCoinsText"));
        Assert.False(p.Active("unlockWindowButtonUnlock"));
        p.Run("click bikeScreen ClickUnlock");
        Assert.True(p.Active("lockImage1"));
        Assert.Equal("50", p.Text("coinsText"));

        // Traction level 1 costs 59, so 50 coins fall 9 short: the need-coins window opens and the
        // level stays 0. Speed at level 10 shows FULL, and selecting it opens no upgrade window.
        p.Run("tap Grand Pappa", "click bikeScreen ClickNext", "click upgradeScreen ClickSelectUpgrade traction", "click upgradeScreen ClickAddUpgrade 1");
        Assert.True(p.Active("windowNeedCoins"));
        Assert.Equal("You need 9 more coins.", p.Text("needCoinsText"));
        Assert.Equal(0, PlayerPrefs.GetInt("tractionGrand Pappa"));
        Assert.Equal("FULL", p.Text("cost_speedText"));
        p.Run("click upgradeScreen ClickWindowNeedCoinsCancel", "click upgradeScreen ClickSelectUpgrade speed");
        Assert.False(p.Active("windowUpgrade"));
    }

    [Fact]
    public void Rule_DragThresholds()
    {
        using var p = new Play();
        // The numbers after the name are the drag from press to release. An 8 across on the bike
        // list cancels the tap, while 7 across with 40 down still selects.
        p.Run("tap Retro Rider 8 0");
        Assert.Equal("Grand Pappa", p.Text("bikeNameText"));
        p.Run("tap Retro Rider -7 40");
        Assert.Equal("Retro Rider", p.Text("bikeNameText"));
        // An 8 across also cancels a stage tap. The clothes list is cancelled by 4 down but
        // selects with 50 across and 3 down.
        p.Run("tap Grand Pappa", "click bikeScreen ClickNext", "click upgradeScreen ClickNext", "tap Greece 8 0");
        Assert.Equal("Alps", p.Text("stageNameText"));
        p.Run("click stageScreen ClickBack", "click upgradeScreen ClickClothes", "tap Leather 0 4");
        Assert.Equal("Classic", p.Text("clothNameText"));
        p.Run("tap Leather 50 3");
        Assert.Equal("Leather", p.Text("clothNameText"));
    }

    [Fact]
    public void Rule_UpgradeLevelsArePerBike()
    {
        // Retro Rider is unlocked with traction 3. The bike-screen bars are 11 per level, so bike
        // 1 shows 33 and bike 0 shows 0.
        using var p = new Play(("coins", 5000), ("bikeLocked1", 0), ("tractionRetro Rider", 3));
        Assert.Equal(33f, p.Get<RectTransform>("tractionBar1").sizeDelta.x);
        Assert.Equal(0f, p.Get<RectTransform>("tractionBar0").sizeDelta.x);
        // One weight level for Grand Pappa sets weightBar0 to 11 and leaves bike 1's weight bar at
        // 0.
        p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickSelectUpgrade weight", "click upgradeScreen ClickAddUpgrade 1", "click upgradeScreen ClickBack");
        Assert.Equal(11f, p.Get<RectTransform>("weightBar0").sizeDelta.x);
        Assert.Equal(0f, p.Get<RectTransform>("weightBar1").sizeDelta.x);
        // Upgrade-screen bars are 14 per level, so Retro Rider's traction 3 gives 42 and its
        // weight 0 gives 0.
        p.Run("tap Retro Rider", "click bikeScreen ClickNext");
        Assert.Equal("UPGRADE Retro Rider", p.Text("upgradeBikeText"));
        Assert.Equal(42f, p.Get<RectTransform>("tractionBar").sizeDelta.x);
        Assert.Equal(0f, p.Get<RectTransform>("weightBar").sizeDelta.x);
    }

    [Fact]
    public void Rule_ProgressSurvivesARestart()
    {
        using var p = new Play(("coins", 2500));
        // Starting again reuses the same prefs file, so the new start shows the saved bike, 500
        // coins and the locks as they were left.
        p.Run("tap Retro Rider", "click bikeScreen ClickNext", "click bikeScreen ClickUnlock", "click bikeScreen ClickNext");
        Commands.Start();
        Assert.Equal("Retro Rider", p.Text("bikeNameText"));
        Assert.Equal("500", p.Text("coinsText"));
        Assert.False(p.Active("lockImage1"));
        Assert.True(p.Active("lockImage2"));
        Assert.Equal("Retro Rider", Prefs.GetBestBike());
        Assert.Equal("Alps", Prefs.GetBestStage());
    }

    [Fact]
    public void Rule_StarsFollowTheBestRecord()
    {
        // Alps at 99 m is below its 100 m first goal, so it shows no stars. Greece, unlocked at
        // 800 m, shows three stars, a green first special goal and 800m.
        using var p = new Play(("bestRecordAlps", 99f), ("bestRecordGreece", 800f), ("stageLocked1", 0));
        p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext");
        Assert.True(p.Active("goalStars0"));
        p.Run("tap Greece");
        Assert.True(p.Active("goalStars3"));
        Assert.True(p.Active("specialGoal1Green"));
        Assert.Equal("800m", p.Text("stage2MetersText"));
    }

    [Fact]
    public void Rule_TutorialOnlyForTheFirstThreeDrives()
    {
        // countDrive 2 still opens the tutorial, even from training; countDrive 3 goes straight
        // into the race.
        using (var p = new Play(("countDrive", 2)))
        {
            p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext", "click stageScreen ClickTraining", "click trainingScreen ClickPlay");
            Assert.True(p.Active("tutorialScreen"));
        }
        using (var p = new Play(("countDrive", 3)))
        {
            p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext", "click stageScreen ClickPlay");
            Assert.NotNull(p.Get<WorldController>("WorldController"));
        }
    }

    [Fact]
    public void Rule_AfterRacePopups()
    {
        // After one race the weight help glow shows, and it is gone after a trip to the stage
        // screen and back.
        using (var p = new Play(("fromGameScreen", 1), ("countFromGame", 1), ("coins", 100)))
        {
            Assert.True(p.Active("helpGlow_weight"));
            p.Run("click upgradeScreen ClickNext", "click stageScreen ClickBack");
            Assert.False(p.Active("helpGlow_weight"));
        }
        // After 10 races with no coins, traction shows FREE! and there is no bonus button.
        // Choosing torque opens the free upgrade window, and traction's label returns to COST 59.
        using (var p = new Play(("fromGameScreen", 1), ("countFromGame", 10), ("coins", 0)))
        {
            Assert.Equal("FREE!", p.Text("cost_tractionText"));
            Assert.False(p.Active("coinBonusButton"));
            p.Run("click upgradeScreen ClickSelectUpgrade torque");
            Assert.True(p.Active("windowFreeUpgrade"));
            Assert.Equal("COST 59", p.Text("cost_tractionText"));
            // A skipped ad grants no level. VideoSuccess freeUpgrade grants torque level 1 and
            // leaves the coins at 0.
            Host.adResult = ShowResult.Skipped;
            p.Run("click upgradeScreen ClickFreeUpgradeVideo");
            Assert.Equal(0, PlayerPrefs.GetInt("torqueGrand Pappa"));
            p.Run("click upgradeScreen VideoSuccess freeUpgrade");
            Assert.Equal(1, PlayerPrefs.GetInt("torqueGrand Pappa"));
            Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        }
        // At 15 races the coin bonus button shows and no free upgrade is offered.
        using (var p = new Play(("fromGameScreen", 1), ("countFromGame", 15)))
        {
            Assert.True(p.Active("coinBonusButton"));
            Assert.NotEqual("FREE!", p.Text("cost_tractionText"));
        }
        // At 13 races, with the showRoadFighterAd flag and every Grand Pappa level at 4, the Road
        // Fighter offer opens. Its buy button leads to the locked Road Fighter.
        var roadFighterAd = new (string, object)[] { ("fromGameScreen", 1), ("countFromGame", 13), ("showRoadFighterAd", 1),
            ("tractionGrand Pappa", 4), ("speedGrand Pappa", 4), ("torqueGrand Pappa", 4), ("weightGrand Pappa", 4) };
        using (var p = new Play(roadFighterAd))
        {
            Assert.True(p.Active("windowBuyRoadFighter"));
            p.Run("click upgradeScreen CloseWindowBuyRoadFighter");
            Assert.False(p.Active("windowBuyRoadFighter"));
            p.Run("click upgradeScreen BuyRoadFighter");
            Assert.Equal("Road Fighter", p.Text("bikeNameText"));
            Assert.True(p.Active("bigLock"));
        }
        // The same prefs with Road Fighter already unlocked show no offer.
        using (var p = new Play(roadFighterAd.Append(("bikeLocked10", 0)).ToArray()))
        {
            Assert.False(p.Active("windowBuyRoadFighter"));
        }
    }

    [Fact]
    public void Rule_RatePromptAt25And50()
    {
        // 25 races do not yet bring the prompt, where 26 did in Job12.
        using (var p = new Play(("countFromGame", 25)))
        {
            p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext");
            Assert.False(p.Active("rateWindow"));
        }
        // At 51 races with rateOpened 1, the prompt shows again and rateOpened becomes 2. Setting
        // rateClicked to 1 blocks it.
        using (var p = new Play(("countFromGame", 51), ("rateOpened", 1)))
        {
            p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext");
            Assert.True(p.Active("rateWindow"));
            Assert.Equal(2, PlayerPrefs.GetInt("rateOpened"));
        }
        using (var p = new Play(("countFromGame", 51), ("rateOpened", 1), ("rateClicked", 1)))
        {
            p.Run("click bikeScreen ClickNext", "click upgradeScreen ClickNext");
            Assert.False(p.Active("rateWindow"));
        }
    }

    [Fact]
    public void Rule_PurchaseResults()
    {
        using var p = new Play();
        BikeScreenScript bike = p.Get<BikeScreenScript>("bikeScreen");
        // Road Fighter's unlock window has a buy button.
        p.Run("tap Road Fighter", "click bikeScreen ClickNext");
        Assert.True(p.Active("buyNowButton"));
        // A failed purchase leaves the window open and bikeLocked10 at 1. The default of 1 makes
        // an unwritten key read as locked too.
        bike.IAPCallBack(false, "road_fighter");
        Assert.Equal(1, PlayerPrefs.GetInt("bikeLocked10", 1));
        Assert.True(p.Active("unlockWindow"));
        // click reaches only button handlers, so naming IAPCallBack returns this message instead
        // of calling it.
        Assert.Equal("no button IAPCallBack on bikeScreen", p.Run("click bikeScreen IAPCallBack"));
        // UnlockPurchasedRoadFighter unlocks without any store call and closes the window, after
        // which ClickNext reaches the upgrade screen.
        bike.UnlockPurchasedRoadFighter();
        Assert.Equal(0, PlayerPrefs.GetInt("bikeLocked10"));
        Assert.False(p.Active("unlockWindow"));
        p.Run("click bikeScreen ClickNext");
        Assert.True(p.Active("upgradeScreen"));
    }
}

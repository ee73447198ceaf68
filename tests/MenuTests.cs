/*
 * Menu tests play the game from the menu by tap commands, then check three things: the lines of
 * the rendered screen through Shows and Hides, the user data through User, and the saved
 * PlayerPrefs values. Each test opens with Begin, which may seed ints into the save. Restart
 * reloads the game from the same save file, so a value that survives it was persisted. Shows and
 * Hides read the screen left by the last command of a Run, so each check sees the state after that
 * command. Some tests call the game's singletons or a stub test hook directly, to set up the store
 * or ads or to read the captured log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void StartOpensTheMenuWithANewPlayersSave()
        {
            // A save with no seeded values is expected to open on 2,500 coins, avatar 0, sound on
            // and only the main buttons. Leaderboard stays hidden here, yet after Race and Back it
            // shows (see the panel test below).
            Begin();
            Shows("Text_Coins: 2,500");
            Shows("Image_Avatar Avatars/0");
            Shows("[Button_Sound] Sprites/SoundOn");
            Shows("[Button_Rate]");
            Shows("[Button_MoreGames]");
            Shows("[Button_Race]");
            Hides("[Button_Leaderboard]");
            Hides("[Button_Back]");
            Assert.Equal(new[] { 0 }, User.carsOwned.Select(c => c.id));
            Assert.Equal(new[] { 0 }, User.avatarsOwned.Select(a => a.id));
            Assert.Equal(1, PlayerPrefs.GetInt("isLevel0Unlocked"));
            // The garage spawns the owned car as an object named by its id, raised 0.25 on y.
            var garage = Find<GI_Garage>();
            Assert.Equal("0", garage.currentCarObject.name);
            Assert.Equal(0.25f, garage.currentCarObject.transform.localPosition.y);
        }

        [Fact]
        public void ProgressComesBackOnTheNextStart()
        {
            // Coin trace: 10,000 seeded, and car 1 bought at its 5,000 price leaves 5,000. After
            // the restart, avatar 2 takes 2,000, leaving the 3,000 checked at the end. Sound is
            // switched off on the same run.
            Begin(("UR_Coins", 10000));
            Run("tap Button_Race", "tap Button_NextCar", "tap Button_BuyCar");
            Restart();
            Shows("Text_Coins: 5,000");
            Run("tap Button_Avatars", "tap 2", "tap Button_Close", "tap Button_Sound", "tap Button_Race", "tap Button_Race");
            // Level 1 is unlocked through GAME directly rather than by winning a race.
            GAME.instance.UnlockLevel(1);
            Restart();
            Shows("Text_Coins: 3,000");
            Shows("Image_Avatar Avatars/2");
            Shows("[Button_Sound] Sprites/SoundOff");
            Assert.Equal(new[] { 0, 1 }, User.carsOwned.Select(c => c.id));
            Assert.Equal(1, User.currentCarId);
            Assert.Equal(new[] { 0, 2 }, User.avatarsOwned.Select(a => a.id));
            // Level 2 still offers a Race button after the restart, so its unlock was read back
            // from the save.
            Run("tap Button_Race", "tap Button_Race", "tap Button_NextLevel");
            Shows("Text_Title: LEVEL 2");
            Shows("[Button_Race]");
        }

        [Fact]
        public void SaveFormatListsIdsWithATrailingCommaAndDefaultsAnEmptySave()
        {
            Begin();
            // Owned ids are saved as a comma list with a trailing comma, so one car reads "0,".
            Assert.Equal("0,", PlayerPrefs.GetString("UR_CarsOwned", null));
            Assert.Equal("0,", PlayerPrefs.GetString("UR_AvatarsOwned", null));
            Assert.Equal(2500, User.coins);

            PlayerPrefs.SetString("UR_CarsOwned", "0,3,");
            PlayerPrefs.SetString("UR_AvatarsOwned", "0,5,");
            PlayerPrefs.SetInt("UR_Car", 3);
            PlayerPrefs.SetInt("UR_Avatar", 5);
            // Clearing level 0's flag does not stick: the next start is expected to write it back
            // to 1, while the hand-written lists and the selections 3 and 5 load as given.
            PlayerPrefs.SetInt("isLevel0Unlocked", 0);
            Restart();
            Assert.Equal(new[] { 0, 3 }, User.carsOwned.Select(c => c.id));
            Assert.Equal(new[] { 0, 5 }, User.avatarsOwned.Select(a => a.id));
            Assert.Equal("3", Find<GI_Garage>().currentCarObject.name);
            Shows("Image_Avatar Avatars/5");
            Assert.Equal(1, PlayerPrefs.GetInt("isLevel0Unlocked"));
        }

        [Fact]
        public void SoundButtonSwitchesTheFlagTheListenerTheSpriteAndTheSave()
        {
            Begin();
            // One tap flips four things together: the user flag, AudioListener.pause, the button
            // sprite and UR_SoundEnabled (0 for off, 1 for on).
            Run("tap Button_Sound");
            Shows("[Button_Sound] Sprites/SoundOff");
            Assert.False(User.isSoundEnabled);
            Assert.True(AudioListener.pause);
            Assert.Equal(0, PlayerPrefs.GetInt("UR_SoundEnabled"));
            Run("tap Button_Sound");
            Shows("[Button_Sound] Sprites/SoundOn");
            Assert.False(AudioListener.pause);
            Assert.Equal(1, PlayerPrefs.GetInt("UR_SoundEnabled"));
        }

        [Fact]
        public void RateAndMoreGamesOpenTheLinksAndLeaderboardAsksTheSocialPlatform()
        {
            Begin();
            // Leaderboard is hidden on the first menu, so the test opens Race and comes Back to
            // reveal it. The log here is the captured Console.Error.
            Run("tap Button_Rate", "tap Button_MoreGames", "tap Button_Race", "tap Button_Back", "tap Button_Leaderboard");
            Assert.Contains("OpenURL: " + GameData.instance.rateLink, Log);
            Assert.Contains("OpenURL: " + GameData.instance.moreGamesLink, Log);
            Assert.Contains("Leaderboard:", Log);
        }

        [Fact]
        public void RaceStepsThroughThePanelsAndBackReturnsOne()
        {
            Begin();
            // The first Race tap opens car selection: the car name and Back appear, and the main
            // buttons go.
            Run("tap Button_Race");
            Shows("Text_CarName: HYDRA");
            Shows("[Button_Back]");
            Hides("[Button_Rate]");
            Run("tap Button_Race");
            Shows("Text_Title: LEVEL 1");
            Hides("Text_CarName: HYDRA");
            // Back goes one panel at a time, from level selection to cars and then to the main
            // panel.
            Run("tap Button_NextLevel", "tap Button_Back");
            Shows("Text_CarName: HYDRA");
            Shows("[Button_Race]");
            Run("tap Button_Back");
            Shows("[Button_Avatars]");
            Shows("[Button_Rate]");
            Shows("[Button_Leaderboard]");
            Hides("[Button_Back]");
            // Reopening level selection shows LEVEL 2, so the level chosen before going Back is
            // kept.
            Run("tap Button_Race", "tap Button_Race");
            Shows("Text_Title: LEVEL 2");
            // Level index 0 starts the race scene whose screen heading names Track0.
            Run("tap Button_PreviousLevel", "tap Button_Race");
            Assert.StartsWith("-- Track0 --", screen);
        }

        [Fact]
        public void PopupPanelsOpenOverTheMainPanelAndCloseBackToIt()
        {
            Begin();
            // The shop opens over the main panel; the main panel's Avatars button stays listed
            // under it.
            Run("tap Button_Shop");
            Shows("[Button_Pack0]");
            Shows("[Button_Avatars]");
            Run("tap Button_Close");
            Hides("[Button_Pack0]");
            Run("tap Button_Avatars");
            Shows("[7] Avatars/7");
            Shows("[Button_Shop]");
            Run("tap Button_Close");
            Hides("[7] Avatars/7");
            Assert.Equal(UIManager.PANELNAME.PANEL_MAIN, UIManager.instance.GetCurrentPanel());
            // The main panel has nothing behind it, and the test expects BackButtonClicked to
            // throw there.
            Assert.Throws<InvalidOperationException>(() => UIManager.instance.BackButtonClicked());
        }

        [Fact]
        public void GarageShowsEachCarWithStatsLockAndPriceAndSelectsAnOwnedOne()
        {
            Begin();
            // Car 1 is not owned, so it is shown with its stats, lock and price, but the UR_Car
            // pref stays at 0.
            Run("tap Button_Race", "tap Button_NextCar");
            Shows("Text_CarName: ONYX");
            Shows("Bar_TopSpeed fill=0.35");
            Shows("Bar_Nitro fill=0.15");
            Shows("Bar_Handling fill=0.20");
            Shows("Bar_Brakes fill=0.35");
            Shows("Image_Locked Sprites/Lock");
            Shows("Text_CarPrice: 5,000");
            Assert.Equal("1", Find<GI_Garage>().currentCarObject.name);
            Assert.Equal(0, PlayerPrefs.GetInt("UR_Car"));
            // On owned car 0, the lock and the buy button both disappear.
            Run("tap Button_PreviousCar");
            Shows("Text_CarName: HYDRA");
            Hides("Image_Locked Sprites/Lock");
            Hides("[Button_BuyCar]");
        }

        [Fact]
        public void CarsAndLevelsWrapAroundBothWays()
        {
            Begin();
            // Stepping back from the first car reaches the last one, and stepping back from level
            // 1 reaches level 50.
            Run("tap Button_Race", "tap Button_PreviousCar");
            Shows("Text_CarName: SUPREMACY");
            Run("tap Button_NextCar");
            Shows("Text_CarName: HYDRA");
            Run("tap Button_Race", "tap Button_PreviousLevel");
            Shows("Text_Title: LEVEL 50");
            Run("tap Button_NextLevel");
            Shows("Text_Title: LEVEL 1");
        }

        [Fact]
        public void ShowingAnOwnedCarSelectsAndSavesIt()
        {
            Begin();
            PlayerPrefs.SetString("UR_CarsOwned", "0,3,");
            Restart();
            // Cars 1 and 2 are not owned, so passing them keeps car 0 selected. Reaching owned car
            // 3 selects it and saves it.
            Run("tap Button_Race", "tap Button_NextCar", "tap Button_NextCar");
            Assert.Equal(0, User.currentCarId);
            Run("tap Button_NextCar");
            Shows("Text_CarName: PRODIGY");
            Assert.Equal(3, User.currentCarId);
            Assert.Equal(3, PlayerPrefs.GetInt("UR_Car"));
        }

        [Fact]
        public void BuyingACarTakesThePriceOnlyWhenTheCoinsCoverIt()
        {
            Begin(("UR_Coins", 7000));
            // On car 2, the buy tap changes neither the coins nor the saved list.
            Run("tap Button_Race", "tap Button_NextCar", "tap Button_NextCar", "tap Button_BuyCar");
            Shows("Text_CarName: DOMINION");
            Shows("Text_Coins: 7,000");
            Assert.Equal("0,", PlayerPrefs.GetString("UR_CarsOwned", null));
            // Car 1 costs 5,000, so 7,000 becomes 2,000. The car is then owned, saved as "0,1,"
            // and selected.
            Run("tap Button_PreviousCar", "tap Button_BuyCar");
            Shows("Text_Coins: 2,000");
            Hides("Image_Locked Sprites/Lock");
            Assert.Equal("0,1,", PlayerPrefs.GetString("UR_CarsOwned", null));
            Assert.Equal(1, PlayerPrefs.GetInt("UR_Car"));
        }

        [Fact]
        public void AvatarsAreSelectedWhenOwnedAndBoughtWhenTheCoinsCoverThem()
        {
            Begin(("UR_Coins", 6000));
            Run("tap Button_Avatars");
            // Each of the 20 avatar items carries the AvatarItem tag.
            Assert.Equal(20, GameObject.FindGameObjectsWithTag("AvatarItem").Length);
            Shows("Text_Price: 5,000");
            // Avatar 3 costs 5,000, so 6,000 becomes 1,000. It is owned, saved and selected.
            Run("tap 3");
            Shows("Text_Coins: 1,000");
            Shows("Image_Avatar Avatars/3");
            Hides("Text_Price: 5,000");
            Assert.Equal("0,3,", PlayerPrefs.GetString("UR_AvatarsOwned", null));
            // Tapping avatar 4 with only 1,000 left changes neither the coins nor the selection.
            Run("tap 4");
            Shows("Text_Coins: 1,000");
            Shows("Image_Avatar Avatars/3");
            // Owned avatar 0 is selected with no charge, and the choice is saved.
            Run("tap 0", "wait 0.2");
            Shows("Image_Avatar Avatars/0");
            Shows("Image_Selected");
            Assert.Equal(0, PlayerPrefs.GetInt("UR_Avatar"));
        }

        [Fact]
        public void LevelSelectionShowsTheLevelAndWritesTheRaceKeysOnlyWhenUnlocked()
        {
            Begin(("isLevel1Unlocked", 1));
            // Level index 1 is displayed as LEVEL 2, with its reward, difficulty bar, opponents,
            // laps and track thumbnail.
            Run("tap Button_Race", "tap Button_Race", "tap Button_NextLevel");
            Shows("Text_Title: LEVEL 2");
            Shows("Text_Reward: 1,000");
            Shows("Bar_Difficulty fill=0.10");
            Shows("Text_Opponents: OPPONENTS: 2");
            Shows("Text_TotalLaps: TOTAL LAPS: 2");
            Shows("Image_Track TrackThumbnails/1");
            Hides("Image_Locked Sprites/Lock");
            Shows("[Button_Race]");
            // Showing an unlocked level writes the race keys: level 1, track 1, difficulty 2, 2
            // laps.
            Assert.Equal((1, 1, 2, 2), (PlayerPrefs.GetInt("UR_Level"), PlayerPrefs.GetInt("UR_TrackNumber"), PlayerPrefs.GetInt("UR_Difficulty"), PlayerPrefs.GetInt("UR_TotalLaps")));
            // Locked level index 2 shows the lock and no Race button. The race keys keep level 1's
            // values.
            Run("tap Button_NextLevel");
            Shows("Text_Title: LEVEL 3");
            Shows("Image_Locked Sprites/Lock");
            Hides("[Button_Race]");
            Assert.Equal((1, 1, 2), (PlayerPrefs.GetInt("UR_Level"), PlayerPrefs.GetInt("UR_TrackNumber"), PlayerPrefs.GetInt("UR_Difficulty")));
        }

        [Fact]
        public void ShopPacksAddCoinsOnlyWhenTheStorePays()
        {
            Begin();
            // Before PayForTest, a pack purchase fails in the log and the coins stay at 2,500.
            Run("tap Button_Shop", "tap Button_Pack0");
            Assert.Contains("OnPurchaseFailed", Log);
            Shows("Text_Coins: 2,500");
            Assert.Equal(2500, PlayerPrefs.GetInt("UR_Coins"));

            // After this hook, Pack0 adds 15,000 (2,500 becomes 17,500).
            UnityEngine.Purchasing.UnityPurchasing.PayForTest();
            Run("tap Button_Pack0");
            Shows("Text_Coins: 17,500");
            Assert.Equal(17500, PlayerPrefs.GetInt("UR_Coins"));
            // Pack1 and Pack2 together add 140,000, which brings the total to 157,500.
            Run("tap Button_Pack1", "tap Button_Pack2");
            Assert.Equal(157500, PlayerPrefs.GetInt("UR_Coins"));
            // The test expects neither BuyPackage(3) nor BuyConsumable(1000) to change the coins.
            Find<UI_Shop>().BuyPackage(3);
            InAppManager.instance.BuyConsumable(1000);
            Assert.Equal(157500, User.coins);
            Run("tap Button_Restore");
            Assert.Contains("Not supported on this platform", Log);
        }

        [Fact]
        public void RewardedVideoAddsAHundredCoins()
        {
            Begin();
            // The first video is skipped and pays nothing; the second pays 100 and is saved.
            UnityEngine.Advertisements.Advertisement.SkipNextForTest();
            Run("tap Button_Video");
            Shows("Text_Coins: 2,500");
            Run("tap Button_Video");
            Shows("Text_Coins: 2,600");
            Assert.Contains("rewarded video", Log);
            Assert.Equal(2600, PlayerPrefs.GetInt("UR_Coins"));
        }

        [Fact]
        public void InterstitialShowsOnCarSelectionAndBannerShowsAndHides()
        {
            Begin();
            // The test expects hiding the banner before any has been shown to throw
            // NullReferenceException.
            Assert.Throws<NullReferenceException>(() => AdsManager.instance.HideAdmobBanner());
            Run("tap Button_Race");
            Assert.Contains("Ad: interstitial", Log);
            // A second show destroys the first banner before showing another at Top. The regex
            // checks that order: shown, destroyed, shown, then hidden.
            AdsManager.instance.ShowAdmobBanner();
            AdsManager.instance.ShowAdmobBanner();
            AdsManager.instance.HideAdmobBanner();
            Assert.Matches("banner .* shown at Top(.|\n)*banner .* destroyed(.|\n)*banner .* shown at Top(.|\n)*banner .* hidden", Log);
        }
    }
}

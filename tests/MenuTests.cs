/*
 * Checks the start menu through the Play helpers: the saved settings it shows on opening, how its
 * panels open and close, the sound and vibration toggles, trail and character purchases, and the
 * scrolling pickers. The pickers snap to a choice but save it only when it is unlocked. Every test
 * begins with PlayerPrefs cleared. Most tests step one frame first, so the menu's opening work has
 * run before they tap anything.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void OpeningShowsTheSavedStateWithPanelsClosed()
    {
        // A saved Sound of 1 shows the off sprite, while the unset Vibration shows the on sprite.
        // Opening also unlocks trails 0 to 2, resets the ad counter to 0 and sets a frame rate of
        // 60.
        PlayerPrefs.SetInt("Sound", 1);
        PlayerPrefs.SetInt("Collectibles", 42);
        PlayerPrefs.SetInt("GameOverAds", 3);
        string screen = Act("frames 1");
        Assert.Contains("soundButtonSprite=soundOffSprite", screen);
        Assert.Contains("vibrationButtonSprite=vibrationOnSprite", screen);
        Assert.Contains("totalDiamondsText=42", screen);
        Assert.EndsWith("open: headSelPanel", screen);
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { PlayerPrefs.GetInt("TrailNumber0"), PlayerPrefs.GetInt("TrailNumber1"), PlayerPrefs.GetInt("TrailNumber2"), PlayerPrefs.GetInt("GameOverAds") });
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void PanelsOpenAndCloseAndTheBackKeyClosesAbout()
    {
        // Each panel opens over headSelPanel. The back key closes only the about panel here.
        Assert.EndsWith("open: custPanel headSelPanel", Act("frames 1", "tap MenuController._CustomizationButton"));
        Assert.EndsWith("open: settingsPanel headSelPanel", Act("tap MenuController._CloseCustomiztionPanel", "tap MenuController._SettingsButton"));
        Assert.EndsWith("open: aboutPanel headSelPanel", Act("tap MenuController._CloseSettingsPanelButton", "tap MenuController._AboutButton"));
        Assert.EndsWith("open: headSelPanel", Act("key Escape"));
        Assert.EndsWith("open: aboutPanel headSelPanel", Act("tap MenuController._AboutButton"));
        Assert.EndsWith("open: headSelPanel", Act("tap MenuController._CloseAboutbutton"));

        // The diamond total's animator shows and hides it through its Entry flag.
        Act("tap MenuController._ShowTotalDiamondsText");
        Assert.True(Find<Animator>("totalDiamondsAnimator").GetBool("Entry"));
        Act("tap MenuController._CloseTotalDiamondsText");
        Assert.False(Find<Animator>("totalDiamondsAnimator").GetBool("Entry"));
    }

    [Fact]
    public void SoundAndVibrationTogglesFlipAndTheRoundObeysThem()
    {
        // Each toggle flips to off and saves 1.
        string screen = Act("frames 1", "tap MenuController._SoundButton", "tap MenuController._VibrationButton");
        Assert.Contains("soundButtonSprite=soundOffSprite", screen);
        Assert.Contains("vibrationButtonSprite=vibrationOffSprite", screen);
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("Vibration") });

        // The round started afterwards plays no music or score sound and does not vibrate.
        Act("tap MenuController._PlayButton", "touch ScoreArea");
        Assert.Equal(0, Logged("AudioSource.Play bgMusicClip") + Logged("AudioSource.PlayOneShot scoreSoundClip") + Logged("Handheld.Vibrate"));

        // Back on the menu, each toggle flips to on again and saves 0.
        screen = Act("tap GameController.LoadLevel 0", "tap MenuController._SoundButton", "tap MenuController._VibrationButton");
        Assert.Contains("soundButtonSprite=soundOnSprite", screen);
        Assert.Contains("vibrationButtonSprite=vibrationOnSprite", screen);
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("Vibration") });
    }

    [Fact]
    public void TrailIsBoughtWhenTheCoinsCoverIt()
    {
        PlayerPrefs.SetInt("Collectibles", 200);
        // The 200 coins buy trail 5 and leave 0. The later 100-coin trail then fails, so trail 6
        // stays locked and its animator never fires.
        string screen = Act("frames 1", "tap MenuController.Unlock200TrailPlayerPrefs 5", "tap MenuController.Unlock100TrailPlayerPrefs 6");
        Assert.Contains("totalDiamondsText=0", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("TrailNumber5"));
        Assert.True(Find<Animator>("animators[5]").GetBool("Unlock"));
        Assert.Equal(0, PlayerPrefs.GetInt("TrailNumber6"));
        Assert.False(Find<Animator>("animators[6]").GetBool("Unlock"));

        // The unlock button and the button beside it each open the same page, so the page is
        // opened twice. Trail 7 unlocks without any coins.
        Act("tap MenuController.InstagramUnlockButton 7", "tap MenuController._InstagramButton", "tap MenuController.PlayButtonSound");
        Assert.Equal(1, PlayerPrefs.GetInt("TrailNumber7"));
        Assert.Equal(2, Logged("Application.OpenURL instagram://user?username=ellefen.norlevio"));
        Assert.Equal(1, Logged("AudioSource.PlayOneShot buttonSoundClip"));
        // With sound off, the button sound is not played again, so the count stays at 1.
        Act("tap MenuController._SoundButton", "tap MenuController.PlayButtonSound");
        Assert.Equal(1, Logged("AudioSource.PlayOneShot buttonSoundClip"));
    }

    [Fact]
    public void ShortBalanceBuysNothing()
    {
        Act("frames 1");
        foreach (string price in new[] { "100", "200", "300", "500", "1000", "5000" })
        {
            // A balance one coin short of each price buys nothing and leaves the balance as it
            // was.
            PlayerPrefs.SetInt("Collectibles", int.Parse(price) - 1);
            Act("tap MenuController.Unlock" + price + "TrailPlayerPrefs 9");
            Assert.Equal(int.Parse(price) - 1, PlayerPrefs.GetInt("Collectibles"));
        }
        foreach (string price in new[] { "100", "200", "500" })
        {
            PlayerPrefs.SetInt("Collectibles", int.Parse(price) - 1);
            Act("tap CharacterSelScroll.Unlock" + price + "Char 9");
            Assert.Equal(int.Parse(price) - 1, PlayerPrefs.GetInt("Collectibles"));
        }
        // The locked trail and character 9 stay unset after every failed purchase.
        Assert.Equal(0, PlayerPrefs.GetInt("TrailNumber9") + PlayerPrefs.GetInt("CharacterUnlocked9"));
    }

    [Fact]
    public void HeadAndTrailPanelsSwitch()
    {
        // The test expects a different set of arrow buttons to be present after each switch.
        Assert.EndsWith("open: trailSelPanel", Act("frames 1", "tap HeadTrailPanelSelector.TrailButton"));
        Assert.NotNull(GameObject.Find("leftHeadButton"));
        Assert.Null(GameObject.Find("leftTrailButton"));
        Assert.EndsWith("open: headSelPanel", Act("tap HeadTrailPanelSelector.HeadButton"));
        Assert.Null(GameObject.Find("rightHeadButton"));
        Assert.NotNull(GameObject.Find("rightTrailButton"));
    }

    [Fact]
    public void CharacterPickerScrollsSnapsAndSavesOnlyAnUnlockedCharacter()
    {
        PlayerPrefs.SetInt("CharacterSelected", 3);
        PlayerPrefs.SetInt("CharacterUnlocked3", 1);
        // Each character step is 0.1 on the scrollbar, so saved character 3 opens at 0.300.
        Assert.Contains("CharacterSelScroll.scrollbar=0.300", Act("frames 1"));

        // The drag snaps to character 4 at 0.400 and enlarges its thumbnail. Character 4 is
        // locked, so the saved choice stays 3.
        string screen = Act("drag CharacterSelScroll 1 12", "frames 30");
        Assert.Contains("CharacterSelScroll.scrollbar=0.400", screen);
        Assert.Contains("CharacterSelScroll.charNameText=Owl", screen);
        Assert.Equal(3, PlayerPrefs.GetInt("CharacterSelected"));
        Assert.True(GameObject.Find("CharacterSelScroll.thumbnail[4]").transform.localScale.x > 1.2f);
        Assert.True(GameObject.Find("CharacterSelScroll.thumbnail[3]").transform.localScale.x < 1f);

        PlayerPrefs.SetInt("Collectibles", 100);
        // Buying character 4 for 100 saves it as the choice and spends the whole balance.
        Act("tap CharacterSelScroll.Unlock100Char 4");
        Assert.Equal(4, PlayerPrefs.GetInt("CharacterSelected"));
        Assert.Equal(0, PlayerPrefs.GetInt("Collectibles"));
        Assert.True(Find<Animator>("CharacterSelScroll.animators[4]").GetBool("UnlockChar"));
    }

    [Fact]
    public void TrailPickersRestoreSnapAndSaveOnlyAnUnlockedTrail()
    {
        string screen = Act("frames 1");
        // Each trail step is 0.025 on the scrollbar, so the choices 0, 1 and 2 open at 0.000,
        // 0.025 and 0.050.
        Assert.Contains("FirstTrailSelected.rectScrollbar=0.000", screen);
        Assert.Contains("SecondTrailSelected.rectScrollbar=0.025", screen);
        Assert.Contains("ThirdTrailSelected.rectScrollbar=0.050", screen);

        // The drag lands on Inferno, but the saved choice stays 1 while that trail is locked.
        Assert.Contains("SecondTrailSelected.trailNameText=Inferno", Act("drag SecondTrailSelected 1 20", "frames 30"));
        Assert.Equal(1, PlayerPrefs.GetInt("SecondTrailSelected"));
        // Once trail 3 is unlocked, the next frame saves it for the second picker. The other two
        // pickers keep their choices, and the third picker marks trail 3 as already unlocked.
        PlayerPrefs.SetInt("TrailNumber3", 1);
        Act("frames 1");
        Assert.Equal(3, PlayerPrefs.GetInt("SecondTrailSelected"));
        Assert.Equal(0, PlayerPrefs.GetInt("FirstTrailSelected"));
        Assert.Equal(2, PlayerPrefs.GetInt("ThirdTrailSelected"));
        Assert.True(Find<Animator>("ThirdTrailSelected.animators[3]").GetBool("AlreadyUnlocked"));

        // Released at 0.0396, just under Fire's band at 0.04, it snaps into Smog.
        Assert.Contains("FirstTrailSelected.trailNameText=Smog", Act("drag FirstTrailSelected 0.99 16", "frames 30"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTrailSelected"));
    }

    [Fact]
    public void PlayLoadsTheGame()
    {
        // Play swaps the menu scene for the game scene.
        Act("frames 1", "tap MenuController._PlayButton");
        Assert.NotNull(Find<GameController>());
        Assert.Null(Find<MenuController>());
    }
}

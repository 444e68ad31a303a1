/*
 * Drives the title and main menu scenes through commands. It checks what the menu saves to
 * PlayerPrefs, which cars, characters, panels and buttons are active, and how SoundsManager,
 * quality settings and console output respond. Most tests start from MainMenu(), which loads the
 * scene and waits 0.3 seconds so the delayed car display has run. Two tests wrap the builder
 * registered for "Main Menu", letting them change the scene right after it is built.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void TitleScreenPlayOpensTheMainMenuWithTheSavedCar()
    {
        PlayerPrefs.SetInt("SelectedPlayerCarIndex", 2);
        // The play command from this scene, followed by a 0.4 second wait, ends in "Main Menu"
        // with saved car 2 on show.
        Load(SceneManagerClass.sceneNameMainMenu);
        Do("testmenu.play", "wait 0.4");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.True(Active("Car2(Clone)"));
        // Car 2 is already owned, so Select is shown and Buy is hidden.
        Assert.True(Find("SelectCarButton").activeSelf);
        Assert.False(Find("BuyCarButton").activeSelf);
    }

    [Fact]
    public void StartAppliesVolumesAndShowsTheSavedCarAfterAQuarterSecond()
    {
        PlayerPrefs.SetFloat("SoundsVolume", 0.3f);
        PlayerPrefs.SetFloat("MusicVolume", 0.6f);
        PlayerPrefs.SetInt("SelectedPlayerCarIndex", 1);
        PlayerPrefs.SetInt("Currency", 700);
        Load("Main Menu");
        // The saved car appears only after the quarter-second delay, so right after Load it is
        // still hidden.
        Assert.False(Active("Car1(Clone)"));
        Do("wait 0.3");
        Assert.Equal(0.3f, SoundsManager.Instance.SourceAudio_sounds.volume);
        Assert.Equal(0.6f, SoundsManager.Instance.SourceAudio_music.volume);
        Assert.True(SoundsManager.Instance.SourceAudio_music.isPlaying);
        Assert.Equal("MenuMusic", SoundsManager.Instance.SourceAudio_music.clip.name);
        Assert.True(Active("Car1(Clone)"));
        Assert.True(Find("BuyCarButton").activeSelf);
        // Car 1 costs 200 and is not owned, so Buy shows its price even though 700 would cover it.
        Assert.Equal("200", TextOf("BuyCarButton"));
        Assert.Equal("700", TextOf("Currency"));
        Assert.True(Find("UnlockCarsButton").activeSelf);
        Assert.True(Find("UnlockLevelsButton").activeSelf);
    }

    [Fact]
    public void UnlockButtonsHideWhenAllCarsAndNineLevelsAreUnlocked()
    {
        PlayerPrefs.SetInt("UnlockedLevels", 9);
        // Keeps the existing builder and registers one that runs it, then unlocks every car.
        // Reflection is needed because the Cars field is private.
        System.Action build = Engine.scenes["Main Menu"];
        SceneManager.Register("Main Menu", () =>
        {
            build();
            var cars = (PlayerCars)typeof(MainMenuHandler).GetField("Cars", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find("MainMenuHandler").GetComponent<MainMenuHandler>());
            foreach (PlayerCar car in cars.cars)
            {
                car.unlocked = true;
            }
        });
        MainMenu();
        Assert.False(Find("UnlockCarsButton").activeSelf);
        Assert.False(Find("UnlockLevelsButton").activeSelf);
    }

    [Fact]
    public void BrowsingCarsWrapsAndRecordsFreeAndUnlockedCarsOwned()
    {
        MainMenu();
        // Stepping back from car 0 wraps to car 2, and stepping on from car 2 wraps to car 0.
        // Viewing a car records its Owned key: 1 for cars 2 and 0, and 0 for car 1, which has a
        // price.
        Do("MainMenuHandler.NegativeCarIndex");
        Assert.True(Active("Car2(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car2(Clone)Owned"));
        Do("MainMenuHandler.PositiveCarIndex");
        Assert.True(Active("Car0(Clone)"));
        Assert.False(Active("Car2(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car0(Clone)Owned"));
        Do("MainMenuHandler.PositiveCarIndex");
        Assert.Equal(0, PlayerPrefs.GetInt("Car1(Clone)Owned"));
    }

    [Fact]
    public void BuyingACarNeedsTheWholePrice()
    {
        // 199 is one short of car 1's price of 200, so BuyCar changes nothing. At exactly 200 the
        // purchase succeeds, leaving 0 and swapping Buy for Select.
        PlayerPrefs.SetInt("Currency", 199);
        MainMenu();
        Do("MainMenuHandler.PositiveCarIndex", "MainMenuHandler.BuyCar");
        Assert.Equal(199, PlayerPrefs.GetInt("Currency"));
        Assert.Equal(0, PlayerPrefs.GetInt("Car1(Clone)Owned"));
        PlayerPrefs.SetInt("Currency", 200);
        Do("MainMenuHandler.BuyCar");
        Assert.Equal(0, PlayerPrefs.GetInt("Currency"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car1(Clone)Owned"));
        Assert.True(Find("SelectCarButton").activeSelf);
        Assert.False(Find("BuyCarButton").activeSelf);
    }

    [Fact]
    public void SelectCarAndGoSavesTheCarAndLoadsGamePlayAfterTenSeconds()
    {
        MainMenu();
        // The car is saved and the loading screen shown at once, but the scene switch comes at ten
        // seconds. So at 9.8 seconds the menu is still active, and 0.2 more reaches GamePlay.
        Do("MainMenuHandler.PositiveCarIndex", "MainMenuHandler.SelectMode 0", "MainMenuHandler.SelectCarAndGo");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedPlayerCarIndex"));
        Assert.True(Active("LoadingScreen"));
        Do("wait 9.8");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Do("wait 0.2");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        // Go loads the scene for the saved mode, so with mode 0 saved it reloads GamePlay.
        Do("MainMenuHandler.Go");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CustomRampModeLoadsTheDynamicRamp()
    {
        MainMenu();
        // Mode 1 leads to Dynamic Ramp after the same ten seconds. From a fresh menu, Go goes
        // there at once because mode 1 is still saved.
        Do("MainMenuHandler.SelectMode 1", "MainMenuHandler.SelectCarAndGo", "wait 10");
        Assert.Equal("Dynamic Ramp", SceneManager.GetActiveScene().name);
        MainMenu();
        Do("MainMenuHandler.Go");
        Assert.Equal("Dynamic Ramp", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ModeLevelAndTrackChoicesAreSaved()
    {
        MainMenu();
        Do("MainMenuHandler.SelectMode 1");
        Assert.True(Find("BackToModeButton").activeSelf);
        Assert.False(Find("BackToLevelButton").activeSelf);
        Do("MainMenuHandler.SelectMode 0", "MainMenuHandler.SelectLevel 1", "MainMenuHandler.SelectTrack 2");
        Assert.False(Find("BackToModeButton").activeSelf);
        Assert.True(Find("BackToLevelButton").activeSelf);
        // The default of -1 tells a saved 0 apart from no value at all.
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedModeIndex", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevelIndex"));
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedTrackIndex"));
    }

    [Fact]
    public void CharacterScreenBuysAndSelectsTheCharacterShownWithoutMovingTheCar()
    {
        PlayerPrefs.SetInt("Currency", 300);
        MainMenu();
        // Stepping back from character 0 wraps to character 1, which stands at x 5 and costs 300.
        Do("MainMenuHandler.EnableMenu CharacterPanel", "MainMenuHandler.NegativeCharacterIndex");
        Assert.True(Active("Character1(Clone)"));
        Assert.Equal(5, Find("Character1(Clone)").transform.position.x);
        Assert.Equal("BUY FOR\n300", TextOf("BuyCharacterButton"));
        Do("MainMenuHandler.BuyCharacter");
        Assert.Equal(0, PlayerPrefs.GetInt("Currency"));
        Assert.True(Find("SelectCharacterButton").activeSelf);
        // SelectCar here leaves the saved car at 0, while the character is saved as 1 and
        // FirstFinalTrack_RGK loads with no delay.
        Do("MainMenuHandler.SelectCar", "MainMenuHandler.SelectCharacterAndGo");
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedPlayerCarIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedPlayerCharacterIndex"));
        Assert.Equal("FirstFinalTrack_RGK", SceneManager.GetActiveScene().name);
        MainMenu();
        // On a fresh menu SpawnCharacter shows the saved character 1, and stepping on wraps to
        // character 0.
        Do("MainMenuHandler.SpawnCharacter");
        Assert.True(Active("Character1(Clone)"));
        Do("MainMenuHandler.PositiveCharacterIndex");
        Assert.True(Active("Character0(Clone)"));
    }

    [Fact]
    public void UnlockAllCharactersOwnsTheCharactersOnly()
    {
        MainMenu();
        Do("MainMenuHandler.UnLockAllCharacters");
        Assert.Equal(1, PlayerPrefs.GetInt("Character1(Clone)Owned"));
        Assert.Equal(0, PlayerPrefs.GetInt("Car1(Clone)Owned"));
    }

    [Fact]
    public void UnlockPurchasesDeliverOnlyWhenPaid()
    {
        MainMenu();
        // While InApp_Manager.paid is false, none of these three calls owns a car, opens levels or
        // hides a button. Once it is true, the first two unlock the cars, set UnlockedLevels to 9
        // and hide both buttons and level 1's lock.
        Do("MainMenuHandler.UnLockAllCars", "MainMenuHandler.UnlockAllLevels", "MainMenuHandler.UnLockAllCarsActual");
        Assert.Equal(0, PlayerPrefs.GetInt("Car1(Clone)Owned"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.True(Find("UnlockCarsButton").activeSelf);
        InApp_Manager.paid = true;
        Do("MainMenuHandler.UnLockAllCars", "MainMenuHandler.UnlockAllLevels");
        Assert.Equal(1, PlayerPrefs.GetInt("Car1(Clone)Owned"));
        Assert.False(Find("UnlockCarsButton").activeSelf);
        Assert.Equal(9, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.False(Find("UnlockLevelsButton").activeSelf);
        Assert.False(Find("Level1Lock").activeSelf);
    }

    [Fact]
    public void EnableMenuOpensOnePanelAndClosesAnOpenOne()
    {
        MainMenu();
        // Opening SettingsPanel closes the main panel and the loading screen that SelectCarAndGo
        // had shown. Opening it a second time closes it without bringing the main panel back.
        Do("MainMenuHandler.SelectCarAndGo", "MainMenuHandler.EnableMenu SettingsPanel");
        Assert.True(Active("SettingsPanel"));
        Assert.False(Active("MainPanel"));
        Assert.False(Active("LoadingScreen"));
        Do("MainMenuHandler.EnableMenu SettingsPanel");
        Assert.False(Active("SettingsPanel"));
        Assert.False(Active("MainPanel"));
        Do("MainMenuHandler.QuitGame");
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void SettingsSaveAndApplyVolumesAndRecommendedResetsThem()
    {
        PlayerPrefs.SetFloat("SoundsVolume", 0.3f);
        MainMenu();
        Do("MainMenuHandler.EnableMenu SettingsPanel");
        // Opening the settings leaves SoundsVolume at 1, although 0.3 was saved before the menu
        // loaded.
        Assert.Equal(1, PlayerPrefs.GetFloat("SoundsVolume"));
        Do("Settings.OnSoundValueChange SoundsSlider=0.4", "Settings.OnMusicValueChange MusicSlider=0.5", "Settings.OnSteerSenstivtyValueChange SteerSenstivitySlider=0.2");
        Assert.Equal(0.4f, SoundsManager.Instance.SourceAudio_sounds.volume);
        Assert.Equal(0.5f, SoundsManager.Instance.SourceAudio_music.volume);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("SteerSenstivity"));
        Assert.False(Find("SteerSenstivityToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
        // The default of 1 shows the key was actually written as 0 rather than left unset.
        Assert.Equal(0, PlayerPrefs.GetInt("RecomendedTiltSenstivity", 1));
        // Turning the recommended toggle on puts both volumes and the steering slider back to 1.
        Do("Settings.RecomendedSenstivty SteerSenstivityToggle=true");
        Assert.Equal(1, PlayerPrefs.GetFloat("SoundsVolume"));
        Assert.Equal(1, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1, Find("SteerSenstivitySlider").GetComponent<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void GraphicsSetQualityBehindTheLoadingScreenForOneSecond()
    {
        MainMenu();
        // Each graphics button sets a quality level (High 5, Medium 2, Low 0) and swaps the
        // settings panel for QualityLoadingScreen for one second.
        Do("MainMenuHandler.EnableMenu SettingsPanel", "Settings.GraphicsHigh");
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.True(Active("QualityLoadingScreen"));
        Assert.False(Active("SettingsPanel"));
        Do("wait 1");
        Assert.True(Active("SettingsPanel"));
        Assert.False(Active("QualityLoadingScreen"));
        Do("Settings.GraphicsMedium", "wait 1");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Do("Settings.GraphicsLow", "wait 1");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void ASoundsManagerInTheSceneGivesWayToTheKeptOne()
    {
        // Adds a second SoundsManager, with its own audio sources and no menu clips, to every
        // build of Main Menu.
        System.Action build = Engine.scenes["Main Menu"];
        SceneManager.Register("Main Menu", () =>
        {
            build();
            SoundsManager sounds = new GameObject("SceneSounds").AddComponent<SoundsManager>();
            sounds.SourceAudio_sounds = sounds.gameObject.AddComponent<AudioSource>();
            sounds.SourceAudio_music = sounds.gameObject.AddComponent<AudioSource>();
            sounds.MainMenuBGs = new AudioClip[0];
        });
        MainMenu();
        SoundsManager kept = SoundsManager.Instance;
        MainMenu();
        // After two loads exactly one SoundsManager exists: the one that was Instance after the
        // first load.
        Assert.Same(kept, Assert.Single(Object.FindObjectsOfType<SoundsManager>()));
    }

    [Fact]
    public void ButtonsPlaySoundsAndMusicSwitches()
    {
        MainMenu();
        AudioSource sounds = SoundsManager.Instance.SourceAudio_sounds, music = SoundsManager.Instance.SourceAudio_music;
        // With no argument ButtonClip plays the clip named ButtonClip, and with one it plays the
        // given clip on the same sounds source.
        Do("MainMenuHandler.ButtonClip");
        Assert.Equal("ButtonClip", sounds.clip.name);
        AudioClip horn = new AudioClip { name = "Horn" };
        MainMenuHandler.Instance.ButtonClip(horn);
        Assert.Same(horn, sounds.clip);
        // StopNitroSound stops the sounds source after nitro alone. Once a button sound has played
        // in between, the source keeps playing.
        Do("SoundsManager.PlayNitroSound", "SoundsManager.StopNitroSound");
        Assert.False(sounds.isPlaying);
        Do("SoundsManager.PlayNitroSound", "SoundsManager.PlayButtonSound", "SoundsManager.StopNitroSound");
        Assert.True(sounds.isPlaying);
        Do("SoundsManager.ToGamePlay");
        Assert.Equal("GamePlayMusic", music.clip.name);
        Do("SoundsManager.ToMainMenu");
        Assert.Equal("MenuMusic", music.clip.name);
    }

    [Fact]
    public void ExitShowsTheAdOverlayUntilNoAdComesAndNoAsksForABanner()
    {
        MainMenu();
        // Output holds everything written to the console since the test began. extbtn logs the
        // activation and the exit ad request, and the AdLoading overlay ends inactive.
        Do("MainMenuHandler.extbtn");
        Assert.Contains("Activing" + System.Environment.NewLine + "Ads: EXIT ad asked for", Output.ToString());
        Assert.False(Find("AdLoading(Clone)").activeSelf);
        Do("MainMenuHandler.nobtn");
        Assert.Contains("big banner hidden", Output.ToString());
        Assert.Contains("banner asked for", Output.ToString());
    }

    [Fact]
    public void StoreLinksOpenThePublisherAndGamePages()
    {
        MainMenu();
        // more opens the store search built from Application.companyName, and rateus the page
        // built from Application.identifier; both show up as OpenURL lines in the log.
        Do("MainMenuHandler.more", "MainMenuHandler.rateus");
        Assert.Contains("OpenURL market://search?q=pub:" + Application.companyName, Output.ToString());
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, Output.ToString());
    }

    [Fact]
    public void SpecPanelsShowTheSavedCarAndWrap()
    {
        PlayerPrefs.SetInt("SelectedPlayerCarIndex", 2);
        MainMenu();
        Assert.True(Active("Car2Spec"));
        // The spec panel starts on the saved car and wraps like the car browser: from 2 on to 0,
        // then back to 2.
        Do("PlayerCarsSpecUI.PositiveCarIndex");
        Assert.True(Active("Car0Spec"));
        Assert.False(Active("Car2Spec"));
        Do("PlayerCarsSpecUI.NegativeCarIndex");
        Assert.True(Active("Car2Spec"));
    }

    [Fact]
    public void GarageIsPlacedAtItsReferencePoint()
    {
        MainMenu();
        Assert.Equal(10, Find("Garage(Clone)").transform.position.z);
    }
}

/*
 * Plays the GamePlay and Dynamic Ramp scenes through the GameTest helpers. PlayerPrefs are seeded
 * before Load, and Do commands either fire handler methods or let time pass. The assertions then
 * read back scene objects, PlayerPrefs and files. Each test gets empty PlayerPrefs and a fresh
 * persistentDataPath from the base constructor, so saved values never carry from one test to the
 * next. The last test calls MyGifManager directly and checks what it writes to disk.
 */
using System.Collections.Generic;
using System.IO;
using UniGif;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : GameTest
{
    [Fact]
    public void LevelPlayEndsInSuccessAfterEveryObjectiveAndPaysTheReward()
    {
        // Seeds must come before Load, since the scene reads the car, level and currency as it
        // starts.
        PlayerPrefs.SetInt("SelectedPlayerCarIndex", 1);
        PlayerPrefs.SetInt("SelectedLevelIndex", 1);
        PlayerPrefs.SetInt("Currency", 100);
        Load("GamePlay");
        Assert.True(Active("Car1(Clone)"));
        Assert.Equal("GamePlayMusic", SoundsManager.Instance.SourceAudio_music.clip.name);
        Assert.True(Active("Level1Ramp0(Clone)"));
        Assert.Equal(30, Find("Level1Ramp0(Clone)").transform.position.z);
        Assert.True(Active("Level1Props0"));
        // With level 1 a single crossing leaves the success panel hidden, and only the second
        // crossing ends the level.
        Do("RampObjectiveHandler.FinalCheckPointCrossed");
        Assert.False(Active("SuccessPanel"));
        Do("RampObjectiveHandler.FinalCheckPointCrossed");
        Assert.True(Active("SuccessPanel"));
        // The session reward of 250 is added to the seeded 100, giving 350, and finishing level
        // index 1 raises UnlockedLevels to 2.
        Assert.Equal(250, PlayerPrefs.GetInt("SessionCurrency"));
        Assert.Equal(350, PlayerPrefs.GetInt("Currency"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal("250", TextOf("SuccessPanelCurrency"));
    }

    [Fact]
    public void ReplayingAnEarlierLevelKeepsLaterLevelsOpen()
    {
        // The level index is unset, so the default level 0 is played, and finishing it must not
        // lower the five already open.
        PlayerPrefs.SetInt("UnlockedLevels", 5);
        Load("GamePlay");
        Do("RampObjectiveHandler.FinalCheckPointCrossed");
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void CustomRampIsPlayedWithTheSpawnedCarThenResetAndComplete()
    {
        PlayerPrefs.SetInt("SelectedModeIndex", 1);
        Load("Dynamic Ramp");
        // The holder keeps the designed ramp across the GamePlay load, where the ramp is given the
        // spawned car and starts looping.
        Do("CustomizedRampHolder.SetRampCustomDesignRamp DesignedRamp", "SceneManager.LoadScene GamePlay");
        FirstTrack track = Find("DesignedRamp").GetComponent<FirstTrack>();
        Assert.Same(GameManager.Instance.CurrentCar.GetComponent<RCC_CarControllerV3>(), track.car);
        Assert.True(track.InGamePlay && track.loopFlag);
        Assert.True(Active("DesignedRamp"));
        Assert.Equal(30, track.transform.position.z);
        Do("RampObjectiveHandler.FinalCheckPointCrossed");
        // Finishing a custom ramp clears its car and both flags and hides its base. It shows
        // CompletePanel rather than SuccessPanel and unlocks no level.
        Assert.False(track.InGamePlay || track.loopFlag);
        Assert.Null(track.car);
        Assert.False(Active("RampBase0"));
        Assert.True(Active("CompletePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void CustomModeWithoutADesignedRampPlaysTheFirstLevelToComplete()
    {
        PlayerPrefs.SetInt("SelectedModeIndex", 1);
        Load("GamePlay");
        Assert.True(Active("Level0Ramp0(Clone)"));
        // The object without the (Clone) suffix stays inactive, so only the spawned copy passes
        // the previous check.
        Assert.False(Active("Level0Ramp0"));
        Do("RampObjectiveHandler.FinalCheckPointCrossed");
        Assert.True(Active("CompletePanel"));
    }

    [Fact]
    public void SecondRampHolderDestroysItselfAndTheFirstKeepsItsRamp()
    {
        Load("Dynamic Ramp");
        Do("CustomizedRampHolder.SetRampCustomDesignRamp DesignedRamp");
        GameObject ramp = CustomizedRampHolder.instance.LastRamp;
        Load("Dynamic Ramp");
        // Loading the scene again builds a second holder, which removes itself, so exactly one
        // holder remains with the first ramp still alive.
        Assert.Single(Engine.Objects, g => g.name == "CustomizedRampHolder");
        Assert.Same(ramp, CustomizedRampHolder.instance.LastRamp);
        Assert.True(ramp);
    }

    [Fact]
    public void MiniMapFollowsThePlayerCarAndItsMarkerGoesWithIt()
    {
        Load("GamePlay");
        Transform car = Find("Car0(Clone)").transform;
        car.position = new Vector3(10, 0, 20);
        car.eulerAngles = new Vector3(0, 30, 0);
        // A short wait lets the minimap camera and marker follow the new pose. Example: a car at
        // (10, 0, 20) with yaw 30 gives a camera 100 above it, pitched 90 and turned to 120, plus
        // a marker at the car's x and z with yaw 30.
        Do("wait 0.05");
        Transform miniMap = Find("MiniMapCamera").transform, marker = Find("CarMarker(Clone)").transform;
        Assert.Equal((10f, 100f, 20f), (miniMap.position.x, miniMap.position.y, miniMap.position.z));
        Assert.Equal((90f, 120f), (miniMap.eulerAngles.x, miniMap.eulerAngles.y));
        Assert.Equal((10f, 20f, 30f), (marker.position.x, marker.position.z, marker.eulerAngles.y));
        car.gameObject.SetActive(false);
        // Deactivating the car removes the marker, whose destroyed object tests false.
        // Reactivating the car brings a marker back, found again by name.
        Assert.False(marker.gameObject);
        car.gameObject.SetActive(true);
        Do("wait 0.05");
        Assert.Equal(20, Find("CarMarker(Clone)").transform.position.z);
    }

    [Fact]
    public void FarRendererTurnsOffAndNearOneOn()
    {
        Load("GamePlay");
        // After a few frames the far prop's renderer is off, and moving the prop to z 50 turns it
        // back on.
        Do("wait 0.05");
        MeshRenderer prop = Find("FarProp").GetComponent<MeshRenderer>();
        Assert.False(prop.enabled);
        prop.transform.position = new Vector3(0, 0, 50);
        Do("wait 0.05");
        Assert.True(prop.enabled);
        // Near the main camera only, far from the minimap camera that is checked last.
        prop.transform.position = Find("Main Camera").transform.position = new Vector3(400, 0, 400);
        Do("wait 0.05");
        Assert.True(prop.enabled);
    }

    [Fact]
    public void InfoLabelShowsAndHidesWithTheChangeCarButton()
    {
        Load("GamePlay");
        // ShowInfo sets the text and shows ChangeCarButton, and HideInfo undoes both.
        Do("RCC_InfoLabel.ShowInfo Drift");
        Text text = Find("InfoText").GetComponent<Text>();
        Assert.True(text.enabled);
        Assert.Equal("Drift", text.text);
        Assert.True(Active("ChangeCarButton"));
        Do("RCC_InfoLabel.HideInfo");
        Assert.False(text.enabled);
        Assert.False(Active("ChangeCarButton"));
    }

    [Fact]
    public void NextReturnsToTheCarSelectionOnceAndMainMenuLoadsTheTitle()
    {
        Load("GamePlay");
        // Next switches to Main Menu with CarSelectionPanel open. A plain load of Main Menu leaves
        // the panel closed, so the request lasts for one load only.
        Do("GameManager.Next");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.True(Active("CarSelectionPanel"));
        Load("Main Menu");
        Assert.False(Active("CarSelectionPanel"));
        Do("SceneManagerClass.mainMenuF");
        Assert.True(Active("TitleScreen"));
    }

    [Fact]
    public void GifFramesAndInfoAreWrittenOnceIntoPersistentData()
    {
        var texture = new Texture2D(2, 2);
        texture.SetPixel(0, 0, new Color(1, 0, 0));
        var frames = new List<GifTexture> { new GifTexture(texture, 0.5f), new GifTexture(new Texture2D(2, 2), 2) };
        // The manager writes into persistentDataPath, which the base class points at a new temp
        // folder and deletes after the test.
        Directory.CreateDirectory(Application.persistentDataPath);
        string path = Path.Combine(Application.persistentDataPath, "cat_gif_");
        new MyGifManager("cat", 7, frames, 0, 2, 2);
        // The info file holds the name and the numeric arguments in call order, followed by each
        // frame's delay: 0.5, then 2.
        Assert.Equal("cat\n7\n0\n2\n2\n0.5\n2", File.ReadAllText(path + ".txt"));
        byte[] png = File.ReadAllBytes(path + "0.png");
        // Frames are written as cat_gif_ plus the frame index plus .png, and the first frame's
        // bytes are kept for the later comparison.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
        Assert.True(File.Exists(path + "1.png"));
        // A second manager with the same name but different data leaves both the info file and
        // frame 0 untouched.
        new MyGifManager("cat", 8, new List<GifTexture> { new GifTexture(new Texture2D(4, 4), 1) }, 1, 4, 4);
        Assert.StartsWith("cat\n7", File.ReadAllText(path + ".txt"));
        Assert.Equal(png, File.ReadAllBytes(path + "0.png"));
    }
}

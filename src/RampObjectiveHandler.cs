/*
 * Sets up and tracks the ramp objective for the selected mode. Start reads the mode and level
 * index from PlayerPrefs and picks a Level. InitObjeiveMech then places the level's first ramp at
 * StartPoint, activates its associated objects and starts the game. FinalCheckPointCrossed
 * advances Progress, and once Progress reaches the number of entries in the level, it ends the
 * play through GameManager with Success in mode 0 or Complete in mode 1. The static instance is
 * assigned in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class RampObjectiveHandler : MonoBehaviour
{
    public static RampObjectiveHandler instance;
    public Transform StartPoint;
    public Level[] AllObjectives;
    public Level CustomLevel;
    public Level CurrentLevel;

    public Image toFade;

    private int CurrentLevelIndex, currentMode;
    private bool Started;
    public int Progress;
    public int CheckPoints;
    bool fading, fadeIn, fadeOut;
    public Camera[] Cams;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Started = false;
        currentMode = PlayerPrefs.GetInt("SelectedModeIndex");
        CurrentLevelIndex = PlayerPrefs.GetInt("SelectedLevelIndex");
        Progress = 0;
        switch (currentMode)
        {
            case 0:
                CurrentLevel = AllObjectives[CurrentLevelIndex];
                // The level entry's Ramp is replaced by the scene instance, so later code works on
                // the copy.
                CurrentLevel.All[Progress].Ramp = Instantiate(AllObjectives[CurrentLevelIndex].All[Progress].Ramp);
                break;
            case 1:
                // A custom ramp from CustomizedRampHolder is used when one exists, and its
                // FirstTrack gets the current car's RCC controller plus the gameplay and loop
                // flags. Without a holder, the first objective level is used.
                if (CustomizedRampHolder.instance != null)
                {
                    CustomLevel.Name = "Custom";
                    CustomLevel.All[0].Ramp = CustomizedRampHolder.instance.GetLastRamp();
                    CurrentLevel = CustomLevel;
                    CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().car = GameManager.Instance.CurrentCar.GetComponent<RCC_CarControllerV3>();
                    CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().InGamePlay = true;
                    CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().loopFlag = true;
                }
                else
                {
                    CurrentLevel = AllObjectives[0];
                    CurrentLevel.All[Progress].Ramp = Instantiate(AllObjectives[0].All[Progress].Ramp);
                }
                break;
        }

        InitObjeiveMech();

    }
    public void InitObjeiveMech()
    {
        Started = true;

        Progress = 0;
        CurrentLevel.All[Progress].Ramp.SetActive(true);
        CurrentLevel.All[Progress].Ramp.transform.position = StartPoint.position;

        foreach (AssociatedObject AO in CurrentLevel.All[Progress].AsociatedObjects)
        {
            AO.AObject.SetActive(true);
        }
        GameManager.Instance.StartGame();
    }

    void Update()
    {
        if (!Started)
        {
            return;
        }
    }


    public void FinalCheckPointCrossed()
    {
        Progress++;
        // For example, a level with one entry ends on the first call, as Progress goes from 0 to
        // 1.
        if (Progress >= CurrentLevel.All.Length)
        {
            switch (currentMode)
            {
                case 0:
                    GameManager.Instance.displayType = DisplayType.Success;
                    GameManager.Instance.EndThePlay();
                    break;
                case 1:
                    // The fallback level has no custom track to reset.
                    if (CustomizedRampHolder.instance != null)
                    {
                        CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().InGamePlay = false;
                        CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().Reset();
                        CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>().RemoveBaseInTracks();
                    }
                    GameManager.Instance.displayType = DisplayType.Complete;
                    GameManager.Instance.EndThePlay();
                    break;
            }
        }
    }



}

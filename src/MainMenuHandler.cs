/*
 * Drives the main menu showroom. It restores the saved car and character choice, builds showcase
 * instances from the PlayerCars lists, and lets the player cycle, buy, select and launch gameplay.
 * Ownership, currency, selections, mode and unlock flags all live in PlayerPrefs, so the buy and
 * select buttons are rebuilt from those keys each time an item is shown, and Update checks the
 * unlock flags every frame. Start delays CreateCars and CreateCharacters until before SpawnCar,
 * because SpawnCar reads the createdCars array they fill. Menu panels are switched through
 * EnableMenu, which Settings also calls through the lazy Instance lookup.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuHandler : MonoBehaviour
{
    #region Instance
    static MainMenuHandler _instance;
    /// <summary>
    /// Finds the handler in the scene on first access and caches it, so later reads return the
    /// cached object.
    /// </summary>
    public static MainMenuHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MainMenuHandler>();
            }
            return _instance;

        }
    }
    #endregion
    /// <summary>
    /// Character catalogue. It uses the same PlayerCars type as the cars, so each character is an
    /// entry of its cars array with a showcase prefab, price and unlocked flag.
    /// </summary>
    [Header("Spawn Location Of The Characters")]
    [Space(10)]
    [SerializeField]
    PlayerCars Characters;
    public Transform CharacterSpawnLocation;
    /// <summary>
    /// One slot per catalogue entry, all filled and hidden by CreateCharacters.
    /// </summary>
    internal GameObject[] createdCharacters;

    public GameObject currentCharacter;

    /// <summary>
    /// Index of the character on show; starts from the saved selection and wraps at both ends when
    /// cycling.
    /// </summary>
    internal int CharacterIndex;

    [Header("Spawn Location Of The Cars")]
    [Space(10)]
    [SerializeField]
    PlayerCars Cars;
    public Transform carSpawnLocation;
    /// <summary>
    /// One slot per car; a slot stays null until that car is first shown, because CreateCars only
    /// builds the saved one.
    /// </summary>
    internal GameObject[] createdCars;

    public GameObject currentCar;

    /// <summary>
    /// carIndex is loaded from SelectedPlayerCarIndex in Start and must stay below the car count
    /// for the array reads in this class.
    /// </summary>
    internal int carIndex, modeIndex = 0;
    [Header("UI Menus")]
    //Defines which will be a current menu. It changes menus by activating and and deactivating all of the panels in array.
    public GameObject[] Menus;
    [Header("UI Loading Section")]
    //This is used to check the loading progress of the scene and display the data on the UI.
    AsyncOperation async;
    //Has the loading bar and the background for it. Only visible when the player is not in any other menu but the loading one.
    public GameObject loadingScreen, loadingScreenForQuality;
    internal GameObject[] currentCarControllers;
    internal GameObject[] currentCharacterControllers;
    [Header("Other UIs")]
    public Text currency;
    //Has the buy, select, back, and the next buttons in the main menu
    public GameObject buyCarButton, selectCarButton, unlockCarsBtn,
        buyCharacterButton, selectCharacterButton, unlockCharactersBtn,
        unlockLevelsBtn, BackToLevelBtn, BackToModeBtn, CarLoadingImg;

    AudioSource mainMenuSoundtrack;




    #region MainMenu Screen
    void Start()
    {
        SoundsManager.Instance.Init();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        AudioListener.pause = false;
        Application.targetFrameRate = 60;
        // Missing keys read as 0, so a first launch shows the first car and character.
        carIndex = PlayerPrefs.GetInt("SelectedPlayerCarIndex");
        CharacterIndex = PlayerPrefs.GetInt("SelectedPlayerCharacterIndex");

        if (CarLoadingImg)
        {
            CarLoadingImg.SetActive(true);
        }

        // These run after Start returns; SpawnCar comes last because it indexes createdCars, which
        // CreateCars allocates.
        Invoke("CreateCars", 0.2f);
        Invoke("CreateCharacters", 0.2f);
        Invoke("SpawnCar", 0.25f);
        unlockCarsBtn.SetActive(false);

        // The button stays visible while any car in the catalogue is still locked; for example,
        // three cars with one locked keep it on.
        for (int i = 0; i < Cars.cars.Length; i++)
        {
            if (!Cars.cars[i].unlocked)
            {
                unlockCarsBtn.SetActive(true);
            }
        }
        unlockLevelsBtn.SetActive(true);


        // Nine or more unlocked levels hide the level unlock button; UnlockAllLevelsActual writes
        // exactly 9.
        if (PlayerPrefs.GetInt("UnlockedLevels", 0) >= 9)
        {
            unlockLevelsBtn.SetActive(false);
        }



        // A flag set elsewhere makes the menu reopen on the fourth panel. It is cleared at once,
        // so only one return does this.
        if (PlayerPrefs.GetInt("CalledByNext") == 1)
        {
            PlayerPrefs.SetInt("CalledByNext", 0);
            EnableMenu(Menus[3]);
        }

        if (CarLoadingImg)
        {
            CarLoadingImg.SetActive(false);
        }
    }
    void Update()
    {
        // Polled every frame so that currency and unlock flags changed by purchase callbacks
        // appear without a refresh call.
        currency.text = PlayerPrefs.GetInt("Currency").ToString("F0");

        if (PlayerPrefs.GetInt("allLevelsUnlocked") > 0)
        {
            unlockLevelsBtn.SetActive(false);
        }

        if (PlayerPrefs.GetInt("allCarsUnlocked") > 0)
        {
            unlockCarsBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Used to enable a Current menu. It loops through all of the panels in the "Menus" array on start and disables them 
    /// / according to the active menu player selects.
    /// </summary>
    /// <param name="activeMenu">Current menu player has selected.</param>

    public void EnableMenu(GameObject activeMenu)
    {
        // Acts as a toggle: passing a panel that is already open only closes it, and every other
        // panel stays as it was.
        if (activeMenu.activeSelf)
        {
            activeMenu.SetActive(false);
            return;
        }
        // Otherwise every listed panel and both loading screens are hidden before the target is
        // shown, so the target is the only one of them left open.
        for (int i = 0; i < Menus.Length; i++)
        {
            Menus[i].SetActive(false);
        }
        loadingScreen.SetActive(false);
        loadingScreenForQuality.SetActive(false);
        activeMenu.SetActive(true);
    }

    /// <summary>
    /// Creates the cars. It creates an array which has the count of the cars in "Cars" and instantiates only the car
    /// at the selected car index, kept hidden until it is spawned.
    /// </summary>

    public void CreateCars()
    {
        createdCars = new GameObject[Cars.cars.Length];
        currentCarControllers = new GameObject[createdCars.Length];
        for (int i = 0; i < createdCars.Length; i++)
        {
            // Only the saved index is instantiated here; SpawnCar fills the other slots on demand.
            if (i == carIndex)
            {
                createdCars[carIndex] = Instantiate(Cars.cars[carIndex].playerCarShowcase);
                createdCars[carIndex].SetActive(false);
            }
        }
    }

    public void SpawnCar()
    {


        // Both guards leave the scene unchanged on an empty catalogue or an out-of-range saved
        // index.
        if (Cars.cars.Length <= 0)
        {
            return;
        }
        if (carIndex >= Cars.cars.Length)
        {
            return;
        }
        if (CarLoadingImg)
        {
            CarLoadingImg.SetActive(true);
        }


        // Every built car is hidden and moved to the spawn point, so only the one shown below
        // stays visible.
        for (int i = 0; i < createdCars.Length; i++)
        {
            if (createdCars[i] != null)
            {
                createdCars[i].SetActive(false);
                createdCars[i].transform.position = carSpawnLocation.position;
                createdCars[i].transform.rotation = carSpawnLocation.rotation;
            }

        }

        if (createdCars[carIndex] != null)
        {
            createdCars[carIndex].SetActive(true);
            currentCar = createdCars[carIndex];
        }
        else
        {
            // The first visit to this car builds its instance here.
            createdCars[carIndex] = Instantiate(Cars.cars[carIndex].playerCarShowcase);
            createdCars[carIndex].SetActive(true);
            createdCars[carIndex].transform.position = carSpawnLocation.position;
            createdCars[carIndex].transform.rotation = carSpawnLocation.rotation;
            currentCar = createdCars[carIndex];
        }

        // Free or pre-unlocked cars are recorded as owned. The key is the instance name plus
        // "Owned", and Unity names clones with a "(Clone)" suffix, so a prefab named X gives the
        // key X(Clone)Owned.
        if (Cars.cars[carIndex].price <= 0 || Cars.cars[carIndex].unlocked == true)
        {
            PlayerPrefs.SetInt(createdCars[carIndex].name + "Owned", 1);
        }

        // Owned cars show only the select button, with the buy label cleared; otherwise the buy
        // button shows the price, for example 1500 as "1500".
        if (PlayerPrefs.GetInt(createdCars[carIndex].name + "Owned") == 1)
        {
            Cars.cars[carIndex].unlocked = true;
            if (buyCarButton.GetComponentInChildren<Text>())
            {
                buyCarButton.GetComponentInChildren<Text>().text = string.Empty;
            }
            buyCarButton.SetActive(false);
            selectCarButton.SetActive(true);
        }
        else
        {
            selectCarButton.SetActive(false);
            buyCarButton.SetActive(true);
            if (buyCarButton.GetComponentInChildren<Text>())
            {
                buyCarButton.GetComponentInChildren<Text>().text = Cars.cars[carIndex].price.ToString("F0");
            }
        }

        if (CarLoadingImg)
        {
            CarLoadingImg.SetActive(false);
        }
    }

    public void BuyCar()
    {
        // With currency 500 and price 300 the balance becomes 200; if the balance is short, the
        // method returns with nothing changed.
        if (PlayerPrefs.GetInt("Currency") >= Cars.cars[carIndex].price)
        {
            PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") - Cars.cars[carIndex].price);
        }
        else
        {
            return;
        }

        // SpawnCar re-reads this key and swaps the buy button for select.
        PlayerPrefs.SetInt(createdCars[carIndex].name + "Owned", 1);
        SpawnCar();
    }

    public void SelectCar()
    {
        // Only stores the index; Go or SelectCarAndGo loads the scene.
        PlayerPrefs.SetInt("SelectedPlayerCarIndex", carIndex);
    }


    public void PositiveCarIndex()
    {

        carIndex++;
        // Wraps past the end: with 3 cars, index 2 goes to 0.
        if (carIndex >= createdCars.Length)
        {
            carIndex = 0;
        }

        SpawnCar();
    }

    public void NegativeCarIndex()
    {
        carIndex--;
        if (carIndex < 0)
        {
            // Wraps below zero: with 3 cars, index 0 goes to 2.
            carIndex = createdCars.Length - 1;
        }

        SpawnCar();
    }

    public void SelectCarAndGo()
    {
        SelectCar();
        EnableMenu(loadingScreen);
        // The loading screen stays up for 10 seconds before the scene load starts.
        Invoke("SelectCarAndGoActual", 10);
    }
    public void SelectCarAndGoActual()
    {
        // Mode 1 loads the Dynamic Ramp scene and mode 0 loads GamePlay; any other stored value
        // loads nothing.
        int ModeInMainMenu = PlayerPrefs.GetInt("SelectedModeIndex", 0);
        if (ModeInMainMenu == 1)
        {
            SceneManager.LoadScene("Dynamic Ramp");
        }
        else if (ModeInMainMenu == 0)
        {
            SceneManager.LoadScene("GamePlay");
        }
    }

    public void Go()
    {
        // Same scene choice as SelectCarAndGoActual, but the load starts at once.
        int ModeInMainMenu = PlayerPrefs.GetInt("SelectedModeIndex", 0);
        if (ModeInMainMenu == 1)
        {
            SceneManager.LoadScene("Dynamic Ramp");
        }
        else if (ModeInMainMenu == 0)
        {
            SceneManager.LoadScene("GamePlay");
        }
    }
    //This Method is called when the unlock cars button is pressed. It starts the purchase that unlocks all of the locked cars.
    public void UnLockAllCars()
    {
        InApp_Manager.instance.Buy_UnlockAll_Cars();
    }

    public void UnLockAllCarsActual()
    {
        // Every car slot gets an owned key. Slots not yet instantiated use the prefab name plus
        // "(Clone)", so the key matches the one SpawnCar later builds from the instance name.
        for (int i = 0; i < createdCars.Length; i++)
        {
            string carName = createdCars[i] != null ? createdCars[i].name : Cars.cars[i].playerCarShowcase.name + "(Clone)";
            PlayerPrefs.SetInt(carName + "Owned", 1);
        }

        // Update reads this flag and hides the unlock-cars button.
        PlayerPrefs.SetInt("allCarsUnlocked", 1);
    }



    #endregion



    #region Characters
    void CreateCharacters()
    {
        // Unlike the cars, every character is instantiated up front, so SpawnCharacter can index
        // any slot.
        createdCharacters = new GameObject[Characters.cars.Length];
        currentCharacterControllers = new GameObject[createdCharacters.Length];
        for (int i = 0; i < createdCharacters.Length; i++)
        {
            createdCharacters[i] = Instantiate(Characters.cars[i].playerCarShowcase);
            createdCharacters[i].SetActive(false);
        }
    }


    public void SpawnCharacter()
    {
        if (Characters.cars.Length <= 0)
        {
            return;
        }
        if (CharacterIndex >= Characters.cars.Length)
        {
            return;
        }

        // Same ownership rule as SpawnCar; here the buy label reads BUY FOR with the price on a
        // second line.
        if (Characters.cars[CharacterIndex].price <= 0 || Characters.cars[CharacterIndex].unlocked == true)
        {
            PlayerPrefs.SetInt(createdCharacters[CharacterIndex].name + "Owned", 1);
        }
        if (PlayerPrefs.GetInt(createdCharacters[CharacterIndex].name + "Owned") == 1)
        {
            Characters.cars[CharacterIndex].unlocked = true;
            if (buyCharacterButton.GetComponentInChildren<Text>())
            {
                buyCharacterButton.GetComponentInChildren<Text>().text = string.Empty;
            }
            buyCharacterButton.SetActive(false);
            selectCharacterButton.SetActive(true);
        }
        else
        {
            selectCharacterButton.SetActive(false);
            buyCharacterButton.SetActive(true);
            if (buyCharacterButton.GetComponentInChildren<Text>())
            {
                buyCharacterButton.GetComponentInChildren<Text>().text = "BUY FOR\n" + Characters.cars[CharacterIndex].price.ToString("F0");
            }
        }

        // Hides and repositions all characters, then shows the current one. SpawnCharacter is not
        // scheduled in Start.
        for (int i = 0; i < createdCharacters.Length; i++)
        {
            createdCharacters[i].SetActive(false);
            createdCharacters[i].transform.position = CharacterSpawnLocation.position;
            createdCharacters[i].transform.rotation = CharacterSpawnLocation.rotation;
        }

        createdCharacters[CharacterIndex].SetActive(true);
        currentCharacter = createdCharacters[CharacterIndex];
    }

    public void BuyCharacter()
    {
        // Same purchase rule as BuyCar, deducting the character's price.
        if (PlayerPrefs.GetInt("Currency") >= Characters.cars[CharacterIndex].price)
        {
            PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") - Characters.cars[CharacterIndex].price);
        }
        else
        {
            return;
        }

        PlayerPrefs.SetInt(createdCharacters[CharacterIndex].name + "Owned", 1);
        SpawnCharacter();
    }

    public void SelectCharacter()
    {
        PlayerPrefs.SetInt("SelectedPlayerCharacterIndex", CharacterIndex);
    }


    public void PositiveCharacterIndex()
    {

        CharacterIndex++;
        if (CharacterIndex >= createdCharacters.Length)
        {
            CharacterIndex = 0;
        }

        SpawnCharacter();
    }

    public void NegativeCharacterIndex()
    {
        CharacterIndex--;
        if (CharacterIndex < 0)
        {
            CharacterIndex = createdCharacters.Length - 1;
        }

        SpawnCharacter();
    }

    public void SelectCharacterAndGo()
    {
        SelectCharacter();
        EnableMenu(loadingScreen);
        // Unlike SelectCarAndGo, the scene load starts immediately.
        SceneManager.LoadScene("FirstFinalTrack_RGK");
    }

    public void UnLockAllCharacters()
    {
        // Writes the owned keys straight away with no purchase step, so CreateCharacters must
        // already have filled every slot.
        for (int i = 0; i < createdCharacters.Length; i++)
        {
            PlayerPrefs.SetInt(createdCharacters[i].name + "Owned", 1);
        }
    }

    #endregion

    #region Level scene
    public void SelectLevel(int LevelIndex)
    {
        PlayerPrefs.SetInt("SelectedLevelIndex", LevelIndex);
    }

    public void SelectTrack(int TrackIndex)
    {
        PlayerPrefs.SetInt("SelectedTrackIndex", TrackIndex);
    }
    #endregion

    #region ModeSelection scene
    public void SelectMode(int _modeIndex)
    {
        PlayerPrefs.SetInt("SelectedModeIndex", _modeIndex);
        // Mode 0 shows the back-to-level button and mode 1 the back-to-mode one; other values
        // change neither.
        if (_modeIndex == 0)//if select level mode 
        {
            BackToModeBtn.SetActive(false);
            BackToLevelBtn.SetActive(true);
        }
        else if (_modeIndex == 1)//if select dynamic ramp mode
        {
            BackToModeBtn.SetActive(true);
            BackToLevelBtn.SetActive(false);
        }
    }

    #endregion

    #region Result scene
    public void BestScores()
    {

    }

    #endregion

    #region marketSceneAndStack

    public void QuitGame()
    {
        Application.Quit();
    }
    #endregion


    public void ButtonClip()
    {
        SoundsManager.Instance.PlayButtonSound();
    }

    public void ButtonClip(AudioClip clip)
    {
        SoundsManager.Instance.PlaySound(clip);

    }

    public void StartButtonClip()
    {
    }

    /// <summary>
    /// Starts the purchase; UnlockAllLevelsActual applies it.
    /// </summary>
    public void UnlockAllLevels()
    {
        InApp_Manager.instance.Buy_UnlockAll_Levels();
    }
    public void UnlockAllLevelsActual()
    {
        // The value 9 meets the >= 9 check in Start, and the flag makes Update hide the button.
        PlayerPrefs.SetInt("UnlockedLevels", 9);
        PlayerPrefs.SetInt("allLevelsUnlocked", 1);
        // Calls Awake again on the SliderMenu of the fifth panel after the new values are saved.
        Menus[4].GetComponent<SliderMenu>().Awake();
    }


    public void extbtn()
    {
        // Hands the exit request to the ad warning with the EXIT ad type.
        AdLoadWarning.Instance.CallAdWarning(AdsMainManagerController.AdType.EXIT);
    }
    public void nobtn()
    {
        // Hides the large banner and requests a fresh banner load.
        AdCallingHelper.AdCallingHelper_ins.HideBigBanner();
        AdsMainManagerController.instance.Load_Banner_Ad();
    }
    public void more()
    {
        AGameUtils.moreAppsLink();
    }
    public void rateus()
    {
        AGameUtils.rateUsLink();
    }
}

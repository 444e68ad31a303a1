using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Which result panel shows at the end of the play: Success for a level, Complete for a custom ramp.
/// </summary>
public enum DisplayType
{
    Success,
    Complete
}

/// <summary>
/// Runs the gameplay scene: spawns the selected car, starts the play and pays the reward at its end.
/// </summary>
public class GameManager : MonoBehaviour
{
    static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    //Drivable cars in the order of the main menu's cars.
    public GameObject[] Cars;
    public Transform SpawnPoint;
    public GameObject CurrentCar;
    public GameObject SuccessPanel, CompletePanel;
    public int Reward = 100;
    internal DisplayType displayType;

    void Awake()
    {
        CurrentCar = Instantiate(Cars[PlayerPrefs.GetInt("SelectedPlayerCarIndex")], SpawnPoint.position, SpawnPoint.rotation);
    }

    public void StartGame()
    {
        SoundsManager.Instance.ToGamePlay();
    }

    /// <summary>
    /// Pays the reward, opens the next level on success and shows the result panel.
    /// </summary>
    public void EndThePlay()
    {
        PlayerPrefs.SetInt("SessionCurrency", Reward);
        PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") + Reward);
        int nextLevel = PlayerPrefs.GetInt("SelectedLevelIndex") + 1;
        if (displayType == DisplayType.Success && PlayerPrefs.GetInt("UnlockedLevels") < nextLevel)
        {
            PlayerPrefs.SetInt("UnlockedLevels", nextLevel);
        }
        if (displayType == DisplayType.Success)
        {
            SuccessPanel.SetActive(true);
        }
        else
        {
            CompletePanel.SetActive(true);
        }
    }

    // The main menu opens the car selection when it is called by Next.
    public void Next()
    {
        PlayerPrefs.SetInt("CalledByNext", 1);
        SceneManager.LoadScene("Main Menu");
    }
}

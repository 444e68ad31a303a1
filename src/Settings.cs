/*
 * Binds the settings sliders and the recommended toggle to PlayerPrefs and SoundsManager, and
 * switches quality levels. Awake restores the saved values (default 1), reapplies the recommended
 * preset when its flag is set, and pushes both volumes to SoundsManager. Any manual slider change
 * turns the recommended toggle off and saves the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

    public Slider SoundsSlider, MusicSlider,SteerSenstivitySlider;
    public  Toggle SteerSenstivityToggle;
    public bool IsMainMenu = true,Recomended=true;
	// Use this for initialization
	void Start () {

		
	}
    private void Awake()
    {
        SoundsSlider.value = PlayerPrefs.GetFloat("SoundsVolume", 1);
        MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 1);
        SteerSenstivitySlider.value = PlayerPrefs.GetFloat("SteerSenstivity", 1);
        // A missing key counts as recommended, so a first run starts with the preset.
        Recomended = PlayerPrefs.GetInt("RecomendedTiltSenstivity",1) == 1 ? true : false;
        SteerSenstivityToggle.isOn = Recomended;
        if (Recomended)
        {
            RecomendedSenstivty(SteerSenstivityToggle);
        }

        SoundsManager.Instance.SoundsVolume(SoundsSlider.value);
        SoundsManager.Instance.MusicVolume(MusicSlider.value);

    }
	// Update is called once per frame
	void Update () {

	}

    public void GraphicsLow()
    {
        print("current settings: " + QualitySettings.GetQualityLevel());
        // In the main menu a quality loading screen is shown. After one second, DisableLoading
        // reopens this object's parent panel through EnableMenu, which also hides that loading
        // screen.
        if (IsMainMenu)
        {
            MainMenuHandler.Instance.EnableMenu(MainMenuHandler.Instance.loadingScreenForQuality);
            Invoke("DisableLoading", 1.0f);
        }
        // Levels 0, 2 and 5 are indexes into the project's quality list; the second argument also
        // applies expensive changes.
        QualitySettings.SetQualityLevel(0, true);
    }
    public void GraphicsMedium()
    {
        print("current settings: " + QualitySettings.GetQualityLevel());
        if (IsMainMenu)
        {
            MainMenuHandler.Instance.EnableMenu(MainMenuHandler.Instance.loadingScreenForQuality);
            Invoke("DisableLoading", 1.0f);
        }

        QualitySettings.SetQualityLevel(2, true);
    }
    public void GraphicsHigh()
    {
        QualitySettings.SetQualityLevel(5, true);
        // Unlike the other two methods, this logs after the change, so it prints the new level.
        print("current settings: " + QualitySettings.GetQualityLevel());
        if (IsMainMenu)
        {
            MainMenuHandler.Instance.EnableMenu(MainMenuHandler.Instance.loadingScreenForQuality);
            Invoke("DisableLoading", 1.0f);
        }

    }

    public void OnSoundValueChange(Slider slider)
    {
        // Editing any slider leaves the recommended preset and saves that choice.
        SteerSenstivityToggle.isOn = false;
        PlayerPrefs.SetInt("RecomendedTiltSenstivity", 0);
        SoundsManager.Instance.SoundsVolume(slider.value);
        PlayerPrefs.SetFloat("SoundsVolume",slider.value);
    }
    public void OnMusicValueChange(Slider slider)
    {
        SteerSenstivityToggle.isOn = false;
        PlayerPrefs.SetInt("RecomendedTiltSenstivity", 0);
        SoundsManager.Instance.MusicVolume(slider.value);
        PlayerPrefs.SetFloat("MusicVolume",slider.value);
    }

    public void OnSteerSenstivtyValueChange(Slider slider)
    {
        SteerSenstivityToggle.isOn = false;
        PlayerPrefs.SetInt("RecomendedTiltSenstivity", 0);
        SteerSenstivitySlider.value = slider.value;
        PlayerPrefs.SetFloat("SteerSenstivity",slider.value);
    }
    void DisableLoading()
    {
        MainMenuHandler.Instance.EnableMenu(gameObject.transform.parent.gameObject);
    }

    public void RecomendedSenstivty(Toggle tgl)
    {
        if (tgl.isOn)
        {
             PlayerPrefs.SetInt("RecomendedTiltSenstivity", 1);
            // The preset sets steering, music and sound all to 1.0 and mirrors them on the
            // sliders.
            PlayerPrefs.SetFloat("SteerSenstivity",1.0f);
            PlayerPrefs.SetFloat("MusicVolume", 1.0f);
            PlayerPrefs.SetFloat("SoundsVolume", 1.0f);
            SteerSenstivitySlider.value = 1.0f;
            SoundsSlider.value = PlayerPrefs.GetFloat("SoundsVolume", 1);
            MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 1);
            // Set again after the slider updates, so the toggle ends on.
            tgl.isOn = true;
        }
        else
        {
             PlayerPrefs.SetInt("RecomendedTiltSenstivity", 0);
            tgl.isOn = false;
        }
    }
}

/*
 * Shows and hides a child Text label and the ChangeCarBtn object when ShowInfo and HideInfo are
 * called, and exposes a lazily found static instance so other scripts can reach it. Start must run
 * first to cache the Text; ShowInfo returns early before then, but HideInfo does not check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/RCC UI Info Displayer")]
public class RCC_InfoLabel : MonoBehaviour {

    private static RCC_InfoLabel instance;
    public static RCC_InfoLabel Instance {

        get {
            // Searches the scene only while the cache is null, and returns null if no instance
            // exists.
            if (instance == null && FindObjectOfType<RCC_InfoLabel>())
                instance = FindObjectOfType<RCC_InfoLabel>();
            return instance;
        }

    }

    private Text text;
    /// <summary>
    /// Seconds since the last ShowInfo; the label counts as visible while this is below 1.
    /// </summary>
    private float timer = 1f;
    public GameObject ChangeCarBtn;
    public GameObject CustomizationBtn;
    public GameObject SitBtn;

    private void Start() {

        text = GetComponentInChildren<Text>();
        text.enabled = false;

    }

    private void Update_() {

        if (timer < 1) {

            if (!text.enabled)
                text.enabled = true;

        } else {

            if (text.enabled)
                text.enabled = false;

        }

        timer += Time.deltaTime;

    }

    public void HideInfo() {

        text.enabled = false;

        ChangeCarBtn.gameObject.SetActive(false);
    }

    public void ShowInfo(string info) {

        // Guards against calls made before Start has cached the Text.
        if (!text)
            return;

        text.text = info;
        text.enabled = true;

        timer = 0f;

        ChangeCarBtn.gameObject.SetActive(true);

    }

    /// <summary>
    /// Shows the text for the given number of seconds, then hides it, leaving the buttons
    /// untouched.
    /// </summary>
    private IEnumerator ShowInfoCo(string info, float time) {

        text.enabled = true;
        text.text = info;

        yield return new WaitForSeconds(time);

        text.enabled = false;

    }

}

using UnityEngine;

/// <summary>
/// The level list: a level shows its lock while it is above PlayerPrefs "UnlockedLevels".
/// </summary>
public class SliderMenu : MonoBehaviour
{
    //One lock a level, in level order.
    public GameObject[] Locks;

    public void Awake()
    {
        int unlockedLevels = PlayerPrefs.GetInt("UnlockedLevels");
        for (int i = 0; i < Locks.Length; i++)
        {
            Locks[i].SetActive(i > unlockedLevels);
        }
    }
}

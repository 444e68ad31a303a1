/*
 * Shows one entry of List at a time, starting at the index saved under SelectedPlayerCarIndex. It
 * steps forward or back with wraparound, hiding the old entry before showing the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCarsSpecUI : MonoBehaviour
{
    public GameObject[] List;
    int carIndex = 0;
	// Use this for initialization
	void Start ()
    {
        carIndex = PlayerPrefs.GetInt("SelectedPlayerCarIndex", 0);

        List[carIndex].SetActive(true);
    }	

    public void PositiveCarIndex()
    {
        List[carIndex].SetActive(false);
        carIndex++;
        // This wraps past the last entry back to the first.
        if (carIndex >= List.Length)
            carIndex = 0;
        List[carIndex].SetActive(true);
    }

    public void NegativeCarIndex()
    {
        List[carIndex].SetActive(false);
        carIndex--;
        if (carIndex < 0)
            carIndex = List.Length - 1;
        List[carIndex].SetActive(true);
    }
}

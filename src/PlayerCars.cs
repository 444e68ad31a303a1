using UnityEngine;

/// <summary>
/// The showcase list of the main menu, used for both the cars and the characters: each entry is a
/// showcase prefab with its price and whether it is unlocked from the start.
/// </summary>
[System.Serializable]
public class PlayerCar
{
    public GameObject playerCarShowcase;
    public int price;
    public bool unlocked;
}

[System.Serializable]
public class PlayerCars
{
    public PlayerCar[] cars;
}

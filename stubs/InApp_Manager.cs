// Stand-in for the in-app billing service, outside code that is not here. No store is here: a
// purchase is unpaid, logs so and changes nothing. Only a test may set paid; then the purchase
// delivers its unlock.
using UnityEngine;

public class InApp_Manager : MonoBehaviour
{
    public static InApp_Manager instance;
    internal static bool paid;

    void Awake()
    {
        instance = this;
    }

    public void Buy_UnlockAll_Cars()
    {
        if (Paid("unlock all cars"))
        {
            MainMenuHandler.Instance.UnLockAllCarsActual();
        }
    }

    public void Buy_UnlockAll_Levels()
    {
        if (Paid("unlock all levels"))
        {
            MainMenuHandler.Instance.UnlockAllLevelsActual();
        }
    }

    bool Paid(string product)
    {
        Debug.Log("InApp: " + product + (paid ? " paid" : " not paid; no store here"));
        return paid;
    }
}

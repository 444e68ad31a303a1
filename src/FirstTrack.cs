using UnityEngine;

/// <summary>
/// A ramp built in the custom-ramp mode, standing on base pieces while it is designed.
/// </summary>
public class FirstTrack : MonoBehaviour
{
    public RCC_CarControllerV3 car;
    public bool InGamePlay;
    public bool loopFlag;
    public GameObject[] BaseInTracks;

    //Returns the track to its state before play.
    public void Reset()
    {
        car = null;
        loopFlag = false;
    }

    public void RemoveBaseInTracks()
    {
        for (int i = 0; i < BaseInTracks.Length; i++)
        {
            Destroy(BaseInTracks[i]);
        }
    }
}

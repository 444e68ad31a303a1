// Stand-in for the car of the Realistic Car Controller asset, outside code that is not here.
// Driving physics are not rebuilt: it only marks a drivable car.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
}

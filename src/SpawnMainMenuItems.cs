/*
 * Places one copy of the Garage prefab at the Ref transform on start.
 */
using UnityEngine;

public class SpawnMainMenuItems : MonoBehaviour {

	public Transform Ref;
	public GameObject Garage;
	// Use this for initialization
	void Start () {
		Object.Instantiate(Garage,Ref.position,Ref.rotation);
	}
	
}

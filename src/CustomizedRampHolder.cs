/*
 * Keeps one scene-persistent holder that parents the most recently registered ramp object, so the
 * ramp is kept across scene loads with it; later duplicates destroy themselves in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomizedRampHolder : MonoBehaviour
{
	public static CustomizedRampHolder instance;

	public GameObject LastRamp;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			UnityEngine.Object.DontDestroyOnLoad(this);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		LastRamp = null;
	}

	private void Update()
	{
	}

	public void SetRampCustomDesignRamp(GameObject Ramp)
	{
		LastRamp = Ramp;
		// Reparenting under the holder moves the ramp into the persistent hierarchy; a null Ramp
		// throws here.
		LastRamp.transform.parent = base.transform;
	}

	public void SetRampCustomDesignRamp(GameObject Ramp, bool active)
	{
		LastRamp = Ramp;
		LastRamp.transform.parent = base.transform;
		LastRamp.SetActive(active);
	}

	public bool AnyCustomRampExists()
	{
		if (LastRamp == null)
		{
			return false;
		}
		return true;
	}

	public GameObject GetLastRamp()
	{
		if (LastRamp != null)
		{
			return LastRamp;
		}
		return null;
	}
}

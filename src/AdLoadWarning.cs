/*
 * Lazily spawns one warning object from the "AdLoading" Resources prefab; CallAdWarning shows it
 * and requests an ad of the given type, LoadIT hides it.
 */
using System;
using UnityEngine;

[Serializable]
public class AdLoadWarning : MonoBehaviour
{
	private static AdLoadWarning _instance;

	public AdsMainManagerController.AdType LoadType;

	public static AdLoadWarning Instance
	{
		get
		{
			if (_instance == null)
			{
				Debug.Log("Null");
				_instance = (UnityEngine.Object.Instantiate(Resources.Load("AdLoading", typeof(GameObject))) as GameObject).GetComponent<AdLoadWarning>();
			}
			return _instance;
		}
	}

	public void CallAdWarning(AdsMainManagerController.AdType _type)
	{
		Debug.Log("Activing");
		this.LoadType = _type;
		// Acts on the cached instance, so Instance must be read first.
		_instance.gameObject.SetActive(true);
		AdCalling.showAd(this.LoadType);
	}

	public void LoadIT()
	{
		_instance.gameObject.SetActive(false);
	}
}

/*
 * Shows the stored session currency in a text label once, at start.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;


public class SessionCurrencyInfo : MonoBehaviour {


	public Text Currency;
	void Start () {
		if(Currency)
		{
			Currency.text=PlayerPrefs.GetInt("SessionCurrency").ToString();
		}
	}
	
	void Update_ () {
		
	}
}

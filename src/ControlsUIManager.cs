/*
 * Component with empty Start and Update callbacks; it performs no work.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class ControlsUIManager : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

/*
 * Runs Validate when the component starts and each time it is enabled.
 */
using UnityEngine;
using WelbeVel;

public class HideOnIOS : MonoBehaviour {

	
	void Start()
	{
		Validate ();
	}

	void OnEnable()
	{
		Validate ();
	}


	void Validate()
	{
	}
}

/*
 * Drives the start-up scene through three states. The logo state fills the slider to 0.6 over
 * logoTime seconds. Loading then loads build index 1 in the background with activation held back,
 * mapping its progress onto 0.6 to 1.0. The last state fills the slider and lets the loaded scene
 * activate.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.Common;
using ZenmerexGames.Serialize;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class Initialization : MonoBehaviour {
	public enum State {
		ShowLogo,
		LoadScene,
		StartScene
	};

	public float logoTime;
	public Slider slider;
	float loadCounter;

	AsyncOperation async;

	public UnityEvent onAuthenticate;

	StateMachine<State> state;

	void Awake(){
		state = new StateMachine<State> (this);
	}

	void Update () {
		state.Update ();
	}

	void Start(){
		state.SetState (State.ShowLogo,false);

		AnalyticsManager.Instance.CreateScreen ("Game Started Up");
	}

	#region ShowLogo

	void Update_ShowLogo(){
		loadCounter += Time.deltaTime;
		if (slider != null) {
			// Halfway through logoTime the slider reads 0.3; it tops out at 0.6, leaving the rest
			// for loading.
			slider.value = (loadCounter / logoTime) *0.6f;
		}

		if (loadCounter > logoTime)
			state.SetState (State.LoadScene,false);
	}

	#endregion

	#region LoadScene
	void Begin_LoadScene(){
		async = SceneManager.LoadSceneAsync (1);
		async.allowSceneActivation = false;

		StartCoroutine (LoadSceneByIndex ());
	}

	IEnumerator LoadSceneByIndex(){
		
		// Unity stops progress at 0.9 while activation is held back, so the loop must end below
		// that or it would never exit.
		while (async.progress < 0.85f) {
			
			float progress = 0.6f + async.progress * 0.4f;
			if (slider != null) {
				slider.value = progress;
			}

			yield return null;
		}
		state.SetState (State.StartScene,false);
	}
	#endregion

	#region StartScene

	void Begin_StartScene(){
		if (slider != null) {
			slider.value = 1;
		}
		async.allowSceneActivation = true;
	}

	#endregion

}

/*
 * Runs one mission scene through a GameState state machine whose per-state behaviour sits in
 * methods named Begin_, Update_ or End_ plus a state name. Awake claims the shared instance, finds
 * a clock if none is assigned, builds the state machine and instantiates the mission that
 * LevelManager currently selects. Start spawns the player, hands the mission times to the HUD
 * timer and enters start-up. From there the countdown leads into play, and the timer running out
 * ends in failure. The mission reporting its last park spot ends in success, and rewinding returns
 * to the countdown.
 */
using Chronos;
using UnityEngine;
using WelbeVel.Common;
using WelbeVel.Menus;
using System;

public class GameManager : MonoBehaviour {

	[Header("Rewind")]
	public GlobalClock clock;

	/// <summary>
	/// Written to clock.localTimeScale on entering the rewind state; End_GameRewind puts the scale
	/// back to 1.
	/// </summary>
	public float rewindSpeed = -1;
	/// <summary>
	/// Seconds a rewind may last; copied into rewindCounter on each entry to the rewind state.
	/// </summary>
	public float rewindtime = 2;
	float rewindCounter;

	public enum GameOverType {
		OutOfTime,
		TooMuchDamage
	};

	public enum GameState {
		GameStartUp,
		GameInProgress,
		GameRewind,
		GameOver
	};

	[MenuName]
	[Header("Menus")]
	public int GameOverMenuName;

	[MenuName]
	public int GameFinishMenuName;

	[Header("In Game Music")]
	public AudioClip gameMusic;

	public AudioClip missionfinishSounds;
	public AudioClip missionFailedSounds;
	public Action<CarPlayer> carChanged;

	/// <summary>
	/// Only the first GameManager to wake sets this; later ones leave it pointing at the first.
	/// </summary>
	public static GameManager instance;

	private CarPlayer _currentCar;
	public CarPlayer currentCar {
		get { 
			return _currentCar;
		}
		// Listeners are told about every assignment, including null.
		set{
			_currentCar = value;
			if (carChanged != null)
				carChanged (_currentCar);
		}
	}
						
	public Mission currentMissions{ get; set; }
	private GameHud gameHud;
	private CameraFilterPack_TV_VHS camFx;
	public StateMachine<GameState> state{ get; private set; }


	/// <summary>
	/// CreateMission has to run here rather than in Start, because Start already calls SpawnPlayer
	/// and reads missionTime and recordTime on the mission.
	/// </summary>
	void Awake(){
		if (instance == null)
			instance = this;

		if (clock == null)
			clock = FindObjectOfType<GlobalClock> ();

		state = new StateMachine<GameState> (this);
		CreateMission ();
	}

	// Use this for initialization
	void Start () {
		
		gameHud = GameHud.instance;

		currentMissions.SpawnPlayer ();

		camFx = Camera.main.GetComponent<CameraFilterPack_TV_VHS> ();
		camFx.enabled = false;

		// The timer holds the time left, so GameFinish takes the elapsed time as missionTime minus
		// this value.
		gameHud.timerUI.time = currentMissions.missionTime;
		gameHud.timerUI.recordTime = currentMissions.recordTime;
		gameHud.timerUI.onComplete = () => {
			GameOver (GameOverType.OutOfTime);
		};
		state.SetState (GameState.GameStartUp,false);
	}
	
	void Update () {
		state.Update ();
	}

	/// <summary>
	/// Destroys any earlier mission instance, then activates and starts a fresh copy of the prefab
	/// picked by LevelManager's currentLevel and currentMissions.
	/// </summary>
	public void CreateMission(){

		if (currentMissions != null)
			Destroy (currentMissions.gameObject);
		currentMissions = Instantiate (LevelManager.Instance.GetMission ());
		currentMissions.gameObject.SetActive (true);
		currentMissions.StartMission ();
	}

	public void NextObjective(){
		bool finish = currentMissions.ActivateNextParkSpot ();
		if (finish) {
			GameFinish ();
		}
	}

	#region GAME_STATES

	/// <summary>
	/// Freezes the car with no input, a kinematic body and no damage while the countdown runs; the
	/// countdown's completion callback moves play on to GameInProgress.
	/// </summary>
	void Begin_GameStartUp(){
		gameHud.countDown.StartCountDown ();
		gameHud.countDown.OnComplete = () => {
			state.SetState (GameState.GameInProgress,false);
		};
		gameHud.ResetUI ();
		currentCar.axisCarController.disableInput = true;
		currentCar.carRigidbody.isKinematic = true;
		currentCar.disableDamage = true;
	}

	/// <summary>
	/// Lifts every restriction set at start-up, so the car drives and can take damage only once the
	/// countdown has finished.
	/// </summary>
	void Begin_GameInProgress(){
		AudioManager.Instance.PlayMusic (gameMusic);
		currentCar.carRigidbody.isKinematic = false;
		currentCar.disableDamage = false;
		currentCar.axisCarController.disableInput = false;
		gameHud.timerUI.StartTimer ();
		gameHud.SetGearShiftArrow (currentMissions.startGearSiftArrow);
	}

	/// <summary>
	/// Stops the timer, and freezes both car and trailer bodies so that the clock scale, not
	/// physics, moves them back.
	/// </summary>
	void Begin_GameRewind(){
		 
		AudioManager.Instance.musicAudioSource.pitch = 1.5f;
		AudioManager.Instance.PlayMusic (gameMusic);
		AchievementsManager.Instance.ProgressAchievement (AchievementsManager.AchievementsType.RewindTime, 1, false);
		gameHud.timerUI.StopTimer ();
		clock.localTimeScale = rewindSpeed;
		currentCar.axisCarController.disableInput = true;
		currentCar.carRigidbody.isKinematic = true;
		currentCar.disableDamage = true;
		currentCar.trailer.GetComponent<Rigidbody> ().isKinematic = true;
		rewindCounter = rewindtime;
		camFx.enabled = true;
	}

	void Update_GameRewind(){
		rewindCounter -= Time.deltaTime;
		// Returns to the countdown once the timer reads at least missionTime minus 1 (59 for a 60
		// s mission) or after rewindtime seconds, whichever comes first.
		if (gameHud.timerUI.time >= (currentMissions.missionTime -1f) ||  rewindCounter < 0) {
			state.SetState (GameState.GameStartUp,false);
		}
	}

	/// <summary>
	/// Velocities are zeroed before the trailer becomes non-kinematic again, so it does not resume
	/// with motion from before the rewind.
	/// </summary>
	void End_GameRewind(){
		AudioManager.Instance.musicAudioSource.pitch = 1;
		camFx.enabled = false;
		clock.localTimeScale = 1;
		currentCar.axisCarController.inputGear = 3;
		currentCar.carRigidbody.velocity = Vector3.zero;
		currentCar.disableDamage = false;
		currentCar.ResetCar ();
		currentCar.soundController.MuteAudio (false);
		currentCar.trailer.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		currentCar.trailer.GetComponent<Rigidbody> ().isKinematic = false;
	}

	/// <summary>
	/// Input is re-enabled after ResetCar while the body stays kinematic.
	/// </summary>
	void Begin_GameOver(){
		currentCar.disableDamage = true;
		gameHud.timerUI.StopTimer ();
		currentCar.axisCarController.disableInput = true;
		currentCar.carRigidbody.isKinematic = true;
		currentCar.ResetCar ();
		currentCar.axisCarController.disableInput = false;
		AudioManager.Instance.StopMusic ();
	}

	/// <summary>
	/// Sets the failure text by type, mutes the car and freezes the clock at scale 0 before
	/// entering GameOver.
	/// </summary>
	public void GameOver(GameOverType type){
		
		Menu menu = MenuManager.instance.OpenMenu (GameOverMenuName);
		MissionFailedMenu missionFailedMenu = menu.menu.GetComponent<MissionFailedMenu> ();

		switch (type) {
		case GameOverType.OutOfTime:
			missionFailedMenu.missionFailText.text = "Out Of Time!";
			break;
		case GameOverType.TooMuchDamage:
			missionFailedMenu.missionFailText.text = "Too Much Damage!";
			break;
		default:
			break;
		}


		currentCar.ResetCar ();
		currentCar.GetComponent<SoundController> ().MuteAudio (true);
		clock.localTimeScale = 0;
		AudioManager.Instance.PlayOneShot (missionFailedSounds);
		state.SetState (GameState.GameOver, false);
	}

	#endregion

	public void GameFinish(){
		currentCar.ResetCar ();

		// Elapsed time: a 90 s mission finished with 30 s left gives 60.
		float recordTime = currentMissions.missionTime - GameHud.instance.timerUI.time;

		LevelManager.Instance.CompleteMission (recordTime,GameHud.instance.timerUI.time,LevelManager.Instance.difficulty);

		Menu menu = MenuManager.instance.OpenMenu (GameFinishMenuName);
		MissionCompletedMenu missionCompletedMenu = menu.menu.GetComponent<MissionCompletedMenu> ();


		missionCompletedMenu.currentTime.text =  TimerUI.FormatedTimeString(recordTime);
		missionCompletedMenu.yourBestTime.text = TimerUI.FormatedTimeString(LevelManager.Instance.GetMissionRecord ());

		// Stars scale the time left against the mission's recordTime: 20 s left against 30 gives
		// round(2.0) = 2.
		int totalStarsAchieved = Mathf.RoundToInt ((GameHud.instance.timerUI.time / currentMissions.recordTime) * 3);
		missionCompletedMenu.SetStars (totalStarsAchieved);

		GameData.Instance.AddMoney (currentMissions.reward);

		AudioManager.Instance.PlayOneShot (missionfinishSounds);
		state.SetState (GameState.GameOver,false);

		// The counter rises on each finish and shows the rate prompt when it passes 3, so the
		// prompt appears every fourth finish.
		int showRateme = PlayerPrefs.GetInt ("rateMeFinish", 0);
		showRateme++;
		if (showRateme > 3) {
			showRateme = 0;
			ZenmerexGames.Rateme.RatemeHandler.Instance.SecureShowNow ();

		}
		PlayerPrefs.SetInt ("rateMeFinish", showRateme);


	}

	/// <summary>
	/// Pays the reward a second time and reads the finish menu straight from the menus list, so
	/// GameFinish must have set it up; a reward of 100 animates a count of 150.
	/// </summary>
	public void RewardVideo(){
		GameData.Instance.AddMoney (currentMissions.reward);

		Menu menu = MenuManager.instance.menus [GameFinishMenuName];
		MissionCompletedMenu missionCompletedMenu = menu.menu.GetComponent<MissionCompletedMenu> ();

		missionCompletedMenu.CountAdAnim ((int)(currentMissions.reward * 1.5f));
	}
}

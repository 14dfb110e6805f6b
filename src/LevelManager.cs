/*
 * Holds the mission definitions and saved progress for two difficulties and tracks which level and
 * mission is selected. GameManager reads the selected mission through GetMission. When a mission
 * ends it reports through CompleteMission, which updates times and stars and unlocks the next
 * mission or level. The progress lists are XML strings in PlayerPrefs, loaded on Awake and saved
 * after each completion. Level and mission indexes line up between the definition lists and the
 * record lists, because the default builders create one record per defined mission.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using WelbeVel.Common;
using WelbeVel.Menus;
using ZenmerexGames.Serialize;
using System.Collections.Generic;

public class LevelManager : Singleton<LevelManager> {
	/// <summary>
	/// One level's missions and the total stars the level needs before the next level unlocks.
	/// </summary>
	[System.Serializable]
	public class LevelMissions{
		public Mission[] missions;
		public int starsToComplete;
	}

	public enum Difficulty{
		easy,
		hard
	}

	/// <summary>
	/// Saved progress for one level; missionRecord[j] pairs with missions[j] of the same level
	/// index.
	/// </summary>
	[System.Serializable]
	public class LevelRecord{
		[System.Serializable]
		public class MissionRecord{
			public int missionIndex 	= 	0;
			public int starsScore    	= 	0;
			public bool interactable 	= false;
			public bool unlocked 		= false;
			/// <summary>
			/// Lower is better; the default builders set float.MaxValue so the first finish always
			/// beats it.
			/// </summary>
			public float record			= 	-1;

		}
		public List<MissionRecord> missionRecord;
		public bool unlocked;
		public bool levelCompleted;
		/// <summary>
		/// Average of the level's mission times, replaced only when lower.
		/// </summary>
		public float levelRecord;
	}

	public List<LevelMissions> levelMissionsEasy;
	public List<LevelMissions> levelMissionsHard;
	public Difficulty difficulty = Difficulty.easy;
		
	/// <summary>
	/// These two indexes select the mission in both the definition and record lists of the active
	/// difficulty.
	/// </summary>
	public int currentMissions = 0;
	public int currentLevel = 0;

	public List<LevelRecord> levelRecordsEasy;
	public List<LevelRecord> levelRecordsHard;

	/// <summary>
	/// Progress is loaded here so that records exist before any menu or mission reads them.
	/// </summary>
	protected override void Awake(){
		base.Awake ();
		Load ();
	}

	/// <summary>
	/// The helpers called inside read the difficulty field, not this parameter; GameManager passes
	/// that field, so the two agree.
	/// </summary>
	public void CompleteMission(float recordTime,float currentTime,Difficulty difficulty){

		switch (difficulty) {
		case Difficulty.easy:
			CompleteMissionEasy (currentLevel,currentMissions, recordTime,currentTime);
			break;
		case Difficulty.hard:
			CompleteMissionHard (currentLevel,currentMissions, recordTime,currentTime);
			break;
		default:
			break;
		}
	}

	public void CompleteMissionEasy(int level,int mission,float recordTime,float currentTime){
		
		LevelMissions currentlevelMissions =  levelMissionsEasy [level];
		Mission currentMission = currentlevelMissions.missions[mission];

		List<LevelRecord.MissionRecord> missionrecords = levelRecordsEasy [level].missionRecord;
		LevelRecord.MissionRecord record = levelRecordsEasy [level].missionRecord [mission];

		// Finishing mission j makes mission j+1 selectable; finishing the last mission marks the
		// level completed instead.
		if (mission + 1 < missionrecords.Count)
			missionrecords [mission+1].interactable = true;
		else
			levelRecordsEasy [level].levelCompleted = true;

		record.unlocked = true;
		record.interactable = true;

		// Stars are kept only with a better time and come from the time left over the mission's
		// recordTime, clamped to 0..3: 10 s left against 30 gives 1.
		if (recordTime < record.record) {
			record.record = recordTime;
			record.starsScore = Mathf.Clamp (
				Mathf.RoundToInt ((currentTime / currentMission.recordTime) * 3),
				0,
				3);
		}

		// The next level opens only when the stars earned reach starsToComplete and every mission
		// in this level has been completed at least once.
		if (currentlevelMissions.starsToComplete - GetTotalStars (level) <= 0 &&
			IsMissionCompleted(missionrecords)) {

			if (level + 1 < levelRecordsEasy.Count) {
				levelRecordsEasy [level + 1].unlocked = true;
				levelRecordsEasy [level + 1].missionRecord [0].interactable = true;
			}

			float levelRecordValue = GetLevelRecord (level);
			// The leaderboard gets the average truncated to a whole number, under an ID built from
			// the easy prefix plus the level index.
			if (levelRecordValue < levelRecordsEasy [level].levelRecord) {
				levelRecordsEasy [level].levelRecord = levelRecordValue; 
				Social.ReportScore ((long)levelRecordsEasy [level].levelRecord, SocialManager.Instance.GetLeaderBoardID (GameData.Instance.highScorePrefixEasy+level), SaveHighScore);
			}
		}

		AnalyticsManager.Instance.CreateEvent ("Level completed","Level: " + level + "Mission: " + mission);
		AchievementsManager.Instance.ProgressAchievement (AchievementsManager.AchievementsType.CompleteLevel, (level*mission), true);

		Save ();

	}

	/// <summary>
	/// Mirrors CompleteMissionEasy on the hard lists.
	/// </summary>
	public void CompleteMissionHard(int level,int mission,float recordTime,float currentTime){
		LevelMissions currentlevelMissions =  levelMissionsHard [level];
		Mission currentMission = currentlevelMissions.missions[mission];

		List<LevelRecord.MissionRecord> missionrecords = levelRecordsHard [level].missionRecord;
		LevelRecord.MissionRecord record = levelRecordsHard [level].missionRecord [mission];

		if (mission + 1 < missionrecords.Count)
			missionrecords [mission+1].interactable = true;
		else
			levelRecordsHard [level].levelCompleted = true;

		record.unlocked = true;
		record.interactable = true;

		if (recordTime < record.record) {
			record.record = recordTime;
			record.starsScore = Mathf.Clamp (
				Mathf.RoundToInt ((currentTime / currentMission.recordTime) * 3),
				0,
				3);
		}

		if (currentlevelMissions.starsToComplete - GetTotalStars (level) <= 0 &&
			IsMissionCompleted(missionrecords)) {

			if (level + 1 < levelRecordsHard.Count) {
				levelRecordsHard [level + 1].unlocked = true;
				levelRecordsHard [level + 1].missionRecord [0].interactable = true;
			}

			float levelRecordValue = GetLevelRecord (level);
			if (levelRecordValue < levelRecordsHard [level].levelRecord) {
				levelRecordsHard [level].levelRecord = levelRecordValue; 
				Social.ReportScore ((long)levelRecordsHard [level].levelRecord, SocialManager.Instance.GetLeaderBoardID (GameData.Instance.highScorePrefixHard+level), SaveHighScore);
			}
		}

		AnalyticsManager.Instance.CreateEvent ("Level completed","Level: " + level + "Mission: " + mission);
		AchievementsManager.Instance.ProgressAchievement (AchievementsManager.AchievementsType.CompleteLevel, (level*mission), true);

		Save ();
	}

	/// <summary>
	/// Callback for Social.ReportScore; it only logs on success.
	/// </summary>
	public void SaveHighScore(bool _success){
		if (_success) {
			Debug.Log ("---------saved highScore---------");
		}
	}

	/// <summary>
	/// Moves to the next mission of the current level, else to mission 0 of the next level if that
	/// level is unlocked, else back to the main menu.
	/// </summary>
	public void StartEasyMission(){
		MenuManager.instance.CloseAllMenus ();
		if (currentMissions + 1 < levelRecordsEasy [currentLevel].missionRecord.Count) {
			currentMissions += 1;
			LoadingScreen.Instance.Load (GameData.Instance.gameSceneName);
		} else if (currentLevel + 1 < levelRecordsEasy.Count && levelRecordsEasy [currentLevel + 1].unlocked) {
			currentLevel += 1;
			currentMissions = 0;
			LoadingScreen.Instance.Load (GameData.Instance.gameSceneName);
		} else {
			LoadingScreen.Instance.Load (GameData.Instance.mainMenuSceneName);
		}
	}

	/// <summary>
	/// Mirrors StartEasyMission on the hard lists.
	/// </summary>
	public void StartHardMission(){
		MenuManager.instance.CloseAllMenus ();
		if (currentMissions + 1 < levelRecordsHard [currentLevel].missionRecord.Count) {
			currentMissions += 1;
			LoadingScreen.Instance.Load (GameData.Instance.gameSceneName);
		} else if (currentLevel + 1 < levelRecordsHard.Count && levelRecordsHard [currentLevel + 1].unlocked) {
			currentLevel += 1;
			currentMissions = 0;
			LoadingScreen.Instance.Load (GameData.Instance.gameSceneName);
		} else {
			LoadingScreen.Instance.Load (GameData.Instance.mainMenuSceneName);
		}
	}

	/// <summary>
	/// Any unknown difficulty falls back to easy.
	/// </summary>
	public void StartNextMission(){

		switch (difficulty) {
		case Difficulty.easy:
			StartEasyMission ();
			break;
		case Difficulty.hard:
			StartHardMission ();
			break;
		default:
			StartEasyMission ();
			break;
		}
	}

	/// <summary>
	/// True when every record is unlocked; an empty list also gives true.
	/// </summary>
	public bool IsMissionCompleted(List<LevelRecord.MissionRecord> missionRecords){
		foreach (LevelRecord.MissionRecord record in missionRecords) {
			if (!record.unlocked)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Only sets the indexes and loads the game scene; GameManager's Awake then picks the mission
	/// up through GetMission.
	/// </summary>
	public void StartMission(int level,int missionIndex){
		MenuManager.instance.CloseAllMenus ();
		currentMissions = missionIndex;
		currentLevel = level;
		LoadingScreen.Instance.Load (GameData.Instance.gameSceneName);
	}

	/// <summary>
	/// Returns the prefab that GameManager instantiates, not a live instance.
	/// </summary>
	public Mission GetMission(){

		switch (difficulty) {
		case Difficulty.easy:
			return levelMissionsEasy[currentLevel].missions[currentMissions];
		case Difficulty.hard:
			return levelMissionsHard[currentLevel].missions[currentMissions];
		default:
			return levelMissionsEasy[currentLevel].missions[currentMissions];
		}
	}

	public Mission GetMission(int level,int missionIndex){
		switch (difficulty) {
		case Difficulty.easy:
			return levelMissionsEasy[level].missions[missionIndex];
		case Difficulty.hard:
			return levelMissionsHard[level].missions[missionIndex];
		default:
			return levelMissionsEasy[level].missions[missionIndex];
		}
	}

	public float GetMissionRecord(){
		switch (difficulty) {
		case Difficulty.easy:
			return levelRecordsEasy[currentLevel].missionRecord[currentMissions].record;
		case Difficulty.hard:
			return levelRecordsHard[currentLevel].missionRecord[currentMissions].record;
		default:
			return levelRecordsEasy[currentLevel].missionRecord[currentMissions].record;
		}
	}

	public float GetMissionRecord(int level,int mission){
		switch (difficulty) {
		case Difficulty.easy:
			return levelRecordsEasy [level].missionRecord [mission].record;
		case Difficulty.hard:
			return levelRecordsHard [level].missionRecord [mission].record;
		default:
			return levelRecordsEasy [level].missionRecord [mission].record;
		}
	}

	/// <summary>
	/// Never negative: 12 needed with 15 earned gives 0.
	/// </summary>
	public int GetNeededStars(int level){
		switch (difficulty) {
		case Difficulty.easy:
			return Mathf.Max (levelMissionsEasy [level].starsToComplete - GetTotalStars (level), 0);
		case Difficulty.hard:
			return Mathf.Max (levelMissionsHard [level].starsToComplete - GetTotalStars (level), 0);
		default:
			return Mathf.Max (levelMissionsEasy [level].starsToComplete - GetTotalStars (level), 0);
		}
	}

	public int GetTotalStars(int level){
		List<LevelRecord.MissionRecord> missionRecords;
		switch (difficulty) {
		case Difficulty.easy:
			missionRecords = levelRecordsEasy [level].missionRecord;
			break;
		case Difficulty.hard:
			missionRecords = levelRecordsHard [level].missionRecord;
			break;
		default:
			missionRecords = levelRecordsEasy [level].missionRecord;
			break;
		}

		int totalStars = 0;
		for (int i = 0;i < missionRecords.Count;i++) {
			totalStars += missionRecords [i].starsScore;
		}
		return totalStars;
	}

	/// <summary>
	/// Mean of the mission times: 40 and 60 give 50. Any unplayed mission still at float.MaxValue
	/// dominates the mean, and an empty list gives 0/0, which is NaN.
	/// </summary>
	public float GetLevelRecord(int level){
		List<LevelRecord.MissionRecord> missionRecords;
		switch (difficulty) {
		case Difficulty.easy:
			missionRecords = levelRecordsEasy [level].missionRecord;
			break;
		case Difficulty.hard:
			missionRecords = levelRecordsHard [level].missionRecord;
			break;
		default:
			missionRecords = levelRecordsEasy [level].missionRecord;
			break;
		}

		float totalRecord = 0;
		for(int i = 0;i < missionRecords.Count;i++){
			totalRecord += missionRecords [i].record;
		}
		return totalRecord/missionRecords.Count;
	}

	/// <summary>
	/// Load reads back the same two keys.
	/// </summary>
	public void Save(){
		PlayerPrefs.SetString ("LevelEasyRecord", levelRecordsEasy.XmlSerializeToString ());
		PlayerPrefs.SetString ("LevelHardRecord", levelRecordsHard.XmlSerializeToString ());
	}


	/// <summary>
	/// A null result for either list rebuilds that list's defaults, and the rebuild saves both
	/// lists.
	/// </summary>
	public void Load(){
		levelRecordsEasy = PlayerPrefs.GetString ("LevelEasyRecord").XmlDeserializeFromString<List<LevelRecord>>();
		levelRecordsHard = PlayerPrefs.GetString ("LevelHardRecord").XmlDeserializeFromString<List<LevelRecord>>();

		if (levelRecordsEasy == null)
			CreateEasyDefaultMissions ();

		if (levelRecordsHard == null)
			CreateHardDefaultMissions ();
	}

	/// <summary>
	/// Builds one record per defined level and mission with float.MaxValue times; only level 0 is
	/// unlocked and only its first mission is selectable.
	/// </summary>
	void CreateEasyDefaultMissions(){
		levelRecordsEasy = new List<LevelRecord>();
		for (int i = 0; i < levelMissionsEasy.Count; i++) {
			LevelMissions level = levelMissionsEasy [i];
			LevelRecord levelRecord = new LevelRecord ();
			levelRecord.levelRecord = float.MaxValue;

			if (i == 0)
				levelRecord.unlocked = true;
			
			levelRecord.missionRecord = new List<LevelRecord.MissionRecord> ();
			for (int j = 0; j < level.missions.Length;j++) {
				LevelRecord.MissionRecord missionRecord = new LevelRecord.MissionRecord ();
				if (i == 0 && j == 0)
					missionRecord.interactable = true;
				missionRecord.record = float.MaxValue;
				missionRecord.missionIndex = j;
				levelRecord.missionRecord.Add (missionRecord);
			}
			levelRecordsEasy.Add (levelRecord);
		}
		Save ();
	}

	/// <summary>
	/// Mirrors CreateEasyDefaultMissions for the hard lists.
	/// </summary>
	void CreateHardDefaultMissions(){
		levelRecordsHard = new List<LevelRecord>();
		for (int i = 0; i < levelMissionsHard.Count; i++) {
			LevelMissions level = levelMissionsHard [i];
			LevelRecord levelRecord = new LevelRecord ();
			levelRecord.levelRecord = float.MaxValue;

			if (i == 0)
				levelRecord.unlocked = true;

			levelRecord.missionRecord = new List<LevelRecord.MissionRecord> ();
			for (int j = 0; j < level.missions.Length;j++) {
				LevelRecord.MissionRecord missionRecord = new LevelRecord.MissionRecord ();
				if (i == 0 && j == 0)
					missionRecord.interactable = true;
				missionRecord.record = float.MaxValue;
				missionRecord.missionIndex = j;
				levelRecord.missionRecord.Add (missionRecord);
			}
			levelRecordsHard.Add (levelRecord);
		}
		Save ();
	}
		



}

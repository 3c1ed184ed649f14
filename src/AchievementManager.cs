/*
 * Tracks per-goal counters of player actions, turns them into achievement states and reports them
 * to the platform social service. Gameplay classes raise static events that OnEnable subscribes
 * to; each handler calls UpdateRecord, which adds to achievementRecord, reports a leaderboard
 * score for goal types that have an id, checks every achievement of that goal type against the new
 * total and refreshes the achievement UI. Awake creates empty dictionaries and the leaderboard id
 * tables, Reset rebuilds them for a fresh user, and Start backfills entries for table rows the
 * dictionaries lack, which the indexer lookups in UpdateRecord and UpdateAchievementRecord rely
 * on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementManager : MonoBehaviour
{
	//singleton Instance
	public static AchievementManager instance = null;

	//역대 탐사진행을 한 필드에 대한 유저 데이터.
	public Dictionary<string, bool> ExploreProgress;
	//유저가 수행한 퀘스트목표에 대한 데이터
	public Dictionary<QuestGoalType, ScInt> achievementRecord;
	// Android LeaderBoard (Google Play)
	public Dictionary<QuestGoalType, ScString> achievementLeaderboardRecordAndroid;
	// iOS LeaderBoard (Game Center)
	public Dictionary<QuestGoalType, ScString> achievementLeaderboardRecordIos;
	//유저가 업적테이블중 어떤 업적에 대해 달성을 했는지, 보상을 획득했는지 여부 데이터
	public Dictionary<ScString, AchievementState> achievementResultDictionary;
	//유저가 선물한 코스튬셋에 대한 기록(각 코스튬셋인덱스 이름별 선물받은 총 횟수)
	public Dictionary<ScString, ScInt> giftedCostumesetDic;

	public bool checkMode;

	private void Awake()
	{
		// Keeps the first instance in the static field; a later instance destroys this component.
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(this);

		#region 유저데이터 업적 관련 자료구조 초기화
		ExploreProgress = new Dictionary<string, bool>();
		achievementRecord = new Dictionary<QuestGoalType, ScInt>();
		achievementLeaderboardRecordAndroid = new Dictionary<QuestGoalType, ScString>();
		achievementLeaderboardRecordIos = new Dictionary<QuestGoalType, ScString>();
		achievementResultDictionary = new Dictionary<ScString, AchievementState>();
		giftedCostumesetDic = new Dictionary<ScString, ScInt>();
		#endregion

		// Only accountLevel and graduate_animal get leaderboard ids, so only those two goal types
		// report scores. A goal type added here needs an entry in both tables, since
		// UpdateLeaderboard checks only the Android table before indexing the iOS one.
		achievementLeaderboardRecordAndroid[QuestGoalType.accountLevel] = "ANDROID_LEADERBOARD_ID_ACCOUNT_LEVEL";
		achievementLeaderboardRecordIos[QuestGoalType.accountLevel] = "accountLevel";

		achievementLeaderboardRecordAndroid[QuestGoalType.graduate_animal] = "ANDROID_LEADERBOARD_ID_GRADUATE_ANIMAL";
		achievementLeaderboardRecordIos[QuestGoalType.graduate_animal] = "graduateAnimal";
	}

	/// <summary>
	/// Each handler maps one event to one goal type and count. OnDisable removes the same handlers
	/// so the static events keep no reference to a disabled manager.
	/// </summary>
	private void OnEnable()
	{
		#region 동물과의 상호작용 이벤트 등록
		//애니멀 퀘스트 수행 완료 이벤트(동물 아이템 퀘스트)
		AnimalQuest.AnimalQeustSusscessEvent += Check_success_animalQuest;
		//애니멀 인터렉션 2가지 : 쓰다듬기, 간식주기
		AnimalStat.AnimalPetAdd += Check_Pet;
		AnimalStat.AnimalEatAdd += Check_Eat;
		//애니멀 인터렉션 3가지 : 쓰다듬기, 간식주기, 과자주기 + 활동시키기
		AnimalController.AnimalSimpleTouchEvent += Check_simpleTouch;
		AnimalStat.AnimalEatSnackSet += Check_EatSnackSet;
		AnimalController.EatActivitiesCandyEvent += Check_EatActivitiesCandy;
		//동물 졸업 퀘스트
		//동물 졸업하기
		ContestManager.graduate_animal_event += Check_graduation;
		//스크린샷 찍기
		PlatformScreenshot.screenShotEvent += Check_screenShot;
		#endregion
	}

	private void OnDisable()
	{
		#region 동물과의 상호작용 리스너 제거
		//애니멀 퀘스트 수행 완료 이벤트
		AnimalQuest.AnimalQeustSusscessEvent -= Check_success_animalQuest;
		//애니멀 인터렉션 2가지 : 쓰다듬기, 간식주기
		AnimalStat.AnimalPetAdd -= Check_Pet;
		AnimalStat.AnimalEatAdd -= Check_Eat;
		//애니멀 인터렉션 3가지 : 쓰다듬기, 간식주기 + 과자주기, 활동시키기
		AnimalController.AnimalSimpleTouchEvent -= Check_simpleTouch;
		AnimalStat.AnimalEatSnackSet -= Check_EatSnackSet;
		AnimalController.EatActivitiesCandyEvent -= Check_EatActivitiesCandy;
		//동물 졸업 퀘스트
		//동물 졸업하기
		ContestManager.graduate_animal_event -= Check_graduation;
		//스크린샷 찍기
		PlatformScreenshot.screenShotEvent -= Check_screenShot;
		#endregion
	}

	//유저 데이터를 리셋하는 함수
	//미션 전부, 업적전부, 획득코스튬셋전부, 탐사진행전부
	public void Reset()
	{
		ExploreProgress = new Dictionary<string, bool>();
		int i = 0;
		// The first field enumerated from fieldDataTable starts explored and every other field
		// starts unexplored, so GetLastExploreFieldKey returns that first key right after a reset.
		foreach (KeyValuePair<string, FieldData> fieldData in GameDataManager.Instance.gameData.fieldDataTable)
		{
			if (i == 0)
			{
				ExploreProgress.Add(fieldData.Key, true);
			}
			else
			{
				ExploreProgress.Add(fieldData.Key, false);
			}

			i++;
		}

		achievementRecord = new Dictionary<QuestGoalType, ScInt>();
		// Adds a zero counter for each index from 0 to the enum's name count minus one, cast to
		// QuestGoalType.
		for (int goalIndex = 0; goalIndex < Enum.GetNames(typeof(QuestGoalType)).Length; goalIndex++)
		{
			achievementRecord.Add((QuestGoalType)goalIndex, 0);
		}

		achievementResultDictionary = new Dictionary<ScString, AchievementState>();
		foreach (KeyValuePair<ScString, AchievementData> achievementData in GameDataManager.Instance.gameData
			.AchievementTable)
		{
			achievementResultDictionary.Add(achievementData.Key, AchievementState.onGoing);
		}

		giftedCostumesetDic = new Dictionary<ScString, ScInt>();
		foreach (KeyValuePair<string, CostumeSetData> costumeSetData in GameDataManager.Instance.gameData.costumeSetTable)
		{
			giftedCostumesetDic.Add(costumeSetData.Key, 0);
		}
	}

	private void Start()
	{
		#region 유저의 업적 생성 이전에 새롭게 추가된 업적데이터가 있으면 추가.
		// Adds only missing keys and never overwrites existing values, so stored progress
		// survives. Fields added here start unexplored, unlike the first field in Reset.
		foreach (KeyValuePair<string, FieldData> fieldData in GameDataManager.Instance.gameData.fieldDataTable)
		{
			if (!ExploreProgress.ContainsKey(fieldData.Key))
			{
				ExploreProgress.Add(fieldData.Key, false);
				Debug.Log("new ExploreProgress.Add: " + fieldData.Key);
			}
		}

		foreach (KeyValuePair<ScString, AchievementData> achievementData in GameDataManager.Instance.gameData
			.AchievementTable)
		{
			if (!achievementResultDictionary.ContainsKey(achievementData.Key))
			{
				achievementResultDictionary.Add(achievementData.Key, AchievementState.onGoing);
				Debug.Log("new achievementResultDictionary.Add: " + achievementData.Key);
			}
		}

		// Every goal type needs a counter because UpdateRecord uses += on the indexer, which
		// throws KeyNotFoundException for a missing key.
		for (int goalIndex = 0; goalIndex < Enum.GetNames(typeof(QuestGoalType)).Length; goalIndex++)
		{
			if (!achievementRecord.ContainsKey((QuestGoalType)goalIndex))
			{
				achievementRecord.Add((QuestGoalType)goalIndex, 0);
			}
		}

		foreach (KeyValuePair<string, CostumeSetData> costumeSetData in GameDataManager.Instance.gameData.costumeSetTable)
		{
			if (!giftedCostumesetDic.ContainsKey(costumeSetData.Key))
			{
				giftedCostumesetDic.Add(costumeSetData.Key, 0);
				Debug.Log("new giftedCostumesetDic.Add: " + costumeSetData.Key);
			}
		}
		#endregion
	}

	/// <summary>
	/// Returns the key of the last true entry in enumeration order, or an empty string when no
	/// field is marked explored.
	/// </summary>
	public string GetLastExploreFieldKey()
	{
		string result = string.Empty;
		foreach (KeyValuePair<string, bool> pair in ExploreProgress)
		{
			if (pair.Value)
			{
				result = pair.Key;
			}
		}
		return result;
	}

	#region 코스튬셋 : 선물하기를 통해 코스튬셋을 선물하는 함수
	/// <summary>
	/// An unknown set name is created with a count of 1. Each call then adds exactly one to the
	/// give_costumeset goal.
	/// </summary>
	public void CostumeSetGifted(string costumeSetname)
	{
		if (giftedCostumesetDic.ContainsKey(costumeSetname))
		{
			giftedCostumesetDic[costumeSetname] += 1; 
		}
		else
		{
			giftedCostumesetDic.Add(costumeSetname, 1);
		}
		
		Check_giveCostumeSet();
	}
	#endregion

	#region 업적의 보상 수령 이후 유저데이터에서 덮어씌우는 함수
	/// <summary>
	/// Sets the state whatever it was before, and adds the id if it is absent; it does not check
	/// for complete_readyReward first.
	/// </summary>
	public void UpdateAchievementRecordToGotReward(AchievementData data) {
		achievementResultDictionary[data.id] = AchievementState.complete_gotReward;
	}
	#endregion

	#region 유저 업적체크의 실질적인 함수 : 조건을 만족하는 업적들을 complete_readyReward 상태로 변경
    /// <summary>
    /// Scans the whole achievement table for rows of this goal type. A row moves from onGoing to
    /// complete_readyReward once currentCount reaches its goalCount; rows that are already ready or
    /// rewarded are skipped, so each is reported to the platform only once. For example, with
    /// goalCount 10, a count of 9 leaves the row onGoing and a count of 10 switches it.
    /// </summary>
    private void UpdateAchievementRecord(QuestGoalType goalType, int currentCount) {
	    IEnumerable<KeyValuePair<ScString, AchievementData>> filteredAchievementTable = GameDataManager
		    .Instance.gameData.AchievementTable
		    .Where(achievementData => achievementData.Value.goalType == goalType);

	    foreach (KeyValuePair<ScString,AchievementData> item in filteredAchievementTable) {
		    if (currentCount >= item.Value.goalCount && achievementResultDictionary[item.Key] == AchievementState.onGoing) {
			    achievementResultDictionary[item.Key] = AchievementState.complete_readyReward;
			    CompletePlatformAchievementProgress(item);
		    }
	    }
    } 
    
    /// <summary>
    /// Uses androidId on Android and the table id on iPhone; other platforms get no id and report
    /// nothing. Progress 100 marks the achievement as fully done. When the user is not
    /// authenticated, the report is only logged.
    /// </summary>
    private static void CompletePlatformAchievementProgress(KeyValuePair<ScString,AchievementData> item) {
	    string platformAchievementId = string.Empty;
	    if (Application.platform == RuntimePlatform.Android) {
		    platformAchievementId = item.Value.androidId;
	    } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
		    platformAchievementId = item.Value.id;
	    }

	    if (!string.IsNullOrEmpty(platformAchievementId)) {
		    Debug.LogFormat("Try to Social.ReportProgress {0}...", platformAchievementId);
		    if (Social.localUser.authenticated) {
			    Social.ReportProgress(platformAchievementId, 100, success => Debug.LogFormat(
				    "Social.ReportProgress {0} result {1}", platformAchievementId, success));
		    } else {
			    Debug.LogFormat("Social.ReportProgress failed - not authenticated.");
		    }
	    }
    }
    #endregion

    #region 업적 리더보드 업데이트
    /// <summary>
    /// Adds num to the stored counter, so a negative num lowers it. The new total is then reported
    /// as the leaderboard score.
    /// </summary>
    public void UpdateRecord(QuestGoalType goalType, int num) {
	    achievementRecord[goalType] += num;
	    UpdateLeaderboard(goalType, achievementRecord[goalType]);

	    // simpleTouch checks achievements only when the total is a multiple of 40. Totals of 39
	    // and 41 skip the check, while 40 and 80 run it, so a goalCount of 50 is first met at 80.
	    // Other goal types check on every call.
	    if (goalType == QuestGoalType.simpleTouch) {
		    if (achievementRecord[goalType] % 40 == 0) {
			    UpdateAchievementRecord(goalType, achievementRecord[goalType]);
		    }
	    } else {
		    UpdateAchievementRecord(goalType, achievementRecord[goalType]);
	    }

	    // Requires AchievementUIController's static instance to exist whenever any record changes.
	    AchievementUIController.instance.UpdateAlam();
    } 
    
    /// <summary>
    /// Does nothing for goal types without an Android leaderboard id. The score sent is the
    /// cumulative counter cast to int.
    /// </summary>
    private void UpdateLeaderboard(QuestGoalType goalType, ScInt scInt) {
	    string platformLeaderboardId = string.Empty;
	    if (achievementLeaderboardRecordAndroid.ContainsKey(goalType)) {
		    // iOS reads its own table; every other platform uses the Android ids.
		    platformLeaderboardId = Application.platform == RuntimePlatform.IPhonePlayer
			    ? achievementLeaderboardRecordIos[goalType] : achievementLeaderboardRecordAndroid[goalType];
		    if (Social.localUser.authenticated) {
			    Social.ReportScore((int)scInt, platformLeaderboardId, (success) => {
				    if (success) {
					    Debug.LogFormat("Social.ReportScore {0} result true (score: {1})", platformLeaderboardId,
						    (int)scInt);
				    } else {
					    Debug.LogFormat("Social.ReportScore {0} result false (score: {1})", platformLeaderboardId,
						    (int)scInt);
				    }
			    });
		    } else {
			    Debug.LogFormat("Social.ReportScore failed - not authenticated.");
		    }
	    }
    } 
    
    public void Update_All_LeaderBoard() {
	    foreach (KeyValuePair<QuestGoalType, ScInt> record in achievementRecord) {
	    }
    }
    #endregion

    #region 동물과의 상호작용 CheckFunc : 쓰다듬기, 간식 주기, 과자주기, 활동시키기
    /// <summary>
    /// Each interaction handler ignores its event arguments and counts one action for its goal
    /// type.
    /// </summary>
    private void Check_Pet(AnimalStat animalStat) {
	    UpdateRecord(QuestGoalType.pet_animal, 1);
    }    
    
    private void Check_Eat(AnimalStat animalStat, string str) {
	    UpdateRecord(QuestGoalType.eat_animal, 1);
    } 
    
    private void Check_EatActivitiesCandy(AnimalStat animalStat) {
	    UpdateRecord(QuestGoalType.eat_activitiesCandy, 1);
    } 
    
    private void Check_EatSnackSet(AnimalStat animalStat, string str) {
	    UpdateRecord(QuestGoalType.eat_snackset, 1);
    }
    
    private void Check_success_animalQuest(AnimalStat animalStat) {
	    UpdateRecord(QuestGoalType.success_animalQuest, 1);
    } 
    
    private void Check_simpleTouch(AnimalStat animalStat) {
	    UpdateRecord(QuestGoalType.simpleTouch, 1);
    }
    #endregion

    #region 졸업시키기 CheckFunc
    /// <summary>
    /// Adds the number the event passes, which can be more than one per event.
    /// </summary>
    private void Check_graduation(int num) {
	    UpdateRecord(QuestGoalType.graduate_animal, num);
    }
    #endregion

    #region 스크린샷 찍기 CheckFunc
    private void Check_screenShot() {
	    UpdateRecord(QuestGoalType.share_screenshot, 1);
    } 
    #endregion
	
    #region 계정 레벨 Absolute 체크

    /// <summary>
    /// Passes the difference so the counter ends equal to the given level. For example, a stored 7
    /// and level 10 add 3, giving 10; a lower level lowers the counter.
    /// </summary>
    public void Check_accountLevel_Absolute(int numAbsolute) {
	    var itemKey = QuestGoalType.accountLevel;
	    UpdateRecord(itemKey, numAbsolute - achievementRecord[itemKey]);
    }
    #endregion
    
    #region 코스튬셋 선물하기 CheckFunc
    private void Check_giveCostumeSet() {
	    UpdateRecord(QuestGoalType.give_costumeset, 1);
    }
    #endregion

    #region 튜토리얼 완료 CheckFunc
	/// <summary>
	/// Called directly rather than through an event. Each call adds one, so repeated calls push
	/// finishTutorial past 1.
	/// </summary>
	public void Check_finishTutorial()
	{
		UpdateRecord(QuestGoalType.finishTutorial, 1);
	}
    #endregion
}

/*
 * Runs a play session: starting, stopping and finishing games, cycling stages and spawn levels,
 * handling boss fights, and settling score and coin rewards. Each stage picks a boss model and a
 * level set. Each level starts a timer, then a spawn process, then an interval timer that moves on
 * to the next level, so fish keep spawning until StopSpawn. IsStageClear fills a boss gauge from
 * combos, StartBossStage halts spawning, and ClearBoss advances the stage. Load must run first
 * because it finds the world and background objects, and StartGame waits through Update while the
 * world is still loading.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class GameManager : TMonoSingleton<GameManager>, IPreloadable {
    #region Variable
    /// <summary>
    /// This is the gauge threshold copied from the stage data; IsStageClear compares
    /// m_currentStageValue with it, and nextStage passes it on to the world.
    /// </summary>
    int m_nextBossSpawnFishCount;
    int m_currentStage;
    int m_bossID;
    int m_bossModelId;
    /// <summary>
    /// Holds the combo gauge built up during the current stage; setStage resets it to 0.
    /// </summary>
    float m_currentStageValue;
    const int kProbUpTime = 7;
    const int kProbUpValue = 3;

    /// <summary>
    /// Limits the boss model 1000 (the id IsCurrentUserBoss tests for) to one appearance per game;
    /// InitStage resets it.
    /// </summary>
    int userBossAppearCount;
    bool m_isClearUserBoss;
    public int BossModelId { get { return m_bossModelId;} }
    public bool IsCurrentUserBoss 
    { 
        get 
        { 
            return (m_bossModelId == 1000); 
        } 
    }
    public bool IsClearUserBoss { get { return m_isClearUserBoss;} }

    Boss m_currentBoss;

    bool m_isBossStage;
    int m_levelIndex;
    int m_level;
    GameLevelData m_levelData;
    GameStageData m_currentStageData;

    SpawnProcess m_currentSpawnProcess;
    /// <summary>
    /// While this is null, nothing is scheduled, and CheckRespawn reports true.
    /// </summary>
    UpdateTimer m_spawnTimer;

    GameWorld m_gameWorld;
    BackGroundController m_bgController;
    bool m_continued;

    /// <summary>
    /// Set when StartGame finds the world not yet loaded, so that Update retries the start.
    /// </summary>
    bool m_isWaitLoading;
    #endregion

    public int CurrentStage { get { return m_currentStage; } }

    [SerializeField]
    private int m_gamePlayCount;

    public int GamePlayCount
    {
        get { return m_gamePlayCount; }
    }

    [SerializeField]
    private int m_lobbyCOunt;
    public int LobbyCount
    {
        get { return m_lobbyCOunt; }
        set
        {
            m_lobbyCOunt = value;
            // A nonzero multiple of three (3, 6, 9, and so on) shows an interstitial ad; the reset
            // to 0 in Load shows none.
            if (m_lobbyCOunt % 3 == 0 && m_lobbyCOunt != 0)
            {
                DRABEROAdManager.Instance.ShowIronSourceInterstitial(true);
            }
        }
    }

    /// <summary>
    /// Drops the references without calling Stop on them, unlike StopSpawn.
    /// </summary>
    void initializeStage()
    {
        m_spawnTimer = null;
        m_currentSpawnProcess = null;
        m_currentBoss = null;
    }

    // Use this for initialization
    public void InitStage()
    {
        StopSpawn();
        //stop timer
        m_nextBossSpawnFishCount = 0;
        userBossAppearCount = 0;
        setStage(1);
    }


    private void setStage(int stage)
    {
        m_currentStage = stage;
        // Stage numbers past the last stage stay on the last stage, so clearing the final boss
        // replays that stage.
        if (m_currentStage >= DataManager.Instance.gameStageDataStorage.GetMaxStage())
        {
            m_currentStage = DataManager.Instance.gameStageDataStorage.GetMaxStage();
        }

        m_currentStageData = DataManager.Instance.gameStageDataStorage.GetStageData(m_currentStage);
        m_nextBossSpawnFishCount = DataManager.Instance.gameStageDataStorage.GetStageData(m_currentStage).bossSpawnFishCount;
        m_bossID = DataManager.Instance.gameStageDataStorage.GetStageData(m_currentStage).bossSet[0];
        BossData bossData = DataManager.Instance.bossDataStorage.GetBossData(m_bossID);
        // The model id is drawn from the boss data's weighted bossModel list.
        m_bossModelId = RandomUtil<int>.GenerateProbResult(bossData.bossModel);

        // Model 1000 is kept only when a user boss type is set and it has not appeared yet this
        // game; otherwise the draw repeats until it gives another model.
        if (m_bossModelId == 1000)
        {
            var isOK = (UserBossManager.Instance.CurrentUserBossType != EditBossType.Invaild) && (userBossAppearCount == 0);

            if(!isOK)
            {
                while (m_bossModelId == 1000)
                {
                    m_bossModelId = RandomUtil<int>.GenerateProbResult(bossData.bossModel);
                }
            }
            else
            {
                userBossAppearCount++;
            }
        }
        else
        {

            // Stage 3 forces model 1000 if a user boss type is set and that boss has not appeared
            // yet.
            if(stage == 3)
            {
                if((UserBossManager.Instance.CurrentUserBossType != EditBossType.Invaild) && (userBossAppearCount == 0))
                {
                    m_bossModelId = 1000;
                    userBossAppearCount++;
                }
            }
        }

        // Boss state is cleared and the gauge is emptied, then the level cycle restarts at index
        // 0, which starts the spawn timer.
        gameWorld.SetBossBonusValue(m_bossModelId);

        m_currentBoss = null;
        m_isBossStage = false;
        m_currentStageValue = 0;
        setLevelIndex(0);
    }

    #region SpawnerLevelManage
    private void setLevel(int level)
    {
        m_level = level;
        m_levelData = DataManager.Instance.gameLevelDataStorage.GetDataPerLevel(level);
        // A new timer is created each time; after spawnDelay it calls selectSpawn.
        m_spawnTimer = new UpdateTimer();
        m_spawnTimer.Start(m_levelData.spawnDelay, selectSpawn);
    }

    public GameLevelData GetCurrentLevelData() { return m_levelData; }


    private void setLevelIndex(int levelIndex)
    {
        m_levelIndex = levelIndex;
        
        // The index wraps around: with a levelSet of 3 entries, index 3 goes back to 0, so levels
        // repeat in a loop.
        if (m_levelIndex >= m_currentStageData.levelSet.Count)
        {
            m_levelIndex = 0;
        }

        setLevel(m_currentStageData.levelSet[m_levelIndex]);
    }

    private void selectSpawn()
    {
        // The integer Random.Range excludes its upper bound, so the +1 makes quantityMax
        // reachable. For example, min 2 and max 4 gives 2, 3 or 4.
        int quantity = Random.Range(m_levelData.quantityMin, m_levelData.quantityMax + 1);
        //if delay time has gone, spawn process start. random continuous or direct one.
        if (Random.Range(0, 2) == 0)
        {
            // Both process kinds get spawn, a completion callback and the quantity. Once the
            // process calls the callback, it waits spawnInterval and then moves to the next level,
            // whose setLevel schedules selectSpawn again.
            m_currentSpawnProcess = new SpawnDirectProcess(spawn, () =>
            {
                m_spawnTimer.Start(m_levelData.spawnInterval, () =>
                {
                    setLevelIndex(m_levelIndex + 1); 
                });
            }, quantity);
        }
        else
        {
            m_currentSpawnProcess = new SpawnContinuousProcess(spawn, () =>
            {
                m_spawnTimer.Start(m_levelData.spawnInterval, () =>
                {
                    setLevelIndex(m_levelIndex + 1);
                });
            }, quantity, m_levelData.continuousInterval);
        }

        m_currentSpawnProcess.Start();
    }

    private void spawn()
    {
        // Spawning does nothing while the world is not in play.
        if (!(gameWorld.IsGaming))
        {
            return;
        }

        //random spawnProp, spawn and check end
        List<KeyValuePair<SpawnType, int>> possibleList = new List<KeyValuePair<SpawnType, int>>(DataManager.Instance.SpawnProbDataStorage.SpawnProbData[m_levelData.probId]);

        // While GetTime is under kProbUpTime, every type between KHighSalmon and KUnagi in enum
        // order gets its weight multiplied by kProbUpValue. For example, a weight of 5 becomes 15.
        if(m_gameWorld.GetTime < kProbUpTime)
        {
            List<KeyValuePair<SpawnType, int>> tempList = new List<KeyValuePair<SpawnType, int>>();

            foreach (var spawnInfo in possibleList)
            {
                if (spawnInfo.Key >= SpawnType.KHighSalmon && spawnInfo.Key <= SpawnType.KUnagi)
                {
                    KeyValuePair<SpawnType, int> tempInfo = new KeyValuePair<SpawnType, int>(spawnInfo.Key, spawnInfo.Value * kProbUpValue);
                    tempList.Add(tempInfo);
                }
                else
                {
                    tempList.Add(spawnInfo);
                }
            }

            possibleList = tempList;
        }

        // Types tied to a currently active buff are removed, so a buff's source cannot spawn again
        // while that buff is active.
        foreach(var buffType in BuffManager.Instance.GetCurrentActiveBuff())
        {
            possibleList.RemoveAll(x => x.Key == BuffHelper.BuffTypeToSpawnType(buffType));
        }

        // A special type that already exists in the world is removed, so at most one of each comes
        // from here at a time.
        foreach (var specialType in SpawnHelper.GetSpecialTypeList())
        {
            if (m_gameWorld.IsSpawnTypeExists(specialType))
            {
                possibleList.RemoveAll(x => x.Key == specialType);
            }
        }

        var spawnType = RandomUtil<SpawnType>.GenerateProbResult(possibleList);
        m_gameWorld.Spawn(spawnType, 1);
    }

    public void RestartSpawn()
    {
        // Reruns the current level from its spawnDelay without moving the level index forward.
        setLevel(m_currentStageData.levelSet[m_levelIndex]);
    }

    public bool CheckRespawn()
    {
        if(m_spawnTimer == null)
        {
            return true;
        }

        return false;
    }
    public void StopSpawn()
    {
        // Nulling both fields is what makes CheckRespawn return true afterwards.
        if(m_currentSpawnProcess != null)
        {
            m_currentSpawnProcess.Stop();
            m_currentSpawnProcess = null;
        }

        if(m_spawnTimer != null)
        {
            m_spawnTimer.Stop();
            m_spawnTimer = null;
        }
    }
    #endregion

    #region BossManage
    public bool IsStageClear(int fishCount)
    {
        //stage fishCount calc and boss spawn
        if (m_gameWorld.GetInputSystem.GetContinuousComboCnt > 0)
        {
            int idx;
            // Combo counts above 100 use the data entry for 100. For example, an increaseValue of
            // 2 with a BossGaugeValue of 0.5 adds 2 + 1 = 3 to the stage value.
            if (m_gameWorld.GetInputSystem.GetContinuousComboCnt > 100)
            {
                idx = 100;
            }
            else
            {
                idx = m_gameWorld.GetInputSystem.GetContinuousComboCnt;
            }

            var value = DataManager.Instance.ComboDataStorage.GetComboData(idx).increaseValue;

            m_currentStageValue += value + (value * GameStatManager.Instance.BossGaugeValue);
        }

        // The bar shows a ratio capped at 1. For example, 30 against a threshold of 40 shows 0.75.
        var gaugeValue = m_currentStageValue / m_nextBossSpawnFishCount;
        if(gaugeValue >= 1.0f)
        {
            gaugeValue = 1.0f;
        }
        UIManager.Instance.uiGame.GetUIBossBar.UpdateBossBar(gaugeValue);
        // The stage value is not reset here, so once it reaches the threshold every later call
        // returns true until setStage runs.
        if (m_currentStageValue >= m_nextBossSpawnFishCount)
        {
            return true;
        }

        return false;
    }

    private void nextStage()
    {
        setStage(m_currentStage + 1);
        m_gameWorld.setNextBossSpawnFishCount(m_nextBossSpawnFishCount);
    }

    public void StartBossStage()
    {
        // Spawning stops before the boss appears, and the buffs and combo fever end, so the boss
        // fight starts from a neutral state.
        StopSpawn();
        m_gameWorld.SetBossTime(0);
        m_currentBoss = m_gameWorld.SpawnBoss(m_bossModelId);
        m_isBossStage = true;
        m_bgController.PauseBackGroundAni();

        BuffManager.Instance.RemoveBuffAll();
        gameWorld.DisableComboFeverTime();

    }

    public Boss GetCurrentBoss()
    {
        return m_currentBoss;
    }

    public int GetBossID()
    {
        return m_bossID;
    }

    public bool IsBossBattle()
    {
        return m_isBossStage;
    }

    public void setClearBoss()
    {
        // Only StartGame clears this flag again.
        m_isClearUserBoss = true;
    }

    public void ClearBoss()
    {
        // nextStage calls setStage, which restarts the spawn cycle at level index 0 for the new
        // stage.
        m_gameWorld.ClearBoss();
        nextStage();
    }
    #endregion

    #region IGame Implement

    public GameWorld gameWorld
    {
        get { return m_gameWorld;}
    }

    public bool IsGaming
    {
        get { return m_gameWorld.IsGaming; }
    }

    public BackGroundController BgController
    {
        get { return m_bgController; }
    }

    public bool Continued { get { return m_continued; } }

    public override void Initialize()
    {
        m_isWaitLoading = false;
    }

    public void Load(System.Action callback)
    {
        // Both objects are found by name in the scene; every other method uses these references,
        // so Load must come before them.
        m_gameWorld = GameObject.Find("GameWorld").GetComponent<GameWorld>();
        m_bgController = GameObject.Find("NewBackground").GetComponent<BackGroundController>();
        m_gameWorld.Initialize();
        initializeStage();
        m_continued = false;
        // The callback runs before the play and lobby counts are reset.
        callback();
        m_gamePlayCount = 0;
        LobbyCount = 0;
    }


    // Use this for initialization
    public void StartGame()
    {

        // If the world is still loading, a loading screen opens and Update calls StartGame again
        // once the world reports it is loaded.
        if (!(m_gameWorld.IsLoaded))
        {
            UIManager.Instance.UILoading.Open();
            m_isWaitLoading = true;
            return;
        }

        m_isClearUserBoss = false;
        GameStatManager.Instance.UpdateStatData();
        // InitStage runs before the world starts, so the stage, boss model and spawn timer are
        // ready when play begins.
        InitStage();
        SoundManager.Instance.PlaySound(SoundType.kFxStart);
        UIManager.Instance.uiGame.Open();
        UIManager.Instance.uiGame.GetUITimer.InitIcon();
        UIManager.Instance.uiNotice.Close();
        UIManager.Instance.uiGame.GetUIBossBar.SetBossBar(0);
        UIManager.Instance.uiGame.GetUIBossBar.Open();
        m_gameWorld.StartGame();
        SoundManager.Instance.StopSound(SoundType.kFxGachaShuffle);
        SoundManager.Instance.StopSound(SoundType.kFxBombBurning);
        m_continued = false;

        UIManager.Instance.uiStanby.Open();

        UIManager.Instance.UIPopUpMission.Open();
    }

    public void ReStartGame()
    {
        StopGame();
        StartGame();

        //중간 나가기 하게 되면 1라운드부터 시작
        if (GameManager.Instance.CheckRespawn())
        {
            // The level index returns to 0 only when no spawn timer exists after StartGame;
            // setLevelIndex then also creates a new timer through setLevel.
            GameManager.Instance.setLevelIndex(0);
        }

    }

    public void Pause()
    {
        m_gameWorld.Pause();
    }

    public void Resume()
    {
        m_gameWorld.Resume();
    }

    //when game is over
    public void StopGame()
    {
        // Spawning stops first so that no timer callback fires while the world is shutting down.
        StopSpawn();
        //stop game
        m_bgController.ResumeBackGroundAni();
        m_gameWorld.StopGame();
        BoostManager.Instance.InitBoost();
        BuffManager.Instance.RemoveBuffAll();
        TutorialManager.Instance.Reset();
    }

    public void FinishGame()
    {
        // The world's score, fish, boss and bonus gold values are read after EndGame and passed on
        // for settlement.
        m_gameWorld.EndGame();
        SoundManager.Instance.StopSound(SoundType.kFxGachaShuffle);
        SoundManager.Instance.StopSound(SoundType.kFxBombBurning);
        endGame(m_gameWorld.GetScore, m_gameWorld.GetFishCount, m_gameWorld.GetBossCount, m_gameWorld.BonusGold);
        BuffManager.Instance.RemoveBuffAll();
        // A stamina boost is used at the end of every finished game.
        BoostManager.Instance.BoostUse(BoostType.kStamina);
        m_continued = false;
        m_gameWorld.InitMissionCountDict();

    }

    //game end
    //전체 스코어 정산
    private void endGame(int score, int fish, int boss, int bonusGold)
    {
        UIManager.Instance.uiGame.Close();
        StopSpawn();
        result(score, fish, boss, bonusGold);
    }

    //단판 스코어 정산
    private void result(int _score, int _fish, int _boss, int bonusGold)
    {
        // The multiplier is ScoreBonus plus scoreUpValue when a score boost is used. For example,
        // 1000 points with a ScoreBonus of 1 and a scoreUpValue of 0.2 gives 1200.
        _score = (int)(_score * (GameStatManager.Instance.ScoreBonus + (BoostManager.Instance.BoostUse(BoostType.kScore) ? 1 : 0) * DataManager.Instance.gameDataStorage.GetGameData(1).scoreUpValue));

        var bestScore = UserManager.Instance.GetBestScore;
        // Only a strictly higher score counts as a new best, but the best is written back in
        // either case.
        var isScoreRenew = bestScore < _score;

        if (isScoreRenew)
        {
            bestScore = _score;
        }
        UserManager.Instance.SetBestScore(bestScore);

        GameManager.Instance.gameWorld.MissionCountDict[MissionType.Score] = _score;

        //add range
        int _fishCount = _fish;
        if (_fishCount > 50 && _fishCount <= 100)
        {
            _fishCount = (int)(50 + (_fishCount - 50) * 0.6f);
        }
        else if (_fishCount > 100)
        {
            _fishCount = (int)(80 + (_fishCount - 100) * 0.4f);
        }

        // Coins are fish multiplied by FishToCoin, plus bonus gold, then raised by the CoinBonus
        // fraction before tapering.
        int _coin = (int)(_fish * DataManager.Instance.gameDataStorage.GetGameData(1).FishToCoin) + bonusGold;
        _coin += (int)(_coin * GameStatManager.Instance.CoinBonus);


        // The taper works like this: 150 becomes 100 + 50 × 0.6 = 130, and 300 becomes 180 + 100 ×
        // 0.4 = 220. Casts drop any fraction.
        if (_coin > 100 && _coin <= 200)
        {
            _coin = (int)(100 + (_coin - 100) * 0.6f);
        }
        else if (_coin > 200)
        {
            _coin = (int)(180 + (_coin - 200) * 0.4f);
        }

        UserManager.Instance.ChangeCoin(_coin);

        GameManager.Instance.gameWorld.MissionCountDict[MissionType.Coin] = _coin;

        // The play count rises before the game service update.
        m_gamePlayCount++;

        updateResultData(_coin);
        UpdateGameService();
        

        UIManager.Instance.uiResult.SetBest(bestScore);
        UIManager.Instance.uiResult.Open();
        UIManager.Instance.uiResult.SetRenew(isScoreRenew);
        UIManager.Instance.uiResult.SetValueAni(_score, _fish, _boss, _coin);

        // The mission result popup opens only when MissionManager reports a change in mission
        // clears.
        if(MissionManager.Instance.CheckClearChange())
        {
            UIManager.Instance.UIPopUpMissionResult.Open();
        }
    }

    private void updateResultData(int coin)
    {
        // Per-run counts pass true, while best-of-run values such as boss count, best combo and
        // best score pass false.
        UserManager.Instance.UpdateAchievementList(AchievementType.kTotalSalmon, gameWorld.SpecialFishCountDict[AchievementType.kTotalSalmon], true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kGoldSalmon, gameWorld.SpecialFishCountDict[AchievementType.kGoldSalmon], true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kUnagi, gameWorld.SpecialFishCountDict[AchievementType.kUnagi], true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kTurtle, gameWorld.SpecialFishCountDict[AchievementType.kTurtle], true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kCatFish, gameWorld.SpecialFishCountDict[AchievementType.kCatFish], true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kBottle, gameWorld.SpecialFishCountDict[AchievementType.kBottle], true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kBomb, gameWorld.SpecialFishCountDict[AchievementType.kBomb], true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kBossCount, gameWorld.GetBossCount, true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kPlayCount, 1,true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kTotalCoin, coin, true);
        UserManager.Instance.UpdateAchievementList(AchievementType.kBestBossCountOnce, gameWorld.GetBossCount, false);
        UserManager.Instance.UpdateAchievementList(AchievementType.kBestComboCountOnce, gameWorld.GetInputSystem.BestComboCount, false);
        UserManager.Instance.UpdateAchievementList(AchievementType.kBestScore, UserManager.Instance.GetBestScore, false);
    }

    public void UpdateGameService()
    {
        if (null != DRABEROGameServiceManager.Instance && DRABEROGameServiceManager.Instance.IsAuthenticateSuccessed)
        {
            // Each line puts the unlock call on the left of &&, so every unlock still runs after
            // an earlier one returns false. The flag ends true only if all of them returned true.
            bool isAllAchievement = true;

            // The three salmon achievements get the total scaled by 0.1, 0.02 and 0.01. For
            // example, 1000 salmon reports 100, 20 and 10.
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("salmon_catcher", UserManager.Instance.AchievementList[(int)AchievementType.kTotalSalmon] * 0.1f) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("salmon_hunter", UserManager.Instance.AchievementList[(int)AchievementType.kTotalSalmon] * 0.02f) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("salmon_slayer", UserManager.Instance.AchievementList[(int)AchievementType.kTotalSalmon] * 0.01f) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("lucky_day", UserManager.Instance.AchievementList[(int)AchievementType.kGoldSalmon]) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("healthy_food", UserManager.Instance.AchievementList[(int)AchievementType.kUnagi]) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("slow_time", UserManager.Instance.AchievementList[(int)AchievementType.kTurtle]) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("double_point", UserManager.Instance.AchievementList[(int)AchievementType.kCatFish]) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("garbage_man", UserManager.Instance.AchievementList[(int)AchievementType.kBottle] * 10) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("bomb_squad", UserManager.Instance.AchievementList[(int)AchievementType.kBomb] * 10) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("revenger", UserManager.Instance.AchievementList[(int)AchievementType.kBossCount] * 1) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("big_bear", UserManager.Instance.AchievementList[(int)AchievementType.kPlayCount]) && isAllAchievement;
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("coin_collector", UserManager.Instance.AchievementList[(int)AchievementType.kTotalCoin] * 0.01f) && isAllAchievement;
            // Reports the owned bear models as a percentage of kModelMax.
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("we_bears", CostumeManager.Instance.GetBearCount() * 1.0f / CostumeManager.kModelMax * 100) && isAllAchievement;
            // Reports the item list count minus one as a percentage of 49. For example, 50 entries
            // gives 100.
            isAllAchievement = DRABEROGameServiceManager.Instance.UnLockAchievement("item_collector", (UserManager.Instance.GetItemList.Count - 1) * 1.0f / 49 * 100) && isAllAchievement;
            // The one-run thresholds are at least 7 bosses and at least 150 combo; the best-score
            // achievement needs strictly more than 10000. Any threshold that is not met clears the
            // all-achievements flag.
            if (UserManager.Instance.AchievementList[(int)AchievementType.kBestBossCountOnce] >= 7)
            {
                DRABEROGameServiceManager.Instance.UnLockAchievement("magnificent_seven", 100);
            }
            else
            {
                isAllAchievement = false;
            }

            if (UserManager.Instance.AchievementList[(int)AchievementType.kBestComboCountOnce] >= 150)
            {
                DRABEROGameServiceManager.Instance.UnLockAchievement("master_fisher", 100);
            }
            else
            {
                isAllAchievement = false;
            }

            if(UserManager.Instance.AchievementList[(int)AchievementType.kBestScore] > 10000)
            {
                DRABEROGameServiceManager.Instance.UnLockAchievement("cook", 100);
            }
            else
            {
                isAllAchievement = false;
            }


            DRABEROGameServiceManager.Instance.ReportScoreLeaderBoard("high_scores",  UserManager.Instance.GetBestScore);

            DRABEROGameServiceManager.Instance.ReportScoreLeaderBoard("sliced_fishes", UserManager.Instance.AchievementList[(int)AchievementType.kTotalSalmon]);

            // The Cow outfit is granted once, when every achievement check passed and the outfit
            // is not yet owned.
            if (isAllAchievement == true && CostumeManager.Instance.GetOutfitList[(int)OutfitType.Cow] == false)
            {
                UIManager.Instance.uiEffect.GetBearEffect(OutfitType.Cow);
                CostumeManager.Instance.SetOutfitList(OutfitType.Cow);
            }
        }
    }

    public void Continue()
    {
        // The flag is set before the world resumes; StartGame and FinishGame clear it again.
        m_continued = true;
        m_gameWorld.Continue();
    }
    #endregion

    #region Unity
    // Update is called once per frame
    void Update()
    {
        // Polls every frame while a start is pending, then closes the loading screen and retries
        // StartGame.
        if (m_isWaitLoading)
        {
            if (m_gameWorld.IsLoaded)
            {
                m_isWaitLoading = false;
                UIManager.Instance.UILoading.Close();
                StartGame();
            }
        }
    }
    #endregion


}

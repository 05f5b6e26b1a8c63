/*
 * Runs one play session. Initialize finds child components and creates the count dictionaries,
 * Load queues resource loading and marks the world loaded in its callback, and StartGame resets
 * timers, score and counters before each run. While gaming and neither paused nor bombed, Update
 * counts the game timer down outside boss battles and the boss timer up inside them. It ends the
 * run as time over when the game timer is spent and no boss fight is under way. Spawned enemies
 * are tracked in one list used by slow motion, cleanup and type queries.
 */
using System.Collections.Generic;

using UnityEngine;

using PelbeLor.Library;
using PelbeLor.Library.Unity;

using System;

public class GameWorld : MonoBehaviour
{
  EffectCreateBox m_effectCreateBox;
  Character       m_character;
  FishEffectTimer m_fishEffectTimer;
  InputSystem     m_inputSystem;

  /// <summary>
  /// Remaining seconds, counting down. AddTime clamps it to m_gameMaxTime, but SetGameTime writes
  /// it without a clamp.
  /// </summary>
  float   m_gameTimer;
  float   m_gameMaxTime;
  int     m_fishCount;
  int     m_score;
  int     m_bossCount;
  bool    m_isGaming;

  /// <summary>
  /// Seconds spent in the current boss battle, counting up; a lower value gives a better clear
  /// bonus and star rating.
  /// </summary>
  float m_bossTimer;

  int   m_nextBossSpawnFishCount;

  bool      m_isSlow;
  bool      m_isPause;
  bool      m_isBomb;
  Boss      m_boss;
  int       m_currentBossStarValue;
  bool      m_isComboFeverTime;
  Spawner              m_spawner;
  /// <summary>
  /// Every enemy handed out by Spawn until it is removed. The list is created in onLoaded, so Load
  /// must finish before Spawn, SetSlow or the remove methods are used.
  /// </summary>
  List<EnemyBase>      m_spawnObject;

  bool m_isLoaded;

  /// <summary>
  /// Refilled with seven achievement counters at zero on each StartGame.
  /// </summary>
  Dictionary<AchievementType, int>  m_specialFishCountDict;
  /// <summary>
  /// Holds one entry per MissionType, reset to zero on each StartGame; writers in this document
  /// index it by key and rely on every key existing.
  /// </summary>
  Dictionary<MissionType, int> m_MissionCountDict;
  /// <summary>
  /// m_bonusGold totals gold for the whole run, while m_currentBossGold counts only the current
  /// boss and is drained by GetClearBossGold.
  /// </summary>
  int m_bonusGold      = 0;
  int m_currentBossGold         = 0;
  /// <summary>
  /// Chance out of 100 that GetBossBonus pays gold. Min and max are stored scaled by attack damage
  /// times ten and divided by ten when paid.
  /// </summary>
  int m_bossGoldProb;
  int m_bossGoldMin;
  int m_bossGoldMax;
  int m_bossClearGold;

  int m_fbUserCount;
  int m_currentfbUserScore;

  /// <summary>
  /// For the first boss, SetBossBonusValue sets the model and SpawnBoss skips it; after that, only
  /// SpawnBoss sets it.
  /// </summary>
  bool m_isGameFirstLoad;

  public EffectCreateBox GetEffectCreateBox
  {
    get
    {
      return m_effectCreateBox;
    }
  }

  public Character character
  {
    get
    {
      return m_character;
    }
  }

  public FishEffectTimer GetFishEffectTimer
  {
    get
    {
      return m_fishEffectTimer;
    }
  }

  public InputSystem GetInputSystem
  {
    get
    {
      return m_inputSystem;
    }
  }

  public float GetTime
  {
    get
    {
      return m_gameTimer;
    }
  }

  public int GetFishCount
  {
    get
    {
      return m_fishCount;
    }
  }

  public int SetFishCount
  {
    set
    {
      m_fishCount = value;
    }
  }

  public int GetScore
  {
    get
    {
      return m_score;
    }
  }

  public int GetBossCount
  {
    get
    {
      return m_bossCount;
    }
  }

  public bool IsGaming
  {
    get
    {
      return m_isGaming;
    }
    set
    {
      m_isGaming = value;
    }
  }

  public void SetBossTime(float bossTimeValue)
  {
    m_bossTimer = bossTimeValue;
  }
  
  public void setNextBossSpawnFishCount(int nextBossSpawnFishCount)
  {
    m_nextBossSpawnFishCount = nextBossSpawnFishCount;
  }

  public bool GetisSlow()
  {
    return m_isSlow;
  }

  public Boss GetBoss
  {
    get
    {
      return m_boss;
    }
  }

  public int CurrentbossStarValue
  {
    get
    {
      return m_currentBossStarValue;
    }
  }

  public bool IsComboFeverTime
  {
    get
    {
      return m_isComboFeverTime;
    }
  }

  public bool IsLoaded
  {
    get { return m_isLoaded; }
  }


  public Dictionary<AchievementType, int> SpecialFishCountDict
  {
    get { return m_specialFishCountDict; }
  }

  public Dictionary<MissionType, int> MissionCountDict
  {
    get { return m_MissionCountDict; }
  }

  public int BonusGold
  {
    get { return m_bonusGold;  }
  }

  /// <summary>
  /// Must run before StartGame. It finds the FishEffectTimer, Character and InputSystem children by
  /// name and creates the dictionaries that StartGame clears and fills.
  /// </summary>
  public void Initialize()
  {
    m_isGaming                    = false;
    m_gameMaxTime                 = 0;
    m_bossTimer                   = 0;
    m_nextBossSpawnFishCount      = 0;
    m_currentBossGold             = 0;
    m_isSlow                      = false;
    m_isGameFirstLoad             = true;

    m_fishEffectTimer = transform.Find("FishEffectTimer").GetComponent<FishEffectTimer>();
    m_fishEffectTimer.Initialize();

    m_character = transform.Find("Character").GetComponent<Character>();
    m_character.Initialize();

    m_inputSystem = transform.Find("InputSystem").GetComponent<InputSystem>();
    m_inputSystem.Initialize();

    m_specialFishCountDict = new Dictionary<AchievementType, int>();
    m_MissionCountDict = new Dictionary<MissionType, int>();
  }

  /// <summary>
  /// Steps are queued in order: each prefab is loaded before it is instantiated and preloaded.
  /// onLoaded runs when ProcessManager finishes the batch.
  /// </summary>
  public void Load()
  {
    var batchProcessFrameDelaySet = new BatchProcessFrameDelaySet();

    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Salmon00"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Salmon01"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Salmon02"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Salmon03"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Salmon04"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("GoldSalmon"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Turtle"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("CatFusg"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Unagi"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Bomb"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Bottle"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Boss/BossBase"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Prefabs/GameScene/Spawner"));
    batchProcessFrameDelaySet.AddProcess(new InstantiateProcess("Prefabs/GameScene/Spawner", true));
    batchProcessFrameDelaySet.AddProcess(new PreloadProcess("Spawner"));
    batchProcessFrameDelaySet.AddProcess(new ResourceLoadProcess("Prefabs/GameScene/CreateBox"));
    batchProcessFrameDelaySet.AddProcess(new InstantiateProcess("Prefabs/GameScene/CreateBox", true));
    batchProcessFrameDelaySet.AddProcess(new PreloadProcess("EffectCreateBox"));

    TMonoSingleton<ProcessManager>.Instance.StartProcess(batchProcessFrameDelaySet, onLoaded);
  }

  /// <summary>
  /// Finds the instantiated objects by their scene names, then drops the cached prefabs and unused
  /// assets. m_isLoaded only turns true here, so callers can poll IsLoaded.
  /// </summary>
  void onLoaded()
  {
    m_effectCreateBox = GameObject.Find("CreateBox/EffectCreateBox").GetComponent<EffectCreateBox>();
    m_effectCreateBox.Initialize();

    m_spawner = GameObject.Find("Spawner").GetComponent<Spawner>();
    m_spawnObject = new List<EnemyBase>();

    // The instances already exist in the scene, so the loaded prefab entries are released.
    TMonoSingleton<ResourceManager>.Instance.RemoveResource("Prefabs/GameScene/Spawner");
    TMonoSingleton<ResourceManager>.Instance.RemoveResource("Prefabs/GameScene/CreateBox");

    TMonoSingleton<ResourceManager>.Instance.RemoveResource("Boss/BossBase");

    Resources.UnloadUnusedAssets();
    GC.Collect();

    m_isLoaded = true;
  }

  void Update()
  {
    if(!m_isGaming)
    {
      return;
    }

    // Bomb and pause freeze both timers completely, unlike slow, which only holds the game timer.
    if(m_isBomb)
    {
      return;
    }

    if(m_isPause)
    {
      return;
    }

    // 슬로우 상태이면 현재 소요 시간이 줄어들지 않는다.
    if (GameManager.Instance.IsBossBattle())
    {
      
        // The boss timer only advances while the tutorial state is kInvalid, so tutorial steps are
        // not counted toward the boss clear time.
        if((TutorialState.kInvalid) == TMonoSingleton<TutorialManager>.Instance.CurrentTutorialState)
      {
        m_bossTimer += Time.deltaTime;
      }
    }
    else
    {
      if(!m_isSlow)
      {
        m_gameTimer -= Time.deltaTime;
      }
    }
    // The display is refreshed on every running frame, also during boss battles when the game
    // timer is not moving.
    TMonoSingleton<UIManager>.Instance.uiGame.GetUITimer.UpdateRemainedTime(m_gameTimer);

    if (m_gameTimer <= 0)
    {
      // A boss in the idle state means no fight is under way, so time over applies. Any other
      // state, kLose included, returns and keeps the run going.
      if(null != m_boss)
      {
        if(BossState.kIdle   != m_boss.StateController.CurrentState &&
            BossState.kLose != m_boss.StateController.CurrentState)
        {
          return;
        }
        else if(BossState.kLose == m_boss.StateController.CurrentState)
        {
          return;
        }
        else
        {
          m_character.SetDeadType(DeadType.kTimeOver);
          m_character.StateController.ChangeState(CharacterState.kLose, false);
          m_isGaming = false;
        }
      }
      else
      {
        m_character.SetDeadType(DeadType.kTimeOver);
        m_character.StateController.ChangeState(CharacterState.kLose, false);
        m_isGaming = false;
      }
    }
  }

  public void StartGame()
  {
    gameObject.SetActive(true);

    // Max time is the stamina stat plus timeUpValue when the stamina boost is used. For example,
    // stamina 60 with a boost worth 10 starts the timer at 60 + 1 × 10 = 70.
    m_gameMaxTime = GameStatManager.Instance.StaminaBonus + ((BoostManager.Instance.GetBoostUse(BoostType.kStamina) ? 1 : 0) * DataManager.Instance.gameDataStorage.GetGameData(1).timeUpValue);
    m_gameTimer   = m_gameMaxTime;
    m_score       = 0;
    m_fishCount   = 0;
    m_bossCount   = 0;
    m_bonusGold   = 0;
    m_currentBossGold = 0;
    m_fbUserCount = 0;
    m_currentfbUserScore = 0;

    InitMissionCountDict();
    m_isComboFeverTime = false;

    m_inputSystem.InitContinuousComboCnt(true);
    m_fishEffectTimer.ClearEffectList();

    TMonoSingleton<UIManager>.Instance.uiGame.GetUITimer.InitTimer(m_gameTimer);
    TMonoSingleton<UIManager>.Instance.uiGame.SetScore(m_score);
    m_character.Initialize(1);

    // The run starts paused with input hidden; Resume or Continue must clear m_isPause before the
    // timers move.
    m_isPause = true;
    m_isBomb  = false;

    m_nextBossSpawnFishCount =  DataManager.Instance.gameStageDataStorage.GetStageData(GameManager.Instance.CurrentStage).bossSpawnFishCount;

    m_inputSystem.gameObject.SetActive(false);

    // Cleared before refilling because initSpecialFishCount uses Dictionary.Add, which throws on
    // an existing key.
    m_specialFishCountDict.Clear();

    initSpecialFishCount();

    m_inputSystem.ResetDirection();

    TMonoSingleton<TutorialManager>.Instance.StartTutorialPhase(TutorialState.KSliceInGamePlay);
    TMonoSingleton<TutorialManager>.Instance.StartTutorialPhase(TutorialState.kSlice);
  }

	/// <summary>
	/// Hides effects, boss UI and the boss, and deactivates every spawned enemy. Unlike StopGame,
	/// it leaves this object active and the character state unchanged.
	/// </summary>
	public void DisabledGame(bool _isBossAct)
	{
		m_effectCreateBox.AllObjectDisable();
		m_character.DisabledAllEffect();
		TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.Close();
		TMonoSingleton<UIManager>.Instance.uiEffect.DisableAll(_isBossAct);

		ClearBoss();
		RemoveAllSpawnObject();

		m_isGaming = false;
	}

	/// <summary>
	/// Also returns the character to idle and deactivates this object; it needs onLoaded to have
	/// run, since it uses the effect box and spawn list.
	/// </summary>
	public void StopGame()
	{
		m_isGaming = false;

		m_effectCreateBox.AllObjectDisable();

		m_character.StateController.ChangeState(CharacterState.kIdle, false);

		m_character.DisabledAllEffect();

		gameObject.SetActive(false);

		ClearBoss();

		RemoveAllSpawnObject();
	}

	public void EndGame(bool _isBossAct = false)
	{
		m_isGaming = false;

		DisabledGame(_isBossAct);
	}

	/// <summary>
	/// Applies slow physics to every tracked enemy. On leaving slow, the background only resumes
	/// outside boss battles. m_isSlow is what makes Update hold the game timer.
	/// </summary>
	public void SetSlow(bool _isSlow)
  {
    foreach (var item in m_spawnObject)
    {
      item.SetPhysicalData(_isSlow);
    }

    // 슬로우 상태 시간이 멈추도록 한다.
    if (_isSlow)
    {
      GameManager.Instance.BgController.PauseBackGroundAni();
    }
    else
    {
      if (!GameManager.Instance.IsBossBattle())
      {
        GameManager.Instance.BgController.ResumeBackGroundAni();
      }
    }

    m_isSlow = _isSlow;
  }

  /// <summary>
  /// Gives each enemy that is still rising and not slashed a fresh upward velocity aimed at one and
  /// a half times the screen-top height, capped at 14.
  /// </summary>
  public void EndSlowAction()
  {
    Vector3 worldSize = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
    
    foreach (var item in m_spawnObject)
    {
      if(0 < item.GetRigidbody.velocity.y && !item.GetSlashed())
      {        
        // worldSize.y is the world y of the screen's top edge. With the top at 5 and a fish at -2,
        // this gives 7.5 - (-2) = 9.5 as the new y velocity.
        float jumpForceY = (worldSize.y * 1.5f) - item.transform.position.y;

        if(14 < jumpForceY)
        {
          jumpForceY = 14;
        }
        
        item.GetRigidbody.velocity = new Vector2(item.GetRigidbody.velocity.x, jumpForceY);
      }
    }
  }

  public void IncreaseFishCount()
  {
    // Each increment re-checks the clear condition; the IsBossBattle guard stops a boss stage from
    // starting while one is already running.
    ++m_fishCount;

    // 일정 숫자가 넘으면 게이지 차서 보스전.
    if (GameManager.Instance.IsStageClear(m_fishCount) &&
        !GameManager.Instance.IsBossBattle())
    {
      TMonoSingleton<TutorialManager>.Instance.StartTutorialPhase(TutorialState.kBoss);


      // 스테이지 보스의 종류에 따라서 보스를 변경시켜준다. 

      GameManager.Instance.StartBossStage();
    }
  }

  /// <summary>
  /// The boss timer counts up, so these ten seconds push toward fewer stars in
  /// GetBossClearBonusTime.
  /// </summary>
  public void HitBossAttackIncreaseTime()
  {
    if (GameManager.Instance.IsBossBattle())
    {
      m_bossTimer += 10.0f;
    }
  }

  public void IncreaseBossCount()
  {
    ++m_bossCount;
  }

  /// <summary>
  /// With the double buff the score counts twice, so 50 adds 100. The Score mission stores the
  /// running total, not the increment.
  /// </summary>
  public void AddScore(int _score)
  {
    int totalScore = _score;

    if(TMonoSingleton<BuffManager>.Instance.isBuffExist(BuffType.kDouble))
    {
      totalScore += _score;

      m_effectCreateBox.PopDoubleText();
    }

    m_score += totalScore;
    TMonoSingleton<UIManager>.Instance.uiGame.UpdateScore(m_score);

    GameManager.Instance.gameWorld.MissionCountDict[MissionType.Score] = m_score;
  }

  /// <summary>
  /// Unlike AddTime, this sets the timer directly, with no clamp to zero or to the maximum.
  /// </summary>
  public void SetGameTime(float time)
	{
		m_gameTimer = time;

		TMonoSingleton<UIManager>.Instance.uiGame.GetUITimer.ReSetImgBar();

		TMonoSingleton<UIManager>.Instance.uiGame.GetUITimer.EffectTime(time);
		TMonoSingleton<UIManager>.Instance.uiGame.GetUITimer.UpdateRemainedTime(m_gameTimer);
	}

  /// <summary>
  /// Clamps the result to between zero and the max time. A negative remaining time is first raised
  /// to zero, so the added time is not spent on the deficit. For example, timer 8, max 70 and +5
  /// give 13.
  /// </summary>
  public void AddTime(float time)
  {
    if(0 >= m_gameTimer)
    {
      m_gameTimer = 0.0f;
    }

    float prevTime = m_gameTimer;

    m_gameTimer += time;

    if(m_gameTimer >= m_gameMaxTime)
    {
      m_gameTimer = m_gameMaxTime;
    }
    else if(0 >= m_gameTimer)
    {
      m_gameTimer = 0.0f;
    }

    // Crossing 10 seconds upward outside a boss battle swaps the alert music back to the in-game
    // music.
    if(10.0f <= m_gameTimer && 10.0f > prevTime && !GameManager.Instance.IsBossBattle())
    {
      TMonoSingleton<SoundManager>.Instance.StopSound(SoundType.kBgmAlert);
      TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kBgmInGame, true);
      TMonoSingleton<UIManager>.Instance.uiGame.GetUITimer.ReSetImgBar();
    }

    TMonoSingleton<UIManager>.Instance.uiGame.GetUITimer.EffectTime(time);
    TMonoSingleton<UIManager>.Instance.uiGame.GetUITimer.UpdateRemainedTime(m_gameTimer);

  }

  /// <summary>
  /// The bonus shrinks as the boss timer grows and stops shrinking at 60 seconds. addScore 100,
  /// addTime 30, constant 2 and timer 20 give 100 + (30 - 20) × 2 = 120, while a timer of 75 is
  /// treated as 60, giving 100 + (30 - 60) × 2 = 40.
  /// </summary>
  public float GetBossClearBonusScore()
  {
    float addScore = 0;
    
    var bossData   = DataManager.Instance.bossDataStorage.GetBossData(GameManager.Instance.GetBossID());

    if(60.0f > m_bossTimer)
    {
      addScore = bossData.addScore + ((bossData.addTime - m_bossTimer) * bossData.bonusScoreConstant);
    }
    else
    {
      addScore = bossData.addScore + ((bossData.addTime - 60.0f) * bossData.bonusScoreConstant);
    }

    return addScore;
  }

  /// <summary>
  /// Also sets the star value, so call it before reading CurrentbossStarValue. At or under
  /// bossBestTime it gives 3 stars and the full addTime, at or under bossBaseTime 2 stars and half,
  /// otherwise 1 star and a third; with addTime 30 that is 30, 15 or 10.
  /// </summary>
  public float GetBossClearBonusTime()
  {
    float addTime = 0.0f;
    var bossData = DataManager.Instance.bossDataStorage.GetBossData(GameManager.Instance.GetBossID());

    if(bossData.bossBestTime >= m_bossTimer)
    {
      addTime = bossData.addTime;
      m_currentBossStarValue = 3;
    }
    else if(bossData.bossBaseTime >= m_bossTimer)
    {
      addTime = bossData.addTime / 2.0f;
      m_currentBossStarValue = 2;
    }
    else
    {
      addTime = bossData.addTime / 3.0f;
      m_currentBossStarValue = 1;
    }

    return addTime;
  }

  /// <summary>
  /// Deactivates the tracked enemies rather than destroying them, then forgets all of them.
  /// </summary>
  public void RemoveAllSpawnObject()
  {
    foreach (var item in m_spawnObject)
    {
      item.gameObject.SetActive(false);
    }
    m_spawnObject.Clear();
  }

  public void RemoveSpawnObject(EnemyBase remove)
  {
    remove.gameObject.SetActive(false);
    m_spawnObject.Remove(remove);
  }

  /// <summary>
  /// Every spawned enemy is also tracked, so slow, cleanup and type checks include it; the returned
  /// list is the one the spawner produced.
  /// </summary>
  public List<EnemyBase> Spawn(SpawnType type, int count = 1)
  {
    var spawnList =  m_spawner.Spawn(type, count);

    m_spawnObject.AddRange(spawnList);

    return spawnList;
  }

  /// <summary>
  /// True when at least one tracked enemy reports this spawn type.
  /// </summary>
  public bool IsSpawnTypeExists(SpawnType type)
  {
     return null != m_spawnObject.Find(x => (x.GetSpawnType() == type) );
  }

  public Boss SpawnBoss(int modelId)
  {
    if(m_isGameFirstLoad)
    {
      m_isGameFirstLoad = false;                 
    }
    else
    {
      m_spawner.SetModelBoss(modelId);
    }

    // The stored boss is what Update, ClearBoss and GetCurrentBoss read.
    m_boss = m_spawner.SpawnBoss(modelId);

    return m_boss;
  }

  public Boss GetCurrentBoss()
  {
    return m_boss;
  }

  public void SetBossBonusValue(int bossId)
  {
    m_bossGoldProb    = DataManager.Instance.BossModelDataStorage.BossModelDataPack[bossId].CoinProb;
    // The attack damage factor is truncated to int. With AttackDamage 1.25 the factor is 12, so a
    // CoinMin of 5 becomes 60; GetBossBonus later divides by ten.
    m_bossGoldMin     = DataManager.Instance.BossModelDataStorage.BossModelDataPack[bossId].CoinMin * (int)(GameStatManager.Instance.AttackDamage * 10);
    m_bossGoldMax     = DataManager.Instance.BossModelDataStorage.BossModelDataPack[bossId].CoinMax * (int)(GameStatManager.Instance.AttackDamage * 10);
    m_bossClearGold   = DataManager.Instance.BossModelDataStorage.BossModelDataPack[bossId].Coin;

    if(m_isGameFirstLoad)
    {
      m_spawner.SetModelBoss(bossId);
    }
  }

  public void GetBossBonus()
  {
    // Integer Random.Range excludes its maximum, so the roll is 0 to 99 and a prob of 30 pays 30%
    // of the time. A stored min of 60 and max of 120 pays round(60..119 × 0.1), which is 6 to 12.
    if(UnityEngine.Random.Range(0, 100) < m_bossGoldProb)
    {
      int addGold = Mathf.RoundToInt(UnityEngine.Random.Range(m_bossGoldMin, m_bossGoldMax) * 0.1f);

      TMonoSingleton<UIManager>.Instance.uiEffect.BossCoinEffect(GameManager.Instance.gameWorld.GetInputSystem.currentDirection, addGold);
      addBonusGold(addGold);
    }
  }

  /// <summary>
  /// Hides the boss and its animator object and resets its order, then drops the reference so
  /// Update treats the run as having no boss.
  /// </summary>
  public void ClearBoss()
  {
    if(null != m_boss)
    {
     m_boss.BossAnimator.gameObject.SetActive(false);
     m_boss.gameObject.SetActive(false);
     m_boss.ResetBossOrder();
    }
    m_boss = null;
  }

  public void Pause()
  {
    m_isPause = true;
  }

  public void Resume()
  {
    m_isPause = false;
  }

  /// <summary>
  /// Clears the bomb and combo fever flags as well as pause; apart from a new StartGame, this is
  /// where the freeze set by Bomb is lifted.
  /// </summary>
  public void Continue()
  {
    m_isPause          = false;
    m_isBomb           = false;
    m_isComboFeverTime = false;
  }

  public void Bomb()
  {
    m_isBomb = true;
  }

  public void EnableComboFeverTime()
  {
    m_isComboFeverTime = true;
  }

  public void DisableComboFeverTime()
  {
    // Fever stays on for three more seconds through a coroutine, while Continue clears it at once.
    StartCoroutine(STSUtility.SleepEndEvent(()=> { m_isComboFeverTime = false; }, 3f));
  }

  void initSpecialFishCount()
  {
    m_specialFishCountDict.Add(AchievementType.kTotalSalmon, 0);
    m_specialFishCountDict.Add(AchievementType.kBomb, 0);
    m_specialFishCountDict.Add(AchievementType.kCatFish, 0);
    m_specialFishCountDict.Add(AchievementType.kBottle, 0);
    m_specialFishCountDict.Add(AchievementType.kGoldSalmon, 0);
    m_specialFishCountDict.Add(AchievementType.kUnagi, 0);
    m_specialFishCountDict.Add(AchievementType.kTurtle, 0);
  }

  /// <summary>
  /// Rebuilt from every value of MissionType, so each enum member gets a counter. AddScore,
  /// addBonusGold and Claw write into it by key.
  /// </summary>
  public void InitMissionCountDict()
  {
    m_MissionCountDict.Clear();
    foreach (MissionType item in Enum.GetValues(typeof(MissionType)))
    {
      m_MissionCountDict.Add(item, 0);
    }
  }

  public void SetInitCurrentBossGold()
  {
    m_currentBossGold = 0;
  }

  /// <summary>
  /// Gold goes to both the run total and the current boss tally, and the Coin mission mirrors the
  /// run total.
  /// </summary>
  public void addBonusGold(int gold)
  {
    m_bonusGold      += gold;
    m_currentBossGold += gold;

    GameManager.Instance.gameWorld.MissionCountDict[MissionType.Coin] = m_bonusGold;
  }

  /// <summary>
  /// Adds the fixed clear gold, then returns and zeroes the boss tally. With 12 gold from hits plus
  /// 50 clear gold it returns 62, while the run total keeps growing.
  /// </summary>
  public int GetClearBossGold()
  {
    addBonusGold(m_bossClearGold);

    int getGold = m_currentBossGold;
    m_currentBossGold     = 0;

    return getGold; 
  }
}

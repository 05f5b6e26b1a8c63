/*
 * Runs one boss encounter through a state controller with one processor per BossState, ticked only
 * while the game is running. Calls go FirstInit once, then SetModel to pick and dress the boss
 * art, then Initialize to load HP and attack power for the current boss id and enter the appear
 * state. While idle, each hit from DoEffect runs the hit callback, counts a combo, shows a combo
 * popup and lowers HP. At zero HP or below, mission counters rise and the state becomes kLose. For
 * model 1000, falling HP also reveals random scar sprites.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class Boss : MonoBehaviour, IEffect
{
    // Common Setting Values
    TStateController<BossState> m_stateController;
    /// <summary>
    /// The last hand chosen by GetHand; FirstInit and SetModel reset it to kInvalid.
    /// </summary>
    BossHandState m_currentHand;

    //Boss HP Value Setting
    private float m_bossHP;
    private float m_bossMaxHp;

    //Boss Hit Effect sSetting
    private GameObject m_hitObj;
    private BossEffect m_bossEffect;
    private VoidCallback m_HitCallback;
    private bool m_isInitialize = false;
    private float m_attackPower;

    /// <summary>
    /// Consecutive hits since a non-null hit callback was last set; it feeds the combo popup and
    /// the BossCombo mission record.
    /// </summary>
    private int m_hitComboCount;

    GameObject m_bossImg;
    Sprite m_hatSprite;
    Sprite m_sungleSprite;
    Sprite m_bodySprite;

    string m_bossName;

    Animator m_animator;
    int m_bossFaceIcon;

    private BossAppearProcessor m_BossAppearState;

    private int m_bossModelId;


    List<int> m_bossModelOrderList;

    public TStateController<BossState> StateController
    {
        get
        {
            return m_stateController;
        }
    }

    public BossHandState CurrentHand
    {
        get
        {
            return m_currentHand;
        }
        set
        {
            m_currentHand = value;
        }
    }

    List<GameObject> m_scarList;

    public float GetBossHP
    {
        get { return m_bossHP; }
    }
    public GameObject GetHitObj
    {
        get { return m_hitObj; }
    }
    public BossEffect GetBossEffect
    {
        get { return m_bossEffect; }
    }

    /// <summary>
    /// Assigning a non-null callback restarts the combo count; assigning null leaves the count as
    /// it is.
    /// </summary>
    public VoidCallback SetHitCallback
    {
        set
        {   
            if(value != null)
                m_hitComboCount =0;

            m_HitCallback = value;
        }
    }

    public bool IsInitialize
    {
        get { return m_isInitialize;}
    }

    public float AttackPower
    {
        get { return m_attackPower;}
    }

    public Animator BossAnimator
    {
        get { return m_animator; }
    }

    public int BossFaceIcon
    {
        get { return m_bossFaceIcon;}
    }

    public int GetBossAppearProcessorTimeIndex
    {
        get { return m_BossAppearState.GetTimeIndex; }
    }

    public int BossModelId
    {
        get { return m_bossModelId; }
    }    

    /// <summary>
    /// Scar thresholds are HP fractions: the first scar appears at 80% HP and each later one 20
    /// points lower, drawn from seven scar objects.
    /// </summary>
    private const float m_kScarInitValue = 0.8f;
    private float m_scarValue;
    private const float m_kScarStepValue = 0.2f;
    private const int m_kScarMax = 7;


    SpriteRenderer[] m_childSpriteRenderers;
    public SpriteRenderer[] ChildSpriteRenderers
    {
        get { return m_childSpriteRenderers;}
    }
    /// <summary>
    /// Creates the hit object reference, the effect helper and the state controller; it must run
    /// before SetModel, which uses the controller and the scar list.
    /// </summary>
    public void FirstInit()
    {
        m_hitObj = transform.Find("hit").gameObject;
        m_bossEffect = new BossEffect(this);

        m_stateController = new TStateController<BossState>();

        m_BossAppearState = new BossAppearProcessor(this);
        m_stateController.AddState(BossState.kAppear, m_BossAppearState);
        m_stateController.AddState(BossState.kInvalid, new BossInvaildProcessor(this));
        m_stateController.AddState(BossState.kIdle, new BossIdleProcessor(this));
        m_stateController.AddState(BossState.kReady, new BossReadyProcessor(this));
        m_stateController.AddState(BossState.kAttack, new BossAttackProcessor(this));
        m_stateController.AddState(BossState.kAttackMiss, new BossAttackMissProcessor(this));
        m_stateController.AddState(BossState.kWin, new BossWinProcessor(this));
        m_stateController.AddState(BossState.kLose, new BossLoseProcessor(this));

        m_stateController.ChangeState(BossState.kInvalid, false);
        m_currentHand = BossHandState.kInvalid;

        m_bossModelId =0;
        m_scarList = new List<GameObject>();
    }

    void Update()
    {
        if (TMonoSingleton<GameManager>.Instance.IsGaming)
            m_stateController.Update(Time.deltaTime);
    }

    public void SetModel(int id)
    {
        m_isInitialize =false;
        BossModelData modelData = TMonoSingleton<DataManager>.Instance.BossModelDataStorage.BossModelDataPack[id];
        m_bossModelId = modelData.Model;
        
        // Model 1000 takes its art name from UserBossManager's current user boss model id, uses
        // face icon 0 and sets the first scar threshold. Other models use "Boss" plus the
        // two-digit model id.
        if(m_bossModelId == 1000)
        {
            m_bossName = "Boss" + TMonoSingleton<UserBossManager>.Instance.CurrentUserBossModelId;
            m_bossFaceIcon = 0;
            m_scarValue = m_kScarInitValue;
        }
        else
        {
            m_bossName = "Boss" + m_bossModelId.ToString("00");
            m_bossFaceIcon = modelData.FaceSpriteId;
        }

        m_bossImg = transform.Find(m_bossName).gameObject;

        // Each accessory slot gets a sprite chosen by RandomUtil's weighted draw from the model's
        // list and loaded from the Boss resource folder. The sprites are read back so CheckMission
        // can count which slots were filled.
        m_bossImg.transform.Find("Head/AccHat/Item").GetComponent<SpriteRenderer>().sprite
            = TMonoSingleton<ResourceManager>.Instance.Load<Sprite>("Boss/"+ RandomUtil<string>.GenerateProbResult(modelData.HatList));

        m_bossImg.transform.Find("Head/AccSungle/Item").GetComponent<SpriteRenderer>().sprite
            = TMonoSingleton<ResourceManager>.Instance.Load<Sprite>("Boss/"+ RandomUtil<string>.GenerateProbResult(modelData.GlassesList));

        m_bossImg.transform.Find("boss00_body00/AccBody/Item").GetComponent<SpriteRenderer>().sprite
            = TMonoSingleton<ResourceManager>.Instance.Load<Sprite>("Boss/"+ RandomUtil<string>.GenerateProbResult(modelData.AccList));
        
        m_hatSprite = m_bossImg.transform.Find("Head/AccHat/Item").GetComponent<SpriteRenderer>().sprite;
        m_sungleSprite = m_bossImg.transform.Find("Head/AccSungle/Item").GetComponent<SpriteRenderer>().sprite;
        m_bodySprite = m_bossImg.transform.Find("boss00_body00/AccBody/Item").GetComponent<SpriteRenderer>().sprite;

        if (m_bossModelId == 1000)
            setUserBossFaceImg();

    
        m_animator = m_bossImg.GetComponent<Animator>();
        // Both the image and its parent end up inactive. Switching them on first makes the image
        // active in the hierarchy once, which in Unity runs Awake on components that have not run
        // it yet.
        m_bossImg.transform.parent.gameObject.SetActive(true);
        m_bossImg.SetActive(true);
        m_bossImg.transform.parent.gameObject.SetActive(false);
        m_bossImg.SetActive(false);

        m_childSpriteRenderers = m_bossImg.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        m_stateController.ChangeState(BossState.kInvalid, false);
        m_currentHand = BossHandState.kInvalid;    
        

    }

    void setUserBossFaceImg()
    {
        // The list is cleared first so that calling SetModel again does not add a second set of
        // scar objects.
        m_scarList.Clear();
        Sprite[] userBossFaceSprite = TMonoSingleton<UserBossManager>.Instance.GetUserBossHalfFace(100);

        SpriteRenderer[] imgs = new SpriteRenderer[2];

        // When no face sprites are returned, both face renderers keep their current sprites.
        if (userBossFaceSprite != null)
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                imgs[i] = m_bossImg.transform.Find("Head/myboss_facedummy0" + i + "/faceSprite").GetComponent<SpriteRenderer>();
                imgs[i].sprite = userBossFaceSprite[i];
            }
        }


        for (int i = 0; i < m_kScarMax; i++)
        {
            m_scarList.Add(m_bossImg.transform.Find("Head/scar/scar" + i.ToString("00")).gameObject);
            m_scarList[i].SetActive(false);
        }
    }

    public void ActiveBossScarImg()
    {
        // Retries random indices until one lands on a hidden scar, so each call reveals one new
        // scar.
        int index = UnityEngine.Random.Range(0, m_kScarMax);
        while (m_scarList[index].activeSelf)
        {
            index =  UnityEngine.Random.Range(0, m_kScarMax);
        }

            m_scarList[index].SetActive(true);
    }

    public void Initialize()
    {
        // The boss is at zero scale when the appear state begins.
        transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        m_bossHP =TMonoSingleton<DataManager>.Instance.bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).bossHP;
        m_attackPower = TMonoSingleton<DataManager>.Instance.bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).attackPower;
        TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.SetBossHP = m_bossHP;
        // Max HP is kept so DecreaseHP can compare the remaining fraction with the scar threshold.
        m_bossMaxHp = m_bossHP;
        TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.UpdateBossHP(0.0f);

        m_hitObj.SetActive(false);
        m_HitCallback = null;
        m_BossAppearState.Begin();
        m_stateController.ChangeState(BossState.kAppear, false);


        m_isInitialize = true;

        m_hitComboCount =0;

    }

    public void Disable()
    {
        // Does nothing unless Initialize has run since the last Disable, so a second call returns
        // at once.
        if (!m_isInitialize)
            return;

        m_bossImg.SetActive(false);

        m_bossEffect.DisableAllEffect();
        StateController.ChangeState(BossState.kInvalid, false);
        HitAct(false);

        gameObject.SetActive(false);
        m_isInitialize = false;
    }

    public BossHandState GetHand()
    {
        // During the boss tutorial the hand is forced instead of drawn: left for the one-hand step
        // and both hands for the two-hand step.
        if (TMonoSingleton<TutorialManager>.Instance.CurrentTutorialState == TutorialState.kBoss)
        {
            TutorialBoss tb = (TutorialBoss)TMonoSingleton<TutorialManager>.Instance.TutorialStage[TutorialState.kBoss];

            if (tb.GetTutorialBossState == TutorialBossState.kTryOneHandAttackAvoide)
            {
                m_currentHand = BossHandState.kLeft;
                return m_currentHand;
            }
            else if (tb.GetTutorialBossState == TutorialBossState.kTryTwoHandsAttackAvoide)
            {
                m_currentHand = BossHandState.kTwoHand;
                return m_currentHand;
            }
        }

        // Weighted draw: with punch weights [2, 3, 5] the sum is 10 and the roll is 0–9. A roll of
        // 4 passes the first bucket (acc 2) and falls in the second (acc 5), giving index 1, which
        // is parsed as the BossHandState with that numeric value. If no bucket matches, as when
        // all weights are zero, the previous hand is returned.
        int[] punchProps = TMonoSingleton<DataManager>.Instance.bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).punch;
        int sum = 0;
        for (int i = 0; i < punchProps.Length; ++i)
        {
            sum += punchProps[i];
        }
        int randResult = UnityEngine.Random.Range(0, sum);

        int acc = 0;

        for (int i = 0; i < punchProps.Length; ++i)
        {
            acc += punchProps[i];

            if (randResult < acc)
            {
                m_currentHand = (BossHandState)Enum.Parse(typeof(BossHandState), i.ToString());
                break;
            }
        }

        return m_currentHand;
    }

    public void SetBossImgActive(bool _isAct)
    {
        m_bossImg.SetActive(_isAct);
    }
    public void HitAct(bool isAct)
    {
        m_hitObj.SetActive(isAct);
    }

	public void DecreaseHP()
	{
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxBossHit,false);
		// Damage per hit comes from GameStatManager, and HP may go below zero.
		m_bossHP -=TMonoSingleton<GameStatManager>.Instance.AttackDamage;
		TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.UpdateBossHP(m_bossHP);

        if (TMonoSingleton<GameManager>.Instance.IsCurrentUserBoss)
        {
            // Example: max HP 100 hit down to 75 gives 0.75 ≤ 0.8, so one scar shows and the
            // threshold drops to 0.6. A single hit reveals at most one scar, even if it crosses
            // several thresholds.
            if (m_bossHP/ m_bossMaxHp <= m_scarValue)
            {
                m_scarValue -= m_kScarStepValue;
                TMonoSingleton<GameManager>.Instance.GetCurrentBoss().ActiveBossScarImg();
            }
        }

        if (m_bossHP<=0)
        {
            CheckMission();
            m_stateController.ChangeState(BossState.kLose, false);
        }
	}

    private void CheckMission()
    {
        // The boss name must match a MissionType member, e.g. "Boss03" for model 3, or Enum.Parse
        // throws.
        MissionType missionType = (MissionType)Enum.Parse(typeof(MissionType),m_bossName);
        TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[missionType]++;
        TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[MissionType.Boss] ++;
        // Accessory missions count only slots whose loaded sprite was not null.
        if(m_hatSprite != null)
            TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[MissionType.BossAccHat] ++;
        if(m_sungleSprite != null)
            TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[MissionType.BossAccSungle] ++;
        if(m_bodySprite != null)
            TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[MissionType.BossAccBody] ++;
    }

    public void DoEffect(Collider2D collider)
    {
        // Hits count only in the idle state while the game runs, and the hit callback must be set
        // by then because it is invoked without a check.
        if (m_stateController.CurrentState == BossState.kIdle && TMonoSingleton<GameManager>.Instance.IsGaming)
        {
            m_HitCallback();
            ++m_hitComboCount;

            if(m_hitComboCount > TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[MissionType.BossCombo])
                TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[MissionType.BossCombo] = m_hitComboCount;

            // The popup sits at x -0.38 for two-digit combos and at -0.2 otherwise.
            if(m_hitComboCount<10)
                TMonoSingleton<GameManager>.Instance.gameWorld.GetEffectCreateBox.SetEffectPosition(new Vector3(-0.2f,1.7f,0));
            else if(m_hitComboCount<100)
                TMonoSingleton<GameManager>.Instance.gameWorld.GetEffectCreateBox.SetEffectPosition(new Vector3(-0.38f,1.7f,0));
            else
                TMonoSingleton<GameManager>.Instance.gameWorld.GetEffectCreateBox.SetEffectPosition(new Vector3(-0.2f,1.7f,0));

            TMonoSingleton<GameManager>.Instance.gameWorld.GetEffectCreateBox.PopTextComboEffect(m_hitComboCount);
            DecreaseHP();
        }    
    }

    public void SetBossOrderList(List<int> bossOrderList)
    {
        m_bossModelOrderList = bossOrderList;
    }

    /// <summary>
    /// Assigns sorting orders by index to every renderer under the animator object, in
    /// GetComponentsInChildren order, so the list needs at least as many entries as there are
    /// renderers. A null or empty list leaves the orders unchanged.
    /// </summary>
    public void ResetBossOrder()
    {
        if (m_bossModelOrderList == null || m_bossModelOrderList.Count == 0)
            return;
        SpriteRenderer[] spriteRenderers = m_animator.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingOrder = m_bossModelOrderList[i];
        }
    }
    
    private void enableHit()
    {

    }
}

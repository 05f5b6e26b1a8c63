/*
 * Runs one tutorial stage at a time. StartTutorialPhase skips any stage already recorded as
 * cleared by UserManager. On first use it builds the stage table and guide objects, then restarts
 * the requested stage and makes it current. Update ticks that stage every frame until Clear or
 * Reset sets the state back to kInvalid.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : PelbeLor.Library.Unity.TMonoSingleton<TutorialManager>
{
    /// <summary>
    /// Filled only by load, so it stays empty until the first StartTutorialPhase that passes the
    /// cleared check; indexing it with a state that has no entry throws KeyNotFoundException.
    /// </summary>
    private Dictionary<TutorialState, ITutorial> m_tutorialStage;
    /// <summary>
    /// kInvalid means no stage is running; Update and IsOnTutorial both test against it.
    /// </summary>
    private TutorialState m_currentTutorialState;
    private GameObject m_bossAttack;
    private GameObject m_guideArrow;
    private GameObject m_guideFinger;
    private GameObject m_bossOneHand;
    private GameObject m_bossTwoHands;

    /// <summary>
    /// Set at the end of load, so loading happens once, and Reset does nothing before then because
    /// the guide objects are still null.
    /// </summary>
    private bool m_isLoaded;
    private bool m_currentTutorialInputActive;

    public Dictionary<TutorialState, ITutorial> TutorialStage
    {
        get
        {
            return m_tutorialStage;
        }
    }

    public TutorialState CurrentTutorialState
    {
        get
        {
            return m_currentTutorialState;
        }
        set
        {
            m_currentTutorialState = value;
        }
    }

    public GameObject BossAttack
    {
        get
        {
            return m_bossAttack;
        }
    }

    public GameObject GuideArrow
    {
        get
        {
            return m_guideArrow;
        }
    }

    public GameObject GuideFinger
    {
        get
        {
            return m_guideFinger;
        }
    }

    public GameObject BossOneHand
    {
        get
        {
            return m_bossOneHand;
        }
    }

    public GameObject BossTwoHands
    {
        get
        {
            return m_bossTwoHands;
        }
    }

    public bool CurrentTutorialInputActive
    {
        get
        {
            return m_currentTutorialInputActive;
        }
        set
        {
            m_currentTutorialInputActive = value;
        }
    }

    public override void Initialize()
    {
        // Stages are not registered here; load adds them on demand.
        m_tutorialStage = new Dictionary<TutorialState, ITutorial>();
        m_currentTutorialState = TutorialState.kInvalid;
    }

    /// <summary>
    /// Must run only once, since a second Add of the same key would throw ArgumentException;
    /// StartTutorialPhase guards this with m_isLoaded.
    /// </summary>
    private void load()
    {
        // load objects used in tutorial
        m_tutorialStage.Add(TutorialState.kSlice, new TutorialSlice());
        m_tutorialStage.Add(TutorialState.kBoss, new TutorialBoss());
        m_tutorialStage.Add(TutorialState.KSliceInGamePlay, new TutorialSliceInGamePlay());

        m_currentTutorialState = TutorialState.kInvalid;

        m_guideArrow = Instantiate(PelbeLor.Library.ResourceManager.Instance.Load<GameObject>("Prefabs/Tutorial/TutorialGuideArrow"));
        m_guideArrow.transform.SetParent(this.transform);

        m_guideFinger = Instantiate(PelbeLor.Library.ResourceManager.Instance.Load<GameObject>("Prefabs/Tutorial/TutorialGuideFinger"));
        m_guideFinger.transform.SetParent(this.transform);

        m_bossAttack = Instantiate(PelbeLor.Library.ResourceManager.Instance.Load<GameObject>("Prefabs/Tutorial/TutorialBossAtrtack"));
        m_bossAttack.transform.SetParent(this.transform);

        m_bossOneHand = Instantiate(PelbeLor.Library.ResourceManager.Instance.Load<GameObject>("Prefabs/Tutorial/TutorialOneHandAttackAvoide"));
        m_bossOneHand.transform.SetParent(this.transform);

        m_bossTwoHands = Instantiate(PelbeLor.Library.ResourceManager.Instance.Load<GameObject>("Prefabs/Tutorial/TutorialTwoHandsAttackAvoide"));
        m_bossTwoHands.transform.SetParent(this.transform);

        // Everything starts hidden, so a stage shows only the objects it needs.
        m_bossAttack.SetActive(false);
        m_guideArrow.SetActive(false);
        m_guideFinger.SetActive(false);
        m_bossOneHand.SetActive(false);
        m_bossTwoHands.SetActive(false);

        // Stage Initialize runs after the guide objects exist and are hidden.
        foreach (KeyValuePair<TutorialState, ITutorial> data in m_tutorialStage)
        {
            data.Value.Initialize();
        }

        CurrentTutorialInputActive = true;

        m_isLoaded = true;
    }

    public void ResetClearedTutorialStage()
    {
        // Emptying and saving the cleared list lets StartTutorialPhase start every stage again.
        UserManager.Instance.ClearedTutorialPhase.Clear();
        UserManager.Instance.SaveClearedTutorialPhase();
    }

    void Update()
    {
        if (TutorialState.kInvalid != m_currentTutorialState)
        {
            // Passes the frame's elapsed seconds to the current stage only.
            m_tutorialStage[m_currentTutorialState].Update(Time.deltaTime);
        }
    }

    public void Reset()
    {
        if (!m_isLoaded)
        {
            return;
        }

        m_bossAttack.SetActive(false);
        m_guideArrow.SetActive(false);
        m_guideFinger.SetActive(false);
        m_bossOneHand.SetActive(false);
        m_bossTwoHands.SetActive(false);

        // Every registered stage is restarted, not just the current one, before the state returns
        // to kInvalid.
        foreach (KeyValuePair<TutorialState, ITutorial> data in m_tutorialStage)
        {
            data.Value.ReStart();
        }

        CurrentTutorialInputActive = true;
        m_currentTutorialState = TutorialState.kInvalid;
    }

    public void StartTutorialPhase(TutorialState phase)
    {
        // A cleared phase returns before loading, leaving the current state untouched; for
        // example, if kSlice is in the list, StartTutorialPhase(kSlice) changes nothing.
        foreach (TutorialState stage in UserManager.Instance.ClearedTutorialPhase)
        {
            if (phase == stage)
            {
                return;
            }
        }

        if (!m_isLoaded)
        {
            load();
        }

        // Calling with kInvalid still loads but starts no stage.
        if (TutorialState.kInvalid != phase)
        {
            m_tutorialStage[phase].ReStart();
            m_currentTutorialState = phase;
        }
    }

    /// <summary>
    /// Stops ticking without hiding objects or restarting stages, unlike Reset.
    /// </summary>
    public void Clear()
    {
        m_currentTutorialState = TutorialState.kInvalid;
    }

    public bool IsOnTutorial()
    {
        return !(TutorialState.kInvalid == m_currentTutorialState);
    }

    
}

/*
 * Runs the boss entrance as a timed script of seven phases whose boundaries are fractions of the
 * boss's configured appear time. Begin reads that time and builds the boundary table and three
 * horizontal speeds. Each Update advances the phase index past at most one boundary and then acts
 * on the current phase. The boss slides in small from the tree, talks, and slides back. It then
 * re-enters at its original scale from a point set by the screen width and stops where it stood
 * when this processor was built. End removes the sorting-order offset applied during the phases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class BossAppearProcessor : IStateProcessor
{
    private float m_time;
    private float[] m_hitTime;
    private float[] m_speed;

    private int m_timeIndex;
    private int m_speedIndex;

    private bool m_isAppear;
    private int m_preModelId;

    private Boss      m_parent;
    private Animator      m_animator;
    private const string  m_kAppearAnimationString  = "boss00_out_left";
    private const string  m_kIdleAnimationString    = "boss00_idle";

	private List<int> m_initBossOrderList;
	private SpriteRenderer[] m_spriteRenderer;

	private Vector3 m_startAppearPos;
	private Vector3 m_startAppearStopPos;
	private Vector3 m_lastAppearPos;
	private Vector3 m_lastAppearStopPos;
	private Vector3 m_startAppearScale;
	private Vector3 m_lastAppearScale;
	private int 	m_startAppearOrder;
	private int 	m_lastAppearOrder;

    public BossAppearProcessor(Boss parent)
    {
        m_parent = parent;

		GameObject _GoBackground = GameObject.Find("NewBackground");
		Transform _TrBossTree = _GoBackground.transform.Find("Tree/Left");
		m_startAppearPos = (_TrBossTree.Find("03").position + _TrBossTree.Find("04").position) / 2;
		m_startAppearStopPos = m_startAppearPos;
		m_startAppearStopPos.x = _TrBossTree.Find("00").position.x;
		m_startAppearOrder = _TrBossTree.Find("01/Leaf").GetComponent<SpriteRenderer>().sortingOrder;

		m_lastAppearOrder = _TrBossTree.Find("05/Leaf").GetComponent<SpriteRenderer>().sortingOrder;
		Vector3 screenTopRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
		// The final stop point and scale are the boss's own transform at construction, so the
		// entrance ends where the boss was placed.
		m_lastAppearStopPos = m_parent.transform.position;

		m_lastAppearPos = m_lastAppearStopPos;
		// Example: with the screen's top-right corner at world x 5, re-entry starts at x -6.
		m_lastAppearPos.x = screenTopRight.x * -1 * 1.2f;

		m_startAppearScale = new Vector3 (0.3f, 0.3f, 0.3f);
		m_lastAppearScale = m_parent.transform.localScale;
	
		m_initBossOrderList = new List<int>();
		m_preModelId = 0;
    }

    public int GetTimeIndex
    {
        get { return m_timeIndex; }
    }
   public void Begin()
    {
        m_animator = m_parent.BossAnimator;
        m_spriteRenderer = m_parent.ChildSpriteRenderers;

        m_initBossOrderList.Clear();
		// Base orders are recorded before any offset is applied and stay index-aligned with
		// m_spriteRenderer, which setBossOrder relies on.
		for(int i=0;i< m_spriteRenderer.Length;i++)
        {
            m_initBossOrderList.Add(m_spriteRenderer[i].sortingOrder);
        }
        m_parent.SetBossOrderList(m_initBossOrderList);

        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxBossAppear, false);
        m_parent.SetBossImgActive(true);

        float _appearTime = TMonoSingleton<DataManager>.Instance.bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).appearTime;
        // With appearTime 10 the boundaries are 0.5, 6, 6.5, 7, 9, 9.5 and 11 seconds.
        m_hitTime = new float[7];
        m_hitTime[0] = _appearTime * 0.05f;
        m_hitTime[1] = _appearTime * 0.6f;
        m_hitTime[2] = _appearTime * 0.65f;
        m_hitTime[3] = _appearTime * 0.7f;
        m_hitTime[4] = _appearTime * 0.9f;
        m_hitTime[5] = _appearTime * 0.95f;
        m_hitTime[6] = _appearTime + 1f;

        m_speed = new float[3];
        // Speed 0 covers the start-to-stop distance in exactly phase 0; phase 3 has the same
        // length at the reversed speed, so the boss ends back at its start x. Speed 2 uses the
        // 0.65 to 0.7 gap, which equals phase 5's length, so re-entry lands on the final stop.
        // Example: start x 2, stop x 0 and appearTime 10 give speed 0 of -4 per second.
        m_speed[0] = (m_startAppearStopPos.x - m_startAppearPos.x) / m_hitTime[0];
        m_speed[1] = -1 * m_speed[0];
		m_speed[2] = (m_lastAppearStopPos.x - m_lastAppearPos.x) / (m_hitTime[3] - m_hitTime[2]); 

        m_time = 0;
        m_timeIndex = 0;
        m_speedIndex = 0;

        m_isAppear = false;
        m_animator.Play(m_kAppearAnimationString);
    }

   private IEnumerator startAnimation()
    {
        yield return new WaitForEndOfFrame();
    }

    public void Update(float dt)
    {
        // Clamping to the boundary drops the overshoot so the next phase is timed from it exactly;
        // only one boundary passes per frame, so each phase's case runs at least once.
        m_time += dt;
        if (m_time >= m_hitTime[m_timeIndex])
        {
            m_time = m_hitTime[m_timeIndex];
            m_timeIndex++;
        }

        update(dt);   
    }

    private void update(float _dt)
    { 
        // m_isAppear flips on the first frame of phases 0, 1, 3, 5 and 6, so each guarded block
        // runs once; this depends on the phases arriving in order.
        switch(m_timeIndex)
        {
        case 0:
            if(!m_isAppear)
            {
                m_isAppear = true;

				setBossOrder(m_startAppearOrder);
                m_preModelId = m_parent.BossModelId;

				m_parent.transform.position = m_startAppearPos;
				m_parent.transform.localScale = m_startAppearScale;
                m_animator.Play(m_kAppearAnimationString);
            }
			move(m_speed[m_speedIndex], _dt);
            break;
        case 1:
            if(m_isAppear)
            {
                TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossBar.Close();
				TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.Open(m_parent.BossFaceIcon);

                m_parent.GetBossEffect.SurpriseOpen();
                TMonoSingleton<GameManager>.Instance.gameWorld.character.GetCharacterEffect.CharacterEffectSetActive(CharacterEffectState.kSuprise, true);
                m_isAppear = false;
            }
            // The talk is requested on each frame of this phase after the surprise effect has gone
            // inactive.
            if(!m_parent.GetBossEffect.IsSurpriseOpen())
            {
                TMonoSingleton<UIManager>.Instance.uiGame.OpenBossTalk();
            }
            break;
        case 2:
            TMonoSingleton<UIManager>.Instance.uiGame.CloseBossTalk();
            break;
        case 3:
            if(!m_isAppear)
            {
                // Steps to speed 1 here and to speed 2 in phase 5.
                m_speedIndex++;
                m_isAppear = true;

                m_parent.transform.position = m_startAppearStopPos;
                m_animator.Play(m_kIdleAnimationString);
            }
            move(m_speed[m_speedIndex], _dt);
            break;
        case 4:
            break;
        case 5:
            if(m_isAppear)
            {
                m_speedIndex++;
                m_isAppear = false;

				setBossOrder(m_lastAppearOrder);

                m_parent.transform.position = m_lastAppearPos;
				m_parent.transform.localScale = m_lastAppearScale;
            }
            move(m_speed[m_speedIndex], _dt);
            break;
        case 6:
            if(!m_isAppear)
            {
                iTween.ShakePosition(m_parent.gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.1f);

                m_animator.Play(m_kIdleAnimationString);                
                m_parent.HitAct(false);

				m_parent.transform.position = m_lastAppearStopPos;

                TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kResult, true, string.Empty);
                TMonoSingleton<UIManager>.Instance.uiEffect.SetResult("battle");
                if (m_parent.BossFaceIcon == 5)
                  TMonoSingleton<UIManager>.Instance.uiEffect.SetRichBossEffectActive(true);
                m_isAppear = true;
            }
            break;
        // Reached when the index passes the last boundary; hands the boss over to idle.
        default:
            TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.SetBossAngry();
            TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kResult, false, string.Empty);

            m_parent.StateController.ChangeState(BossState.kIdle, false);
            break;
        }
    }

	private void move(float speed, float _dt)
	{
		Vector3 pos = m_parent.transform.position;
		pos.x += speed * _dt;
		m_parent.transform.position = pos;
	}

	/// <summary>
	/// Offset 0 restores the recorded orders, which is what End uses.
	/// </summary>
	private void setBossOrder(int order)
	{
		int i = 0;
		for (i = 0; i < m_spriteRenderer.Length; i++) 
		{
			m_spriteRenderer [i].sortingOrder = m_initBossOrderList [i] + order;
		}
	}

    public void End()
    {
        setBossOrder(0);
        TMonoSingleton<UIManager>.Instance.uiEffect.SetRichBossEffectActive(false);
    }

    public bool IsInterruptable()
    {
        return true;
    }
}

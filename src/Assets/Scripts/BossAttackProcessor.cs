/*
 * Holds two pieces. One is a boss state that lands an attack, charges the player time, then
 * chooses between win and idle; its Begin applies the penalty and starts effects, Update counts
 * down the motion time, and End closes the attack effect. The other is a pooled effect that shows
 * a number as a row of digit sprites beside a label and plays a disappear animation on them. It
 * must be set up with InitbasicInfo before Initialize places digits, and it counts as reusable
 * whenever its object is inactive.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class BossAttackProcessor : IStateProcessor
{
    private float m_attackMotionTime;

    private Boss m_parent;
    private Animator    m_animator;
    private Dictionary<BossHandState, string> m_animationString;

    public BossAttackProcessor(Boss parent)
    {
        m_parent = parent;

        string _attackStringBase = "boss00_attack_";

        string _attackLeftAnimationString   = _attackStringBase + "left";
        string _attackRightAnimationString  = _attackStringBase + "right";
        string _attackTwoHandAnimationString= _attackStringBase + "twohand";

        m_animationString = new Dictionary<BossHandState, string>();
        m_animationString.Add(BossHandState.kLeft, _attackLeftAnimationString);
        m_animationString.Add(BossHandState.kRight, _attackRightAnimationString);
        m_animationString.Add(BossHandState.kTwoHand, _attackTwoHandAnimationString);
    }

    public void Begin()
    {
        m_animator = m_parent.BossAnimator.GetComponent<Animator>();

        // The penalty is attack power minus the player's damage bonus, negated: power 5 and bonus
        // 2 take 3 from the clock; a bonus above power adds time instead.
        TMonoSingleton<GameManager>.Instance.gameWorld.AddTime(-(m_parent.AttackPower - TMonoSingleton<GameStatManager>.Instance.BossDamageBonus));
        m_attackMotionTime = TMonoSingleton<DataManager>.Instance.bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).attackMotionTime;
        m_parent.GetBossEffect.AttackOpen(m_parent.CurrentHand);
        TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kJudgement, true, string.Empty);
        TMonoSingleton<UIManager>.Instance.uiEffect.SetJudgementText(false);

        m_animator.Play(m_animationString[m_parent.CurrentHand]);

        TMonoSingleton<GameManager>.Instance.gameWorld.character.SetHitState();
    }

    public void Update(float dt)
    {
        m_attackMotionTime -= dt;
        if (m_attackMotionTime <= 0)
        {
            // The clock is read only when the motion finishes: at or below zero the boss wins,
            // otherwise it goes back to idle.
            if(TMonoSingleton<GameManager>.Instance.gameWorld.GetTime <= 0)
            {
                m_parent.StateController.ChangeState(BossState.kWin, false);
            }
            else
            {
                m_parent.StateController.ChangeState(BossState.kIdle, false);
            }
        }
    }

    public void End()
    {
        m_parent.GetBossEffect.AttackClose();
    }

    public bool IsInterruptable()
    {
        return true;
    }
}

public class BossCatchEffectBase : MonoBehaviour, IObjectPool
{
    public Sprite[] NumSet;
    private List<GameObject> m_numList;
    private float m_imgHalfWidth;

    public List<GameObject> GetNumList
    {
        get { return m_numList; }
    }

    private bool m_isPlay;
    public bool IsPlay
    {
        set { m_isPlay = value; }
        get { return m_isPlay; }
    }

    private Animator m_animator;
    public Animator GetAnimator{
        get { return m_animator;}
    }
    const string m_animationString = "BossPlus_disappear";

    //초기 세팅
    public void InitbasicInfo()
    {
        // Must run before Initialize or CreateNumber, which use the list, the Text animator and
        // the half-width set here; the half-width is 80% of the label sprite's horizontal
        // half-extent.
        m_numList = new List<GameObject>();
        m_animator = transform.Find("Text").GetComponent<Animator>();
        m_imgHalfWidth = m_animator.GetComponent<SpriteRenderer>().bounds.extents.x * 0.8f;
    }

    public void Initialize(int _number, bool isTime)
    {
        //배열에 기존 Num이 존재하면 지움.
        for (int i = m_numList.Count - 1; i >= 0; i--)
        {
            Destroy(m_numList[i].gameObject);
        }
        m_numList.Clear();

        m_isPlay = false;

        gameObject.SetActive(true);

        int _digit = GetDigit(_number);

        // Digits are taken from least significant upward and given slot _digit - i, so 472 puts 2
        // in slot 3, 7 in slot 2 and 4 in slot 1, reading left to right; _number must be
        // non-negative since each digit indexes NumSet.
        for (int i = 0; i < _digit; i++)
        {
            int _num;
            if (i == 0)
                _num = _number % 10; //나머지
            else
                _num = (_number % (int)Mathf.Pow(10, i + 1)) / (int)Mathf.Pow(10, i);

            GetNumList.Add(CreateNumber(_num, _digit - i));  //리스트에 추가
        }
    }

    public int GetDigit(int _number)
    {
        // Counts digits by repeated division by ten, starting at 1 so that 0 is one digit.
        int _digit = 1;
        int _num = _number / 10;
        while (_num != 0)
        {
            _num /= 10;   //몫이 0이 될때 까지,      
            _digit += 1;    //자릿수 카운팅
        }

        return _digit;
    }

    public GameObject CreateNumber(int _num, int _digit)
    {
        // Each digit is a root-level holder with a child sprite that shares the label's animator
        // controller, so the label's disappear state can be played on every digit.
        GameObject _numHolder = new GameObject();

        GameObject _child = new GameObject();
        SpriteRenderer _numImg = _child.AddComponent<SpriteRenderer>();
        _numImg.sprite = NumSet[_num];
        _numImg.sortingOrder = 100;

        Animator _animator = _child.AddComponent<Animator>();
        _animator.runtimeAnimatorController = this.m_animator.runtimeAnimatorController;
        _child.AddComponent<AnimationEvent>();

        _child.transform.localScale = new Vector3(1f, 1f, 1f);
        _numHolder.transform.localScale = new Vector3(1f, 1f, 1f);

        Vector3 _newPos = transform.position;
        // Slot n sits the label half-width plus n digit widths right of this object: half-width
        // 0.4 and digit width 0.5 give 0.9, 1.4 and 1.9.
        _newPos.x += (m_imgHalfWidth + _digit * NumSet[_num].bounds.extents.x * 2f);
        _numHolder.transform.position = _newPos;

        _child.transform.SetParent(_numHolder.transform);

        return _numHolder;
    }

    public void AnimationPlayDisAppear()
    {
        m_animator.Play(m_animationString);

        for (int i = 0; i < m_numList.Count; i++)
        {
            m_numList[i].transform.GetChild(0).GetComponent<Animator>().Play(m_animationString);
        }
    }

    public void Disable()
    {
        //배열에 기존 Num이 존재하면 지움.
        for (int i = m_numList.Count - 1; i >= 0; i--)
        {
            Destroy(m_numList[i].gameObject);
        }

        gameObject.SetActive(false);
    }
    public bool isReusable()
    {
        return !gameObject.activeSelf;
    }
}

/*
 * Turns a single touch into a world position each frame, moves the claw there and tracks the swipe
 * direction. It keeps two counters. The per-swipe kill count is passed to the claw when the swipe
 * ends or when 0.25 s pass without a kill. The continuous combo spans fish and records the best
 * run. All touch handling stops while the character is in the lose or die state.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class InputSystem : MonoBehaviour
{
    Claw m_claw;
    
    ClawDirection m_beforeDirection;

    ClawDirection m_currentDirection;
    public ClawDirection currentDirection
    {
        get { return m_currentDirection; }
    }

    /// <summary>
    /// Seconds since the last kill while touching; reset by IncreaseComboCount.
    /// </summary>
    float m_afterLastKill;

    /// <summary>
    /// Fish cut in a row. It is reset by a miss or a bottle, and its best value feeds the Combo
    /// mission.
    /// </summary>
    int m_continuousComboCnt;
    public int GetContinuousComboCnt
    {
        get { return m_continuousComboCnt; }
    }

    int m_bestComboCount;
    public int BestComboCount
    {
        get { return m_bestComboCount; }
    }

    /// <summary>
    /// Last direction this class made up for a motionless touch, so repeated guesses alternate.
    /// </summary>
    ClawDirection m_beforeSwing;

    Vector3 m_beforePos, m_currentPos;

    /// <summary>
    /// Kills within the current swipe, reported to the claw when the swipe ends.
    /// </summary>
    int m_comboCnt;
    public int GetComboCnt
    {
        get { return m_comboCnt; }
    }

    public void Initialize()
    {
        m_claw = transform.Find("Claw").GetComponent<Claw>();
        m_claw.Initialize();

        m_continuousComboCnt = 0;
        m_afterLastKill = 0;
    }

    void Update()
    {
        if (GameManager.Instance.gameWorld.character.StateController.CurrentState == CharacterState.kLose)
            return;
        if (GameManager.Instance.gameWorld.character.StateController.CurrentState == CharacterState.kDie)
            return;
        // Zero or several touches end the swipe: the claw gets the kill count and the directions
        // clear.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (isPossible(touch))
            {
                // The claw follows the world position, which may be the substitute point from
                // getPosition.
                m_currentPos = getPosition(touch);
                m_claw.SetPos(m_currentPos);
                if (!checkDirection(m_currentPos))
                {
                }
            }
            else
            {
                m_comboCnt = 0;
            }
        }
        else
        {
            m_claw.InActive(m_comboCnt);
            m_comboCnt = 0;
            m_beforeDirection = ClawDirection.kInvalid;
            m_currentDirection = ClawDirection.kInvalid;
        }

        if (Input.touchCount == 1 || Input.GetMouseButton(0))
        {
            // Kills less than 0.25 s apart keep the swipe combo. Otherwise the claw gets the count
            // and it restarts at zero.
            if (0.25f > m_afterLastKill)
            {
                m_afterLastKill += Time.deltaTime;
            }
            else if (0.25f <= m_afterLastKill)
            {
                m_afterLastKill = 0;

                m_claw.InActive(m_comboCnt);
                m_comboCnt = 0;
            }
        }
    }

    bool isPossible(Touch _touch)
    {
        bool isPossible = false;

        // Began records the start point and clears the previous direction. Moved and Stationary
        // continue the swipe.
        switch (_touch.phase)
        {
            case TouchPhase.Began:
                isPossible = true;

                m_beforePos = getPosition(_touch);

                m_beforeDirection = ClawDirection.kInvalid;

                break;
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                isPossible = true;
                break;
            // Ended or Canceled closes the swipe like lifting in Update, and also stops ball
            // movement if the ball is active.
            default:
                isPossible = false;

                m_claw.InActive(m_comboCnt);
                
                m_comboCnt = 0;

                m_beforeDirection = ClawDirection.kInvalid;
                m_currentDirection = ClawDirection.kInvalid;

                if (GameManager.Instance.gameWorld.character.GetBall.IsAct())
                {
                    GameManager.Instance.gameWorld.character.GetBall.MoveEnable = false;
                }
                break;
        }
        return isPossible;
    }
    public void ReSetClawColor(Color color)
    {
        m_claw.SetClawColor(color);
    }

    public void ResetClawCombo()
    {
        m_comboCnt = 0;
    }

    Vector3 getPosition(Touch _touch)
    {
        // Checks every collider under the touch for one named "disable". Outside a boss battle
        // such a hit replaces the touch with the point at the previous x, y -20 and z 10.
        RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(_touch.position), Vector2.zero);
        for (int i=0; i<hits.Length; ++i)
        {
            if(hits[i].collider.name.Equals("disable"))
            {
                if (GameManager.Instance.IsBossBattle())
                {
                    break;
                }
                else
                {
                    return new Vector3(m_beforePos.x, -20, 10);
                }
            }
        }

        Vector3 position = _touch.position;
        // Gives ScreenToWorldPoint a depth of the near clip plane, then flattens z to 0 for 2D
        // use.
        position.z = Camera.main.nearClipPlane;
        Vector3 currentPos = Camera.main.ScreenToWorldPoint(position);
        currentPos.z = 0;

        return currentPos;
    }

    bool checkDirection(Vector3 _currentPos)
    {
        m_currentDirection = getCurrentDirection(_currentPos.x);

        bool isPossible;
        // A swipe continuing in the same real direction passes. Otherwise the result comes from
        // the character's IsAvoidAct. The current direction and position become the new baseline
        // either way.
        if (m_currentDirection != ClawDirection.kInvalid && m_beforeDirection == m_currentDirection)
        {
            isPossible = true;
        }
        else
        {
            isPossible = GameManager.Instance.gameWorld.character.IsAvoidAct();
        }

        m_beforeDirection = m_currentDirection;
        m_beforePos       = _currentPos;

        return isPossible;
    }

    ClawDirection getCurrentDirection(float currentPosX)
    {
        ClawDirection direction;
        // Left or right follows the sign of the x change since the last position.
        if (currentPosX - m_beforePos.x < 0)
        {
            direction = ClawDirection.kLeft;
        }
        else if (currentPosX - m_beforePos.x > 0)
        {
            direction = ClawDirection.kRight;
        }
        else
        {
            // With no x movement, the direction flips from the current one. For example, kLeft
            // becomes kRight. With no current direction, it alternates from the last guess.
            direction = ClawDirection.kInvalid;
            if (m_currentDirection == ClawDirection.kLeft)
            {
                direction = ClawDirection.kRight;
                m_beforeSwing = ClawDirection.kRight;
            }
            else if (m_currentDirection == ClawDirection.kRight)
            {
                direction = ClawDirection.kLeft;
                m_beforeSwing = ClawDirection.kLeft;
            }
            else if(m_currentDirection == ClawDirection.kInvalid)
            {
                if(m_beforeSwing == ClawDirection.kRight)
                {
                    m_beforeSwing = ClawDirection.kLeft;
                    direction = ClawDirection.kLeft;
                }
                else
                {
                    m_beforeSwing = ClawDirection.kRight;
                    direction = ClawDirection.kRight;
                }
            }
        }
        return direction;
    }

    public void IncreaseComboCount()
    {
        ++m_comboCnt;

        m_afterLastKill = 0;
    }

    public void IncreaseContinuousComboCnt()
    {
        ++m_continuousComboCnt;

        if(m_bestComboCount < m_continuousComboCnt)
        {
            m_bestComboCount = m_continuousComboCnt;
        }

        // Each fish in a row adds the stored continue score on top of the fish's own score.
        int addScore = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).SalmonContinueScore;
        GameManager.Instance.gameWorld.AddScore(addScore);
        GameManager.Instance.gameWorld.GetEffectCreateBox.SetFixEffectPosition(new Vector3(1.15f, 4, 0));
        UIManager.Instance.uiGame.GetUIBossBar.SetComboValue(m_continuousComboCnt);
        // The Combo mission receives the best run, assigned rather than added.
        GameManager.Instance.gameWorld.MissionCountDict[MissionType.Combo] = m_bestComboCount;
    }

    public void InitContinuousComboCnt(bool isGameStart = false)
    {
        // Only the game start clears the best run. Any other reset counts as a Miss.
        if (isGameStart)
        {
            m_bestComboCount = 0;
        }
        else
        {
            GameManager.Instance.gameWorld.MissionCountDict[MissionType.Miss] += 1;

        }
        m_continuousComboCnt = 0;
        UIManager.Instance.uiGame.GetUIBossBar.SetComboValue(m_continuousComboCnt);        
    }

    public float GetPosX()
    {
        return m_currentPos.x;
    }
    public  Vector2 GetPos()
    {
        // Last world touch position, read by isPerfect in EnemyBase.
        return (Vector2)m_currentPos;
    }
    public void SetActive(bool isActive)
    {
        m_claw.gameObject.SetActive(isActive);

        gameObject.SetActive(isActive);
    }

    public void ResetDirection()
    {
        m_currentDirection = ClawDirection.kInvalid;
    }
}

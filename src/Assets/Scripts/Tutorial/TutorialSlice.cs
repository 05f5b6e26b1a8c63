/*
 * Scripted slicing tutorial. Start turns off input and spawning, then Update launches two red fish
 * upward from fixed points. Once both pass y 0.5 they are frozen, input returns, and a guide arrow
 * is laid from the left fish to the right one while a finger sprite drifts along it. When both
 * fish report IsDrop, the guides hide; after more than a second, End saves the phase as cleared,
 * clears the tutorial manager and resumes play and spawning. Initialize and ReStart reset the same
 * state, and ReStart also calls Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialSlice : ITutorial
{
    /// <summary>
    /// True from the frame the fish are frozen until both have dropped.
    /// </summary>
    public bool GetFishObjectHold {get{return m_fishObjectHold;}}

    private float m_waitTime = 0f;
    /// <summary>
    /// Set once both fish have dropped. It stops the setup block from running again and starts the
    /// one-second wait.
    /// </summary>
    private bool m_waitSecond = false;
    /// <summary>
    /// Makes Spawn run once per Initialize or ReStart.
    /// </summary>
    private bool m_fishPopuped = false;
    private bool m_fishObjectHold = false;
    private Vector3 m_fishObjectVec = Vector3.zero;
    /// <summary>
    /// These finger offsets are built with += during setup, so they must be zeroed before each
    /// setup, as Initialize and ReStart do.
    /// </summary>
    private float m_minFingerHeight = 0f;
    private float m_minFingerWide = 0f;
    private Vector3 m_initFingerPosition = Vector3.zero;
    private List<EnemyBase> m_fishObjectList;
    /// <summary>
    /// Unstretched arrow sprite height, captured the first time the arrow is stretched. ReStart
    /// does not clear it, so the base height survives restarts.
    /// </summary>
    private float originalDistance = 0.0f;


    public void Initialize()
    {
        m_fishPopuped = false;
        m_fishObjectHold = false;
        m_minFingerHeight = 0f;
        m_minFingerWide = 0f;
        m_initFingerPosition = Vector3.zero;
        m_waitTime = 0f;
        m_waitSecond = false;

        if (null != TutorialManager.Instance.GuideArrow)
        {
            TutorialManager.Instance.GuideArrow.SetActive(false);
        }
        if (null != TutorialManager.Instance.GuideFinger)
        {
            TutorialManager.Instance.GuideFinger.SetActive(false);
        }

        originalDistance = 0.0f;
    }

    public void ReStart()
    {
        m_fishPopuped = false;
        m_fishObjectHold = false;
        m_minFingerHeight = 0f;
        m_minFingerWide = 0f;
        m_initFingerPosition = Vector3.zero;
        m_waitTime = 0f;
        m_waitSecond = false;

        if (null != TutorialManager.Instance.GuideArrow)
        {
            TutorialManager.Instance.GuideArrow.SetActive(false);
        }
        if (null != TutorialManager.Instance.GuideFinger)
        {
            TutorialManager.Instance.GuideFinger.SetActive(false);
        }

        Start();
    }

    public void Start()
    {
        GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(false);

        GameManager.Instance.gameWorld.IsGaming = false;
        GameManager.Instance.StopSpawn();

        TutorialManager.Instance.CurrentTutorialInputActive = false;
    }

    public void Update(float dt)
    {
        // Nothing advances while the standby UI is showing, including the wait timer.
        if (UIManager.Instance.uiStanby.isActiveAndEnabled)
        {
            return;
        }

        if (false == m_fishPopuped)
        {
            // The code indexes entries 0 and 1, so Spawn must return at least two enemies.
            m_fishObjectList = GameManager.Instance.gameWorld.Spawn( SpawnType.kRed, 2);

            m_fishObjectList[0].transform.position = new Vector3(-1.5f, -11.5f, 0f);
            m_fishObjectList[1].transform.position = new Vector3(1.5f, -10f, 0f);

            // Both fish start low and are launched straight up at 16 units per second; the second
            // starts 1.5 higher than the first.
            m_fishObjectList[0].GetComponent<Rigidbody2D>().velocity = new Vector3(0f, 16f, 0f);
            m_fishObjectList[1].GetComponent<Rigidbody2D>().velocity = new Vector3(0f, 16f, 0f);

            m_fishPopuped = true;
        }
        else if (m_fishPopuped)
        {
            // Setup waits until both fish are above y 0.5. It runs at most once, because it needs
            // both m_fishObjectHold and m_waitSecond to be false.
            if (m_fishObjectList[0].transform.position.y > 0.5f)
            {
                if (m_fishObjectList[1].transform.position.y > 0.5f)
                {
                    if (false == m_fishObjectHold)
                    {
                        if (false == m_waitSecond)
                        {
                            foreach (EnemyBase enemy in m_fishObjectList)
                            {
                                // Zero velocity and zero gravity keep the fish hanging in place
                                // while the guide is shown.
                                enemy.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                                enemy.GetComponent<Rigidbody2D>().gravityScale = 0f;
                            }

                            Vector3 movePosition, movePosition2;
                            // Orders the fish by x so that movePosition is the left one and
                            // movePosition2 the right one.
                            if (m_fishObjectList[0].transform.position.x < m_fishObjectList[1].transform.position.x)
                            {
                                movePosition = m_fishObjectList[0].transform.position;
                                movePosition2 = m_fishObjectList[1].transform.position;
                            }
                            else
                            {
                                movePosition = m_fishObjectList[1].transform.position;
                                movePosition2 = m_fishObjectList[0].transform.position;
                            }

                            // Widens the span by 0.3 on each side and lifts the right end by 0.3,
                            // so the arrow starts left of the left fish and ends past the right
                            // one.
                            movePosition.x -= 0.3f;

                            movePosition2.x += 0.3f;
                            movePosition2.y += 0.3f;
                            m_fishObjectVec = movePosition;

                            m_fishObjectHold = true;

                            GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);
                            TutorialManager.Instance.CurrentTutorialInputActive = true;
                            TutorialManager.Instance.GuideArrow.transform.position = m_fishObjectVec;
                            TutorialManager.Instance.GuideArrow.SetActive(true);
                            TutorialManager.Instance.GuideFinger.SetActive(true);

                            // The net horizontal offset is 0.1 of the finger sprite width (half
                            // minus 0.4), e.g. width 2 gives 1 - 0.8 = 0.2. The vertical offset is
                            // the full sprite height.
                            m_minFingerWide += TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().bounds.size.x / 2f ;
                            m_minFingerWide -= TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().bounds.size.x * 0.4f;

                            m_minFingerHeight = TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().bounds.size.y / 2f;
                            m_minFingerHeight += TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().bounds.size.y / 2f;
                            // Places the finger slightly right of the arrow start and one finger
                            // height below it.
                            m_initFingerPosition = new Vector3(movePosition.x + m_minFingerWide, movePosition.y - m_minFingerHeight, 0f);

                            TutorialManager.Instance.GuideFinger.SetActive(true);
                            TutorialManager.Instance.GuideFinger.transform.position = m_initFingerPosition;

                            // Sorting orders are relative to the first fish: the arrow is one
                            // layer behind it and the finger one layer in front.
                            TutorialManager.Instance.GuideArrow.GetComponentInChildren<SpriteRenderer>().sortingOrder
                                = m_fishObjectList[0].GetComponentInChildren<SpriteRenderer>().sortingOrder - 1;
                            TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().sortingOrder
                                = m_fishObjectList[0].GetComponentInChildren<SpriteRenderer>().sortingOrder + 1;

                            // Resets the scale first so the bounds read below are those of the
                            // unstretched sprite.
                            TutorialManager.Instance.GuideArrow.transform.localScale = new Vector3 ( 1,1,1  );
                            Vector3 angle = Vector3.zero;
                            float distance = Vector3.Distance(movePosition, movePosition2);

                            // Stretches only when the span is longer than the sprite, e.g. a
                            // distance of 3 with a sprite 1.5 tall gives a y scale of 2.
                            if (distance > TutorialManager.Instance.GuideArrow.GetComponentInChildren<SpriteRenderer>().bounds.size.y)
                            {
                                if (originalDistance == 0.0f) originalDistance = TutorialManager.Instance.GuideArrow.GetComponentInChildren<SpriteRenderer>().bounds.size.y;                                
                                TutorialManager.Instance.GuideArrow.transform.localScale = new Vector3(1, (distance / originalDistance), 1);
                            }

                            // Vector3.Angle is unsigned, so the sign of the rotation is chosen
                            // below from which end is higher.
                            float AngleTriangle = Vector3.Angle(movePosition2 - movePosition, Vector3.right);
                            if(AngleTriangle > 90.0f)
                            {
                                AngleTriangle = AngleTriangle - 90f;
                            }

                            // If the left end is higher, the z rotation is -angle-90, otherwise
                            // angle-90. For example, a rise of 1 over 1 to the right gives an
                            // angle of 45 and z = -45.
                            if (movePosition.y > movePosition2.y)
                            {
                                angle = new Vector3(0, 0, -AngleTriangle-90f);
                            }
                            else if( movePosition.y <= movePosition2.y)
                            {
                                 angle = new Vector3(0, 0, AngleTriangle-90f);
                            }
                            TutorialManager.Instance.GuideArrow.transform.eulerAngles = angle;
                        }
                    }
                }
            }

            if (m_fishObjectHold)
            {
                // While the hold lasts, the finger drifts up and right at 1 unit per second on
                // each axis.
                TutorialManager.Instance.GuideFinger.transform.position = new Vector3(TutorialManager.Instance.GuideFinger.transform.position.x + ( 1.0f*dt ),TutorialManager.Instance.GuideFinger.transform.position.y + ( 1.0f*dt ), 0f);

                // Both fish must report IsDrop before the guides hide and the wait starts.
                if (m_fishObjectList[0].IsDrop && m_fishObjectList[1].IsDrop)
                {
                    m_fishObjectHold = false;

                    TutorialManager.Instance.GuideArrow.SetActive(false);
                    TutorialManager.Instance.GuideFinger.SetActive(false);

                    m_waitSecond = true;
                }
            }

            if (true == m_waitSecond)
            {
                // Counts with Time.deltaTime rather than dt; End is called once the total exceeds
                // one second.
                m_waitTime += Time.deltaTime;

                if (m_waitTime > 1f)
                {
                    End();
                }
            }
        }
    }


    public void End()
    {
        // Records and saves the slice phase before the tutorial manager is cleared.
        UserManager.Instance.ClearedTutorialPhase.Add( TutorialState.kSlice );
        UserManager.Instance.SaveClearedTutorialPhase();

        // Deactivates a guide only if it is active, because the drop branch may already have
        // hidden it.
        if (TutorialManager.Instance.GuideArrow.activeSelf)
        {
            TutorialManager.Instance.GuideArrow.SetActive(false);
        }

        if (TutorialManager.Instance.GuideFinger.activeSelf)
        {
            TutorialManager.Instance.GuideFinger.SetActive(false);
        }
        
        TutorialManager.Instance.Clear();
        GameManager.Instance.gameWorld.IsGaming = true;

        GameManager.Instance.RestartSpawn();
    }
}

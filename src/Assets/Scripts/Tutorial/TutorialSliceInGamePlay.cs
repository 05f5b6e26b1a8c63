/*
 * Idle hint shown during normal play. Once the game clock reads more than 5 below the value
 * recorded at Start, a guide finger appears and sweeps diagonally to the right, then hides and the
 * wait starts over. Holding the left mouse button or having exactly one touch ends the hint: the
 * finger hides and the tutorial state becomes kInvalid.
 */
using UnityEngine;

public class TutorialSliceInGamePlay : ITutorial
{
    private float m_minFingerHeight = 0f;
    private float m_minFingerWide = 0f;
    private float m_timePassed = 0f;
    private bool sliceStarted = false;
    private Vector3 m_initFingerPosition = Vector3.zero;


    public void Initialize()
    {
        m_timePassed = 0f;
        m_minFingerWide = 0f;
        m_minFingerHeight = 0f;
        sliceStarted = false;

        m_initFingerPosition = Vector3.zero;
    }

    public void ReStart()
    {
        m_timePassed = 0f;
        m_minFingerWide = 0f;
        m_minFingerHeight = 0f;
        sliceStarted = false;

        m_initFingerPosition = Vector3.zero;

        Start();
    }

    public void Start()
    {
        m_timePassed = GameManager.Instance.gameWorld.GetTime;
    }

    public void Update(float dt)
    {
        // This is checked at the top of every frame, so a press ends the hint even in the middle
        // of a sweep.
        if (Input.GetMouseButton(0) || Input.touchCount == 1)
        {
            End();
        }

        // Recorded time minus current time, so this fires once the clock value has dropped by more
        // than 5 since it was last recorded.
        if (5f < m_timePassed - GameManager.Instance.gameWorld.GetTime )
        {
            if (false == sliceStarted)
            {
                TutorialManager.Instance.GuideFinger.SetActive(true);

                // The offsets are computed only on the first show, because m_minFingerHeight stays
                // non-zero afterwards. The finger starts 0.1 of its sprite width left of x -1 and
                // one sprite height below y 0.
                if (0f == m_minFingerHeight)
                {
                    m_minFingerWide += TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().bounds.size.x / 2f;
                    m_minFingerWide -= TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().bounds.size.x * 0.4f;

                    m_minFingerHeight = TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().bounds.size.y / 2f;
                    m_minFingerHeight += TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().bounds.size.y / 2f;
                    m_initFingerPosition = new Vector3(-1f - m_minFingerWide, 0f - m_minFingerHeight, 0f);
                    TutorialManager.Instance.GuideFinger.transform.position = m_initFingerPosition;
                    // Sorting order 100 draws the finger above sprites with a lower order.
                    TutorialManager.Instance.GuideFinger.GetComponentInChildren<SpriteRenderer>().sortingOrder = 100;
                }

                sliceStarted = true;
            }
            else if (sliceStarted)
            {
                showSlice(dt);
            }
        }
    }

    public void End()
    {
        TutorialManager.Instance.GuideFinger.SetActive(false);

        TutorialManager.Instance.CurrentTutorialState = TutorialState.kInvalid;
    }

    private void showSlice( float dt )
    {      
        // Moves 2.2 units per second on each axis. Reaching x 1 ends one sweep: the finger is
        // reset and hidden, and the clock is recorded again so the next sweep waits another 5.
        TutorialManager.Instance.GuideFinger.transform.position = new Vector3( TutorialManager.Instance.GuideFinger.transform.position.x + ( 2.2f*dt ) , TutorialManager.Instance.GuideFinger.transform.position.y + ( 2.2f*dt ), 0f);

        if (TutorialManager.Instance.GuideFinger.transform.position.x >= 1f)
        {
            TutorialManager.Instance.GuideFinger.transform.position = m_initFingerPosition;
            sliceStarted = false;
            m_timePassed = GameManager.Instance.gameWorld.GetTime;
            TutorialManager.Instance.GuideFinger.SetActive(false);
        }
    }
}

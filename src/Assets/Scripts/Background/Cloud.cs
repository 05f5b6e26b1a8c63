/*
 * Scrolls one cloud sprite left each frame at a random speed and wraps it back to the right once
 * it passes the left bound, so the cloud loops. SetPause halts it, and FastForward triples its
 * speed for a given time.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    bool m_pause;
    float m_initPosX;
    float m_destinationPosX;

    float m_speed;
    bool m_isFastForward;

    void Awake()
    {
        float width = GetComponent<SpriteRenderer>().bounds.size.x; 
        float screenPos = Camera.main.ScreenToWorldPoint(new Vector3(
            Camera.main.pixelWidth,
            Camera.main.pixelHeight)).x;

        // The start x is the screen's right edge in world space plus the sprite's width, so the
        // cloud reappears fully outside the view; the left bound is the negated value.
        float initpos = screenPos + width;

        m_initPosX = initpos;
        m_destinationPosX = -initpos;
        m_pause = false;
        m_isFastForward = false;

        RandomSpeed();
    }

    void Update()
    {
        if (!m_pause)
        {
            Move();

            if (this.transform.position.x < m_destinationPosX)
            {
                InitPos();
                RandomSpeed();
            }
        }
    }

    public void SetPause(bool pause)
    {
        m_pause = pause;
    }

    public void FastForward(float time)
    {
        m_isFastForward = true;
        m_pause = false;
        // normalPlay later multiplies by one third, so 0.3 becomes 0.9 and then 0.3 again.
        m_speed *= 3;

        StartCoroutine(STSUtility.SleepEndEvent(normalPlay,time));
    }

    void normalPlay()
    {
        m_isFastForward = false;
        m_speed *= (float)1/3;
    }

    void Move()
    {
        Vector3 pos = this.transform.position;
        pos.x += -m_speed * Time.deltaTime;

        this.transform.position = pos;
    }

    void RandomSpeed()
    {
        m_speed = Random.Range(0.2f,0.5f);

        // A cloud that wraps during fast-forward draws a new speed that is already tripled, so
        // normalPlay's division still leaves it within 0.2–0.5.
        if (m_isFastForward)
            m_speed *= 3;
    }

    void InitPos()
    {
        Vector3 initPos = this.transform.position;
        initPos.x = m_initPosX;

        this.transform.position = initPos;
    }
}

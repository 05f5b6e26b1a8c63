// Stand-in for iTween (ShakePosition only): shakes an object's local position for a time, then puts it back.
// As iTween, the rest position is taken when the shake starts (its first frame), after the caller's code has run.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 m_origin, m_amount;
    float m_time, m_elapsed;
    bool m_started;

    /// <summary> Shakes by up to amount on each axis, dying away over time seconds; a shake on a shaking object restarts it around the same rest position. </summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        // Reuses one component per object; iTween adds a new one each call.
        var shake = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        shake.m_amount = amount;
        shake.m_time = time;
        shake.m_elapsed = 0;
        shake.enabled = true;
    }

    void Update()
    {
        if (!m_started) { m_origin = transform.localPosition; m_started = true; }
        m_elapsed += Time.deltaTime;
        float left = m_time > 0 ? 1 - m_elapsed / m_time : 0;
        if (left <= 0)
        {
            transform.localPosition = m_origin;
            m_started = false;
            enabled = false;
            return;
        }
        transform.localPosition = m_origin + new Vector3(Random.Range(-m_amount.x, m_amount.x), Random.Range(-m_amount.y, m_amount.y), Random.Range(-m_amount.z, m_amount.z)) * left;
    }
}

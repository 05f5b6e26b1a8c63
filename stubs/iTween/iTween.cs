// Stand-in for iTween (ShakePosition only): shakes an object's local position for a time, then puts it back.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 m_origin, m_amount;
    float m_time, m_elapsed;

    /// <summary> Shakes by up to amount on each axis, dying away over time seconds; a shake on a shaking object restarts it around the same rest position. </summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        var shake = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        if (shake.m_time == 0) shake.m_origin = target.transform.localPosition;
        shake.m_amount = amount;
        shake.m_time = time;
        shake.m_elapsed = 0;
        shake.enabled = true;
    }

    void Update()
    {
        m_elapsed += Time.deltaTime;
        float left = m_time > 0 ? 1 - m_elapsed / m_time : 0;
        if (left <= 0)
        {
            transform.localPosition = m_origin;
            m_time = 0;
            enabled = false;
            return;
        }
        transform.localPosition = m_origin + new Vector3(Random.Range(-m_amount.x, m_amount.x), Random.Range(-m_amount.y, m_amount.y), Random.Range(-m_amount.z, m_amount.z)) * left;
    }
}

/*
 * Controls the background's speed. Pausing stops the root Animator and three child clouds, and
 * resuming restores normal speed. Fast-forwarding waits a real-time delay, then runs the Animator
 * at four times speed, plays the tree animation and speeds up the clouds for playTime before
 * resuming.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackGroundController : MonoBehaviour
{
    Animator m_BackAni;
    List<Cloud> m_cloudList;
    Animator m_aniTree;

    private const string kAniValue = "BackGroundMove";

    void Awake()
    {
        m_cloudList = new List<Cloud>();
        // Clouds are expected at Sky/Cloud/00, 01 and 02, with the index formatted as two digits.
        for(int i =0; i<3;i++)
        {
            m_cloudList.Add(transform.Find("Sky/Cloud/"+i.ToString("00")).GetComponent<Cloud>());
        }
        m_aniTree = transform.Find("Tree").GetComponent<Animator>();
        m_BackAni = transform.GetComponent<Animator>();

        m_aniTree.enabled = false;
    }

    public void PauseBackGroundAni()
    {
        m_BackAni.speed = 0;
        foreach(var itr in m_cloudList)
        {
            itr.SetPause(true);
        }
    }

    public void ResumeBackGroundAni()
    {
        m_BackAni.speed = 1;
        m_aniTree.enabled = false;
        foreach (var itr in m_cloudList)
        {
            itr.SetPause(false);
        }
    }

    public void FastForward(float dTime,float time)
    {
        StartCoroutine(fastForward(dTime,time));
    }

    IEnumerator fastForward(float delayTime,float playTime)
    {
        // The delay uses wall-clock UTC ticks of 100 ns each, so multiplying by 1e-7 gives seconds
        // and the wait ignores Time.timeScale.
        long start = System.DateTime.UtcNow.Ticks;
        float updateTime = 0.0f;
    
        while (updateTime < delayTime)
        {
            updateTime = (System.DateTime.UtcNow.Ticks - start) * 1e-7f;
            
            yield return null;
        }


        m_BackAni.speed = 4;
        m_aniTree.enabled = true;
        m_aniTree.Play(kAniValue);

        foreach (var itr in m_cloudList)
        {
            itr.FastForward(playTime);
        }

        // ResumeBackGroundAni is passed with playTime to STSUtility.SleepEndEvent; it sets speed
        // back to 1 and disables the tree Animator again.
        StartCoroutine(STSUtility.SleepEndEvent(ResumeBackGroundAni, playTime));
    }
}

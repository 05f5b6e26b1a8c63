/*
 * Coroutine helpers that measure wall-clock time from DateTime.UtcNow ticks instead of Unity's
 * Time, so a timeScale of zero does not stall them. Ticks are 100 ns each, so multiplying by
 * 0.0000001 gives seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class STSUtility : MonoBehaviour
{
    public static IEnumerator SleepEndEvent(Action EndFunc, float limitTime)
    {
        long startTime = DateTime.UtcNow.Ticks;
        float updateTime = 0.0f;
        while (updateTime < limitTime)
        {
            updateTime = (DateTime.UtcNow.Ticks - startTime) * 0.0000001f;
            yield return null;
        }

        EndFunc();
    }

    public static IEnumerator WaitSetInitValues(Func<bool> boolFunc, Action EndFunc, float limitTime)
    {
        long startTime = DateTime.UtcNow.Ticks;
        float updateTime = 0.0f;
        // Ends only when the limit has passed and boolFunc is true. For example, with a limit of 2
        // s and the condition true at 0.5 s, EndFunc runs at about 2 s.
        while (updateTime < limitTime || !boolFunc())
        {
            updateTime = (DateTime.UtcNow.Ticks - startTime) * 0.0000001f;
            yield return null;
        }

        EndFunc();
    }

    public static IEnumerator PlayAndWaitForAnimation(Animator animator, string playKey, Action endEvent = null)
    {
        yield return new WaitForEndOfFrame();

        AnimatorStateInfo currentState = animator.GetCurrentAnimatorStateInfo(0);
        // Waits until layer 0 enters playKey, then waits that state's length in real seconds
        // before calling endEvent.
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName(playKey))
        {
            yield return null;
        }

        currentState = animator.GetCurrentAnimatorStateInfo(0);
        float updateTime = 0.0f;
        long startTime = DateTime.UtcNow.Ticks;
        while (updateTime <= currentState.length)
        {
            updateTime = (DateTime.UtcNow.Ticks - startTime) * 0.0000001f;
            yield return null;
        }

        if (endEvent != null)
        {
            endEvent();
        }
    }
}

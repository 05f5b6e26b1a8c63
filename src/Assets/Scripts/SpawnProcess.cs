using System;
using PelbeLor.Library;


//This class is used to spawn certain things (enemies) according to an interval and the amount of enemiers spawns.
//  m_count is how many things should be spawned, and the process auto finishes after that condition is satisfied
//  m_interval is the time interval between 2 spawns
//  You can extend this class to suit to your own needs, or define more constructor to suit your needs

//  You may add some other things to spawn for your own convenience, for example, the type of enemy in m_count enemies, etc

public class SpawnContinuousProcess : SpawnProcess
{
    int m_count;
    float m_interval;

    UpdateTimer m_timer;



    public SpawnContinuousProcess( Action spawnFunc, Action finishCallback, int count, float interval) :base(spawnFunc, finishCallback)
    {
        m_count = count;
        m_interval = interval;
    }

    public override void Start()
    {
        spawn();
    }

    /// <summary>
    /// Cancels the pending spawn without calling the finish callback.
    /// </summary>
    public override void Stop()
    {
        if (m_timer != null)
        {
            m_timer.Stop();
        }

    }

    /// <summary>
    /// The first spawn runs at once from Start and each later one waits one interval. With count 3
    /// and interval 2, spawns happen at 0, 2 and 4 seconds, and finish runs right after the third.
    /// </summary>
    void spawn()
    {
        m_spawnFunc();
        m_count--;
        // Exact match on zero, so count must start at 1 or more.
        if (m_count == 0)
        {
            m_finishCallback();
            if (m_timer != null)
            {
                m_timer.Dispose();
            }
            m_timer = null;
        }
        else
        {
            m_timer = new UpdateTimer();
            m_timer.Start(m_interval, spawn, null);
        }
    }

}


public class SpawnDirectProcess : SpawnProcess
{
    int m_count;

    public SpawnDirectProcess(Action spawnFunc, Action finishCallback, int count) : base(spawnFunc, finishCallback)
    {
        m_count = count;
    }

    /// <summary>
    /// All spawns happen within this call, so Stop has nothing to cancel.
    /// </summary>
    public override void Start()
    {
        for (int i = 0; i < m_count; i++)
        {
            m_spawnFunc();
        }
        m_finishCallback();
    }

    public override void Stop()
    {
       
    }

}

/*
 * A buff that calls the spawn action a set number of times: once at once in the constructor, then
 * every interval through its timer. After the last call, it ends combo fever time and reports
 * finished. Dispose stops any pending timer.
 */
using PelbeLor.Library;
using System;

public class BuffFever : IBuff , IDisposable {
  private int m_count;
  private UpdateTimer m_timer;
  private float m_interval;
  private Action m_spawnFunc;
  private bool m_isDisposed;

  public BuffFever(float interval, int count, Action spawnFunc) {
    m_isDisposed = false;
    m_interval = interval;
    m_count = count;
    m_timer = new UpdateTimer();
    m_spawnFunc = spawnFunc;

    spawn();
  }

  ~BuffFever() {
    m_timer = null;
  }

  public void Dispose() {
    if (m_isDisposed)
			return;

    if (m_timer != null) {
      m_timer.Stop();
    }

    m_timer = null;
    m_isDisposed = true;
  }

	public BuffType GetType() {
    return BuffType.kFever;
  } 

  private void spawn() {
    m_count --;

    m_spawnFunc();

    if (m_count != 0) {
      m_timer.Start(m_interval, spawn);
    } else {
      PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.DisableComboFeverTime();
    }
  }

	public bool IsFinish() {
		return 0 == m_count;
	}
}

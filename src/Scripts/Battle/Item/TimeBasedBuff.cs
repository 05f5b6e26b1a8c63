/*
 * The base for buffs that finish after a fixed time. The constructor starts a timer whose callback
 * sets the finish flag, and Dispose stops that timer only once.
 */
using PelbeLor.Library;
using System;

public abstract class TimeBasedBuff : IBuff , IDisposable {
  private UpdateTimer m_timer;
  private bool m_isFinish;
  private bool m_isDisposed;

	public abstract BuffType GetType();

	public TimeBasedBuff(float time) {
    m_isFinish = false;
    m_timer = new UpdateTimer();
    m_timer.Start(time, () => { m_isFinish = true; return; });
    m_isDisposed = false;
  }

  ~TimeBasedBuff() {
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

	public bool IsFinish() {
		return m_isFinish;
	}

	/// <summary>
	/// Call only before Dispose, because Dispose sets the timer to null.
	/// </summary>
	public void SetTime(float t) {
		m_timer.SetTime(t);
	}
}

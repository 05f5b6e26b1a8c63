/*
 * A singleton that holds the active buffs. Initialize must run before any other call because it
 * creates the list. Each frame, Update first collects the finished buffs and then disposes and
 * removes them, so the list is never changed while it is being iterated.
 */
using PelbeLor.Library.Unity;
using System;
using System.Collections.Generic;

public class BuffManager : TMonoSingleton<BuffManager> {
  private List<IBuff> m_buffList;

  public BuffManager() : base() {
  }

  public override void Initialize() {
    m_buffList = new List<IBuff>();
  }

  public override void Destroy() {
  }

  private void Update() {
    List<IBuff> remove_list = m_buffList.FindAll(x => x.IsFinish() == true);
    foreach(IBuff removeObject in remove_list) {
      IDisposable disposeTarget = removeObject as IDisposable;
      if(disposeTarget != null)
        disposeTarget.Dispose();
      
      m_buffList.Remove(removeObject);
    }
  }

  public void AddBuff(IBuff buff) {
    m_buffList.Add(buff);
  }

  public void RemoveBuffAll() {
    foreach(IBuff removeObject in m_buffList) {
      IDisposable disposeTarget = removeObject as IDisposable;
      if(disposeTarget != null)
        disposeTarget.Dispose();
    }

    m_buffList.Clear();
  }

  public bool isBuffExist(BuffType type) {
    return (null != m_buffList.Find(x => x.GetType() == type));
  }
  
  /// <summary>
  /// Returns one entry per buff in insertion order, so two active slow buffs give two kSlow
  /// entries.
  /// </summary>
  public List<BuffType> GetCurrentActiveBuff() {
    List<BuffType> returnValue = new List<BuffType>();

    foreach (IBuff x in m_buffList) {
			returnValue.Add(x.GetType());
		}

		return returnValue;
	}
}

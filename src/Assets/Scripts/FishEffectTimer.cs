/*
 * Runs the timed fish effects (double, fever and slow) that slashed special fish start.
 * SetFishEffect shows the effect's UI icon and sets its hit time. On the effect's first start it
 * also uses InvokeRepeating to schedule the matching end method every frame, and each end method
 * polls the UI for expiry and tears the effect down. m_activeEffectStateList holds the running
 * states in start order and is handed to the UI after each change to lay out the icons. Initialize
 * must run before any other call, because it creates the list and the name map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using PelbeLor.Library.Unity;

public class FishEffectTimer : MonoBehaviour {

	#region DATA
	List<EffectState>	m_activeEffectStateList;
	public List<EffectState> GetActiveEffectStateList
	{
		get{
		return m_activeEffectStateList;
		}
	}

	/// <summary>
	/// Maps each effect state to the method name that InvokeRepeating and CancelInvoke use; only
	/// kDouble, kFever and kSlow have entries.
	/// </summary>
	Dictionary<EffectState,string> m_stateMethodName;
	float	m_feverPopTime;
	#endregion

	public void Initialize()
	{
		m_activeEffectStateList = new List<EffectState>();
		m_activeEffectStateList.Clear();

		m_stateMethodName = new Dictionary<EffectState, string>();
		m_stateMethodName.Add(EffectState.kDouble,"endDouble");
		m_stateMethodName.Add(EffectState.kFever,"endFever");
		m_stateMethodName.Add(EffectState.kSlow,"endSlow");

		m_feverPopTime = 0.0f;
	}

	/// <summary>
	/// Hides the UI icon of every listed effect, then empties the list.
	/// </summary>
	public void ClearEffectList()
	{
		for(int i =0; i<m_activeEffectStateList.Count;++i)
		{
			UIManager.Instance.uiEffect.EffectSetActive(m_activeEffectStateList[i],false);
		}
		m_activeEffectStateList.Clear();
	}

	/// <summary>
	/// Answers from the UI's active flag, not from m_activeEffectStateList.
	/// </summary>
	public bool IsSpecial(EffectState _state)
	{
		return UIManager.Instance.uiEffect.IsEffectActive(_state);
	}

	// filet hit time 
	public void SetFishEffect(EffectState _state, float _time)
	{
		// An effect already shown only gets its hit time refreshed, so a second hit never
		// schedules a second repeating end method or adds a duplicate list entry.
		bool _findState = UIManager.Instance.uiEffect.IsEffectActive(_state);

		/// there was an event
		if(_findState)
		{
			UIManager.Instance.uiEffect.SetFishEffectHitTime(_state, _time);
			UIManager.Instance.uiEffect.EffectSetActive(_state, true);
		/// there was't an event
		}
		else
		{
			// Repeats every Time.deltaTime as measured at this call; a state missing from
			// m_stateMethodName throws KeyNotFoundException here.
			InvokeRepeating(m_stateMethodName[_state], 0.0f,Time.deltaTime);
			UIManager.Instance.uiEffect.SetFishEffectHitTime(_state, _time);
			UIManager.Instance.uiEffect.EffectSetActive(_state, true);
			m_activeEffectStateList.Add(_state);
		}	

		UIManager.Instance.uiEffect.SetEffectTransform(m_activeEffectStateList);

		// Fever also turns on the character's fever effect and halts normal spawning; slow also
		// shows the ice overlay.
		switch (_state)
		{
			case EffectState.kFever:
			GameManager.Instance.gameWorld.character.GetCharacterEffect.CharacterEffectSetActive(CharacterEffectState.kFever, true);
			GameManager.Instance.StopSpawn();
				break;
			case EffectState.kSlow :
			UIManager.Instance.uiEffect.EffectSetActive(EffectState.kIce,true);
				break;
		}
	}

	void endSlow()
	{
		EffectState _state = EffectState.kSlow;

		// Each end method has the same shape: a boss battle or a stopped game ends the effect at
		// once, otherwise the UI's IsEndFishEffect is polled with this frame's time and a false
		// answer ends it.
		if(GameManager.Instance.IsBossBattle() || GameManager.Instance.IsGaming == false)
		{
			CancelInvoke("endSlow");
			m_activeEffectStateList.Remove(_state);
			UIManager.Instance.uiEffect.IceClose();
			GameManager.Instance.gameWorld.SetSlow(false);
			UIManager.Instance.uiEffect.EffectSetActive(_state,false);
			UIManager.Instance.uiEffect.SetEffectTransform(m_activeEffectStateList);
			GameManager.Instance.gameWorld.EndSlowAction();
		}
		else
		{
			if(UIManager.Instance.uiEffect.IsEndFishEffect(_state,Time.deltaTime) == false)
			{
				CancelInvoke("endSlow");
				m_activeEffectStateList.Remove(_state);
				UIManager.Instance.uiEffect.IceClose();
				GameManager.Instance.gameWorld.SetSlow(false);
				GameManager.Instance.gameWorld.EndSlowAction();
				UIManager.Instance.uiEffect.SetEffectTransform(m_activeEffectStateList);
			}
		}
	}

	void endFever()
	{
		EffectState _state = EffectState.kFever;

		if(GameManager.Instance.IsBossBattle() || GameManager.Instance.IsGaming == false)
		{
			CancelInvoke("endFever");
			m_activeEffectStateList.Remove(_state);
			UIManager.Instance.uiEffect.EffectSetActive(_state,false);
			UIManager.Instance.uiEffect.SetEffectTransform(m_activeEffectStateList);
			GameManager.Instance.gameWorld.character.GetCharacterEffect.CharacterEffectSetActive(CharacterEffectState.kFever, false);
			GameManager.Instance.StopSpawn();
		}
		else
		{
			m_feverPopTime += Time.deltaTime;
			if(m_feverPopTime >= 0.5f)
				m_feverPopTime = 0.0f;
			
			if(UIManager.Instance.uiEffect.IsEndFishEffect(_state,Time.deltaTime) == false)
			{
				CancelInvoke("endFever");
				m_activeEffectStateList.Remove(_state);
				UIManager.Instance.uiEffect.SetEffectTransform(m_activeEffectStateList);
				GameManager.Instance.gameWorld.character.GetCharacterEffect.CharacterEffectSetActive(CharacterEffectState.kFever, false);
				GameManager.Instance.RestartSpawn();
			}
		}
	}

	void endDouble()
	{
		EffectState _state = EffectState.kDouble;

		if(GameManager.Instance.IsBossBattle() || GameManager.Instance.IsGaming == false)
		{
			CancelInvoke("endDouble");
			m_activeEffectStateList.Remove(_state);
			UIManager.Instance.uiEffect.EffectSetActive(_state,false);
			UIManager.Instance.uiEffect.SetEffectTransform(m_activeEffectStateList);
		}
		else
		{
			if(UIManager.Instance.uiEffect.IsEndFishEffect(_state,Time.deltaTime) == false)
			{
				CancelInvoke("endDouble");
				m_activeEffectStateList.Remove(_state);
				UIManager.Instance.uiEffect.SetEffectTransform(m_activeEffectStateList);
			}
		}
	}
}

/*
 * Game-over sequence. Begin stops sounds, buffs and fever, resets and deactivates input, hides the
 * character's effects and shows the game-over UI effect. Update waits for that effect to end,
 * clears the UI, and then either opens the continue popup or, on a later frame, finishes the game.
 */
using UnityEngine;

public class CharacterLoseProcessor : PelbeLor.Library.IStateProcessor
{
	/// <summary>
	/// when Game Over is complete, It is finished.
	/// </summary>
	bool m_isGameOver;

	Character m_parent;
	/// <summary>
	/// Stored so Update polls the same effect that Begin activated.
	/// </summary>
	EffectState m_currentEffectState;

	public CharacterLoseProcessor( Character parent )
	{
		m_parent = parent;
	}

	public void Begin()
	{
		PelbeLor.Library.Unity.TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxGameover);
		PelbeLor.Library.Unity.TMonoSingleton<SoundManager>.Instance.StopSound (SoundType.kFxBombBurning);
		PelbeLor.Library.Unity.TMonoSingleton<SoundManager>.Instance.StopSound (PelbeLor.Library.Unity.TMonoSingleton<SoundManager>.Instance.CurrentBgmType);

		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.BgController.ResumeBackGroundAni();

		PelbeLor.Library.Unity.TMonoSingleton<BuffManager>.Instance.RemoveBuffAll ();
		// The input object is deactivated just below, which also makes the attack state leave to
		// kInvalid rather than idle.
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.DisableComboFeverTime ();

		//Clear input data
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.ResetClawCombo ();
		//finish input
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.gameObject.SetActive (false);

		//UIeffect
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.PopUpOpen ();

		m_parent.DisabledAllEffect ();

		m_currentEffectState = EffectState.kGameOver;
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive (m_currentEffectState, true);
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiGame.Close ();
		// Cleared on every entry, so each game over goes through the waiting phase first.
		m_isGameOver = false;
	}

	public void Update( float dt )
	{
		// Reached on an Update after the waiting phase has set the flag; this is the only place
		// this processor calls FinishGame.
		if (m_isGameOver) {
			m_parent.StateController.ChangeState (CharacterState.kIdle);
			PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.FinishGame ();
		} else {
			if (PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.IsEffectActive (m_currentEffectState) == false) 
			{
				// The argument tells DisableAll whether death came from the boss.
				PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.DisableAll (m_parent.GetDeadType == DeadType.kBoss);

				PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.PopUpClose ();

				// Without a prior continue, the continue popup opens and the state goes to idle in
				// this same frame.
				if (!PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.Continued) {
					PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.IsGaming = false;
					PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiPopUpContinue.Open ();
					m_parent.StateController.ChangeState (CharacterState.kIdle);
				}

				m_isGameOver = true;
			}
		}
	}

	public void End()
	{
	}

	public bool IsInterruptable()
	{
		return true;
	}

}

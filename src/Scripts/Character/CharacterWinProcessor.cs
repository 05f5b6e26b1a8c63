/*
 * Boss-clear state. Begin awards the boss bonus score, gold and extra time, shows the shine effect
 * and the win result with stars, and speeds up the background. Update counts down a fixed 1.5 s,
 * then clears the boss, returns to idle and starts the result's disappear animation. End hides the
 * shine and the result, stops the stars, and resets the boss bar to 0 before opening it again.
 */
using UnityEngine;

public class CharacterWinProcessor : PelbeLor.Library.IStateProcessor
{
	float m_winTime;

	Character m_parent;

	Animator m_animator;
	const string m_kWinAnimationString = "win";

	public CharacterWinProcessor( Character parent )
	{
		m_parent = parent;
		m_animator = m_parent.transform.Find ("Character").GetComponent<Animator> ();
	}

	public void Begin()
	{
		PelbeLor.Library.Unity.TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxPlayerWin);

		// Counts down rather than up: Update fires once this reaches zero or below, after about 94
		// frames at dt 0.016.
		m_winTime = 1.5f;
		m_animator.Play (m_kWinAnimationString);
		m_parent.GetCharacterEffect.AttackClose ();
		m_parent.GetCharacterEffect.CharacterEffectSetActive (CharacterEffectState.kShine, true);

		float score = PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetBossClearBonusScore();
		// BossClearBonus scales the base score. Example: a base of 1000 with a bonus of 0.2 gives
		// 1200; the float is truncated to int when it is added and shown.
		score += (score * PelbeLor.Library.Unity.TMonoSingleton<GameStatManager>.Instance.BossClearBonus);

		int gold = PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetClearBossGold();

		float time = PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetBossClearBonusTime();
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.AddTime (time);
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.AddScore((int)score);
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetEffectCreateBox.PopBossCatch ((int)score, gold);

		// The boss count rises once per entry into this state.
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.IncreaseBossCount();

		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kResult, true, "_appear" );
		// The result key is the same win string used for the animation.
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.SetResult( m_kWinAnimationString );
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.PlayResultStar( PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.CurrentbossStarValue );
		if (PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.IsCurrentUserBoss) {
			PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiGame.PlayUserPictureAni ();
		}
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.BgController.FastForward (0.3f, 1.2f);
	}

	public void Update( float dt )
	{
		m_winTime -= dt;

		if( m_winTime <= 0.0f )
		{
			PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.ClearBoss();
			// Changes state through the game world's character reference rather than m_parent.
			PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.character.StateController.ChangeState( CharacterState.kIdle );
			PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kResult, true, "_disappear" );
		}
	}

	public void End()
	{
		m_parent.GetCharacterEffect.CharacterEffectSetActive (CharacterEffectState.kShine, false);
		// Leaving this state resets the boss UI: state panel closed, bar emptied to 0 and shown
		// again.
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.Close ();
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossBar.SetBossBar (0.0f);
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossBar.Open ();
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kResult, false );
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.StopResultStar ();
	}

	public bool IsInterruptable()
	{
		return true;
	}

}

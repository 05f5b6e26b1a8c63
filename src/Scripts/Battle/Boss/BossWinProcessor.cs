/*
 * Drives the boss's victory state. Begin turns off input, plays the win animation, clears effects
 * and puts the character into kDie. Update holds the win animation until the animator reports it,
 * then counts down the boss's winTime. After that, it moves the character to kLose on each frame
 * where the game-over effect is not showing.
 */
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class BossWinProcessor : IStateProcessor {
  float m_winTime;
	bool m_winTimeClear;
  Boss m_parent;
  UnityEngine.Animator m_animator;
  const string m_kWinAnimationString = "boss00_win";

	public BossWinProcessor(Boss parent) {
    this.m_parent = parent;
  }

	public void Begin() {
    this.m_animator = this.m_parent.BossAnimator.GetComponent<UnityEngine.Animator>();
    TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxPlayerDefeat);
    TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.gameObject.SetActive(false);

    this.m_winTime = TMonoSingleton<DataManager>.Instance.bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).winTime;
    m_winTimeClear = false;

    this.m_animator.Play(m_kWinAnimationString);
    this.m_parent.GetBossEffect.DisableAllEffect();

    TMonoSingleton<UIManager>.Instance.uiEffect.DisableAll();
    TMonoSingleton<GameManager>.Instance.gameWorld.character.StateController.ChangeState(CharacterState.kDie);
  }

	public void Update(float dt) {
		// Layer 0 may not have entered the win state yet, so the animation is replayed and effects
		// are cleared again before the timer starts.
		if (!m_animator.GetCurrentAnimatorStateInfo(0).IsName(m_kWinAnimationString)) {
      this.m_animator.Play(m_kWinAnimationString);
      this.m_parent.GetBossEffect.DisableAllEffect();
      return;
    }

    if (!m_winTimeClear) {
      m_winTime -= dt;
      if (m_winTime <= 0f) {
				m_winTimeClear = true;
			}

			return;
		}
    
    if (!TMonoSingleton<UIManager>.Instance.uiEffect.IsEffectActive(EffectState.kGameOver)) {
      TMonoSingleton<GameManager>.Instance.gameWorld.character.SetDeadType(DeadType.kBoss);
      TMonoSingleton<GameManager>.Instance.gameWorld.character.StateController.ChangeState(CharacterState.kLose);
    }
  }

	public void End() {
  }

	public bool IsInterruptable()
	{
		return true;
	}
}

/*
 * Runs the boss's wind-up state before an attack. Begin loads a countdown from boss data, shows a
 * danger warning and plays a hand-specific ready animation. After 1.5 seconds, Update swaps the
 * warning for a count display, spawns a guard point or a ball for the player, counts down and
 * moves the boss to kAttack. End hides the ball, the point and the count display, so whatever was
 * spawned is cleared on exit.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using System.Collections.Generic;

public class BossReadyProcessor : IStateProcessor {
  float m_hitTime;
  float m_elapsedTime = 0f;
  Boss m_parent;
  Animator m_animator;
  /// <summary>
  /// Keys are the three hand states; for example, kLeft maps to "boss00_ready02_left". If
  /// CurrentHand is not one of these keys, the lookup in Begin throws.
  /// </summary>
  Dictionary<BossHandState, string> m_animationString;

  /// <summary>
  /// Holds -1 for the left hand and 1 otherwise, and is passed to the ball to mirror it.
  /// </summary>
  int m_dir;

	public BossReadyProcessor(Boss parent) {
    this.m_parent = parent;

    string defaultString = "boss00_ready";
    string leftString = defaultString + "02_left";
    string rightString = defaultString + "02_right";
    string twoHandString = defaultString + "_twohand";

    this.m_animationString = new Dictionary<BossHandState, string>();
    this.m_animationString.Add(BossHandState.kLeft, leftString);
    this.m_animationString.Add(BossHandState.kRight, rightString);
    this.m_animationString.Add(BossHandState.kTwoHand, twoHandString);
  }

	public void Begin() {
    this.m_animator = this.m_parent.BossAnimator.GetComponent<Animator>();

    // A two-handed attack uses defenceTime as the countdown, and a one-handed attack uses
    // avoidTime.
    if (this.m_parent.GetHand() == BossHandState.kTwoHand) {
      this.m_hitTime = TMonoSingleton<DataManager>.Instance
        .bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).defenceTime;
    } else {
      this.m_hitTime = TMonoSingleton<DataManager>.Instance
        .bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).avoidTime;
    }

    this.m_dir = this.m_parent.CurrentHand == BossHandState.kLeft ? -1 : 1;

		this.m_elapsedTime = 0f;

    TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kDanger, true, string.Empty);

    this.m_animator.Play(this.m_animationString[m_parent.CurrentHand]);
  }

	public void Update(float dt) {
    this.m_elapsedTime += dt;

    if (this.m_elapsedTime <= 1.5f) {
      return;
    }

    this.m_hitTime -= Time.deltaTime;
    // The first frame past the delay still sees the danger effect from Begin and turns it off, so
    // the spawn below happens once. Later frames only show the count and check for zero.
    if (TMonoSingleton<UIManager>.Instance.uiEffect.IsEffectActive(EffectState.kDanger)) {

      TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kDanger, false, string.Empty);
      TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kCount, true, string.Empty);

      if (this.m_parent.CurrentHand.Equals(BossHandState.kTwoHand)) {
        TMonoSingleton<GameManager>.Instance.gameWorld.character.GetPoint.SetActive(true);
      } else {
        TMonoSingleton<GameManager>.Instance.gameWorld.character.GetBall.Create(this.m_dir);
      }
    } else {
      TMonoSingleton<UIManager>.Instance.uiEffect.SetCountNumber(this.m_hitTime);

      if (this.m_hitTime <= 0f) {
        m_parent.StateController.ChangeState(BossState.kAttack);
      }
    }
  }

	public void End() {
    TMonoSingleton<GameManager>.Instance.gameWorld.character.GetBall.Destroy();
    TMonoSingleton<GameManager>.Instance.gameWorld.character.GetPoint.SetActive(false);

    TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kCount, false, string.Empty);
  }

	public bool IsInterruptable()
	{
		return true;
	}
}

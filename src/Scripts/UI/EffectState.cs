// UIEffect 의 효과
public enum EffectState
{
	/// <summary>
	/// Each value keys one AnimatorEffect entry that UIEffect.Initialize builds.
	/// </summary>
	kHit,
	kCount,
	kDanger,
	kJudgement,
	kResult,
	kFever,
	kSlow,
	kDouble,
	kGameOver,
	kIce,
}

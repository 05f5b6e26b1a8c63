// TStateController는 0을 "상태 없음"으로 본다
public enum CharacterState
{
	kInvalid = 0,
	kIdle,
	kAttack,
	kHit,
	kAvoid,
	kLose,
	kWin,
	kDie,
	kGacha,
}

/// <summary>
/// Unlike the two enums beside it, this one has no kInvalid, so kSuprise takes zero.
/// </summary>
public enum CharacterEffectState
{
	kSuprise,
	kShine,
	kFever,
}

public enum DeadType
{
	kInvalid = 0,
	kTimeOver,
	kBomb,
	kBoss,
}

/// <summary>
/// Buff kinds; they take the values 0, 1 and 2 in declaration order.
/// </summary>
public enum BuffType {
  kDouble,
  kFever,
  kSlow,
}

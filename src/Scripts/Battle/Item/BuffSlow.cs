/// <summary>
/// A timed buff that reports kSlow and finishes when its base timer expires.
/// </summary>
public class BuffSlow : TimeBasedBuff {

  public BuffSlow(float t) : base(t) {
  }

  public override BuffType GetType() {
    return BuffType.kSlow;
  }
}

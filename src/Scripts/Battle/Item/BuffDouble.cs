/// <summary>
/// A timed buff that reports kDouble and finishes when its base timer expires.
/// </summary>
public class BuffDouble : TimeBasedBuff {

  public BuffDouble(float t) : base(t) {
  }

  public override BuffType GetType() {
    return BuffType.kDouble;
  }
}

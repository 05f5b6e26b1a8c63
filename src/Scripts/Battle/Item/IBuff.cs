/// <summary>
/// A buff reports its kind, with GetType returning BuffType rather than System.Type, and whether it
/// has finished.
/// </summary>
public interface IBuff {
  BuffType GetType();
  bool IsFinish();
}

/// <summary>
/// Maps each buff type to the spawn type of the same name and returns kInvalid for any other type.
/// </summary>
public class BuffHelper {

  public BuffHelper() {
  }

  public static SpawnType BuffTypeToSpawnType(BuffType type) {
    switch (type) {
    case BuffType.kSlow:
      return SpawnType.kSlow;
    case BuffType.kDouble:
      return SpawnType.kDouble;
    case BuffType.kFever:
      return SpawnType.kFever;
    }

    return SpawnType.kInvalid;
  }
}

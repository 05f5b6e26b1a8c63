using System.Collections.Generic;

public static class SpawnHelper
{
    // 효과가 있는 특별한 물고기: 화면에 한 마리만 있어야 한다 (GameManager.spawn)
    public static IEnumerable<SpawnType> GetSpecialTypeList()
    {
        // Adding a type here puts it under the one-on-screen rule.
        return new SpawnType[] { SpawnType.kFever, SpawnType.kSlow, SpawnType.kDouble, SpawnType.kTime };
    }
}

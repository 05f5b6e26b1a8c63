/// <summary>
/// Holds only kMax, which always equals MissionManager.kMissionCount.
/// </summary>
public enum MissionCountType
{
    kMax = MissionManager.kMissionCount,
}

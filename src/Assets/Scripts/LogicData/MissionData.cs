/*
 * Reads one mission's text, level, target type, target value and completion cost from a plist
 * entry.
 */
using System;
using PelbeLor.Library.Data;

public class MissionData
{
    public string text;
    public int level;           // 미션 레벨.
    public MissionType missionType;  // 미션 타입.
    public int value;           // 목표 값
    public MissionRewardType missionRewardType;
    public int rewardValue;
    public int completeCost; // 완료 비용.

    public static MissionData LoadFromPlist(PList plist)
    {
        return new MissionData {
            text = (string)plist["text"], level = (int)plist["level"],
            missionType = (MissionType)Enum.Parse(typeof(MissionType), (string)plist["object"]), value = (int)plist["value"],
            completeCost = (int)plist["completeCost"]
        };
    }
};

/*
 * Holds the global tuning values of a play session: scores, timed effect lengths, coin costs and
 * rewards, and item strengths. LoadFromPlist fills them from one plist entry by key. Each field
 * takes exactly one key, but several keys differ from the field names, so the plist must use the
 * keys exactly as they are spelled in LoadFromPlist.
 */
using PelbeLor.Library.Data;

public class GameData
{
    // 기본 연어, 콤보 연어, 퍼펙트 연어, 컨티뉴 연어 점수
    public int SalmonNormalScore;
    public int SalmonComboScore;
    public int SalmonPerfectScore;
    public int SalmonContinueScore;

    public float CatfishAddDoubleScoreTime;
    public float UnagiAddPlayTime;
    public float TurtleSlowTime;
    public float GoldsalmonFeverTime;
    public float BottleSubPlayTime;
    public float BombSubPlayTime;
    public float FishToCoin;

    public int continueCoin;
    public int scoreUpCoin;
    public int timeUpCoin;
    public int shieldCoin;
    public int blindGiftCoin;

    public int extraTime;
    public int freeCoin;
    public int dailyCoin;
    public int bossToCoin;
    public int salmonCoin;

    public int shieldValue;
    public float scoreUpValue;
    public int timeUpValue;

    public static GameData LoadFromPlist(PList plist)
    {
        // For example, CatfishAddDoubleScoreTime is read from "catfishAddScoreTime" and
        // SalmonNormalScore from "salmonNomalScore". Renaming a key in the plist or here without
        // changing the other side breaks that lookup.
        return new GameData
        {
            SalmonNormalScore = (int)plist["salmonNomalScore"],
            SalmonComboScore = (int)plist["salmonComboScore"],
            SalmonPerfectScore = (int)plist["salmonPerfectScore"],
            SalmonContinueScore = (int)plist["salmonContinueScore"],

            CatfishAddDoubleScoreTime = (float)plist["catfishAddScoreTime"],
            UnagiAddPlayTime = (float)plist["unagiAddPlayTime"],
            TurtleSlowTime = (float)plist["turtleSlowTime"],
            GoldsalmonFeverTime = (float)plist["goldsalmonFeverTime"],
            BottleSubPlayTime = (float)plist["bottleSubPlayTime"],
            BombSubPlayTime = (float)plist["bombSubPlayTime"],
            FishToCoin = (float)plist["fishToCoin"],

            continueCoin = (int)plist["continueCoin"],
            scoreUpCoin = (int)plist["scoreUpCoin"],
            timeUpCoin = (int)plist["timeUpCoin"],
            shieldCoin = (int)plist["shieldCoin"],
            blindGiftCoin = (int)plist["blindGiftCoin"],

            extraTime = (int)plist["extraTime"],
            freeCoin = (int)plist["freeCoin"],
            dailyCoin = (int)plist["dailyCoin"],
            bossToCoin = (int)plist["bossToCoin"],
            salmonCoin = (int)plist["salmonCoin"],

            shieldValue = (int)plist["shieldValue"],
            scoreUpValue = (float)plist["scoreUpValue"],

            timeUpValue = (int)plist["timeUpValue"]
        };
    }
}

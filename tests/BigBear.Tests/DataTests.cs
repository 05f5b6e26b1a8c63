/*
 * Checks the data layer against its sources. It loads the logic tables and compares sample values,
 * with their plist value types, to the shipped XML. It also checks that a value of the wrong type
 * throws, that the saved profile survives a restart and that a corrupt one is replaced, and that a
 * language change persists. Each test gets its own temporary data folder, and calling Start again
 * plays a restart on that folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine;
using Xunit;

// the logic data (DataManager), the saved profile (UserManager) and the language choice (StringBagStorage)
public class DataTests : IDisposable
{
    /// <summary>
    /// Kept before the constructor points DataPath at the temporary folder, so Dispose can restore
    /// it.
    /// </summary>
    readonly string m_dataPath = Engine.DataPath;

    public DataTests() { Engine.DataPath = Directory.CreateTempSubdirectory().FullName; }

    /// <summary>
    /// Deletes the folder and everything in it, then restores the previous path for the tests that
    /// follow.
    /// </summary>
    public void Dispose() { Directory.Delete(Engine.DataPath, true); Engine.DataPath = m_dataPath; }

    // a (re)start: the managers these need, in ApplicationMain's order
    static DataManager Start()
    {
        Engine.Reset();
        TMonoSingleton<UserManager>.Create();
        TMonoSingleton<ResourceManager>.Create();
        // UserManager and ResourceManager are created first because DataManager is created last,
        // after both are running.
        return TMonoSingleton<DataManager>.Create();
    }

    // the value at file/row/key in the shipped plist has the loaded value's type and value
    static void Same(object loaded, string file, string row, string key)
    {
        var dict = XDocument.Load(Path.Combine(Engine.ResourcesPath, "LogicData", file + ".xml")).Root.Element("dict");
        // A plist dict lists each key and then its value, so At finds the first key element whose
        // text is k and returns the element right after it.
        XElement At(XElement d, string k) => d.Elements("key").First(e => e.Value == k).ElementsAfterSelf().First();
        // With a null key, the value is read straight from the row, which suits the flat StringBag
        // file.
        var e = key == null ? At(dict, row) : At(At(dict, row), key);
        // float maps to real, int to integer and anything else to string, so a type mismatch fails
        // before the values are compared.
        Assert.Equal(loaded switch { float => "real", int => "integer", _ => "string" }, e.Name.LocalName);
        // Reals are parsed with the invariant culture, so "1.5" reads the same in any system
        // locale.
        Assert.Equal(loaded, e.Name == "real" ? float.Parse(e.Value, CultureInfo.InvariantCulture) : e.Name == "integer" ? int.Parse(e.Value) : e.Value);
    }

    [Fact]
    public void DataManager_LoadsEveryStorageFromTheShippedFiles()
    {
        var dm = Start();
        Same(dm.gameLevelDataStorage.GetDataPerLevel(1).spawnInterval, "GameLevelData", "1", "spawnInterval");
        Same(dm.gameStageDataStorage.GetStageData(2).bossSpawnFishCount, "GameStageData", "2", "bossSpawnFishCount");
        Same(dm.bossDataStorage.GetBossData(3).avoidTime, "BossData", "3", "avoidTime");
        Same(dm.characterDataStorage.GetCharacterData(1).surpriseTime, "CharactorData", "1", "surpriseTime");
        Same(dm.missionDataStorage.GetMissionData(90).value, "MissionData", "90", "value");
        Same(dm.gameDataStorage.GetGameData(1).FishToCoin, "GameData", "1", "fishToCoin");
        // The probabilities for row 1 come as key/value pairs, and First picks the kBottle entry.
        Same(dm.SpawnProbDataStorage.SpawnProbData[1].First(p => p.Key == SpawnType.kBottle).Value, "SpawnProbData", "1", "kBottle");
        Same(dm.costumeDataStorage.CostumeDataPack[49].cashPrice, "CostumeData", "49", "cashPrice");
        Same(dm.ComboDataStorage.GetComboData(100).increaseValue, "ComboData", "100", "increaseValue");
        Same(dm.UpgradeDataStorage.GetUpgradeData(20).price, "UpgradeData", "20", "price");
        Same(dm.BossModelDataStorage.BossModelDataPack[1000].Name, "BossModelData", "1000", "name");
        Same(dm.OutfitDataStorage.OutfitDataPack[8].unlockLevel, "OutfitData", "8", "unlockLevel");
        Same(dm.purchaseDataStorage.GetPurchaseData(6).value, "purchaseData", "6", "value");
        Same(dm.stringBagStorage.GetString("ui.bingo"), "StringBag_en", "ui.bingo", null);
        Assert.Equal("TitanOne-Regular", dm.stringBagStorage.GetFont("ui.bingo").name);
    }

    [Fact]
    public void AKeyOfTheWrongPlistType_FailsLoudly()
    {
        string resources = Engine.ResourcesPath;
        Engine.ResourcesPath = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Directory.CreateDirectory(Path.Combine(Engine.ResourcesPath, "LogicData"));
            // surpriseTime is written as an integer, where the storage is expected to fail with
            // InvalidCastException rather than convert it.
            File.WriteAllText(Path.Combine(Engine.ResourcesPath, "LogicData", "CharactorData.xml"), "<plist><dict><key>1</key><dict>" +
                "<key>characterHP</key><integer>3</integer><key>attack</key><integer>1</integer><key>surpriseTime</key><integer>1</integer></dict></dict></plist>");
            Engine.Reset();
            // ResourceManager is the only manager this storage's constructor needs here.
            TMonoSingleton<ResourceManager>.Create();
            Assert.Throws<InvalidCastException>(() => new CharacterDataStorage("LogicData/"));
        }
        finally { Directory.Delete(Engine.ResourcesPath, true); Engine.ResourcesPath = resources; }
    }

    [Fact]
    public void Profile_SurvivesARestart_AndACorruptOneIsReplacedByAFreshOne()
    {
        Start();
        var user = TMonoSingleton<UserManager>.Instance;
        user.AddGetItem(7);
        user.IncreaseScoreBonus();
        user.IncreaseAttackDamage();
        user.IncreaseAttackDamage();
        user.ChangeCoin(500);

        Start();
        user = TMonoSingleton<UserManager>.Instance;
        // The item list starts with 0, and the added 7 follows it.
        Assert.Equal((500, "0,7"), (user.GetCoin, string.Join(",", user.GetItemList)));
        // Levels start at 1, so one score bonus increase gives 2, two attack increases give 3, and
        // stamina stays at 1.
        Assert.Equal((2, 1, 3), (user.ScoreBonusLevel, user.StaminaLevel, user.AttakDamageLevel));

        byte[] saved = Convert.FromBase64String(PlayerPrefs.GetString("UserProperty"));
        // Saves only the first half of the profile's bytes, which cannot be read back.
        PlayerPrefs.SetString("UserProperty", Convert.ToBase64String(saved, 0, saved.Length / 2));
        Start();
        user = TMonoSingleton<UserManager>.Instance;
        // A profile that can't be read comes back with default values.
        Assert.Equal((0, "0"), (user.GetCoin, string.Join(",", user.GetItemList)));
        Assert.Equal((1, 1, 1), (user.ScoreBonusLevel, user.StaminaLevel, user.AttakDamageLevel));
        // The fresh profile is written back to PlayerPrefs and can be deserialized again.
        Assert.NotNull(BinaryUtil<UserProperty>.Deserialize(Convert.FromBase64String(PlayerPrefs.GetString("UserProperty"))));
    }

    [Fact]
    public void LanguageChange_SwitchesStrings_IsKept_AndAnUntranslatedStringKeepsTheEnglishFont()
    {
        var strings = Start().stringBagStorage;
        Assert.Equal(SupportLanguage.kEnglish, strings.GetLanguage());
        // A key with no translation, kept so it can be compared after the switch.
        string english = strings.GetString("ui.share.title");
        strings.ChangeLanguage(SupportLanguage.kKorean);
        Assert.Equal("빙고!", strings.GetString("ui.bingo"));
        Assert.Equal("GODOB", strings.GetFont("ui.bingo").name);

        strings = Start().stringBagStorage;
        // Both the language and its strings survive the restart.
        Assert.Equal((SupportLanguage.kKorean, "빙고!"), (strings.GetLanguage(), strings.GetString("ui.bingo")));
        Assert.Equal(english, strings.GetString("ui.share.title"));
        // The untranslated string keeps its English text and the English font.
        Assert.Equal("TitanOne-Regular", strings.GetFont("ui.share.title").name);
    }
}

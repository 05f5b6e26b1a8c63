/*
 * Holds one instance of each logic-data table as a singleton and hands the instances out through
 * read-only properties. Nothing is loaded until Initialize runs, and before that every property
 * returns null. Initialize builds each storage with the same "LogicData/" folder. Each storage
 * constructor reads and parses its file at once, so all tables are ready when Initialize returns.
 * If one constructor throws, that storage and the ones after it stay unassigned.
 */
using PelbeLor.Library.Unity;

public class DataManager : TMonoSingleton<DataManager>
{
    private GameLevelDataStorage m_gameLevelDataStorage;
    public GameLevelDataStorage gameLevelDataStorage
    {
        get
        {
            return m_gameLevelDataStorage;
        }
    }

    private GameStageDataStorage m_gameStageDataStorage;
    public GameStageDataStorage gameStageDataStorage
    {
        get
        {
            return m_gameStageDataStorage;
        }
    }

    private BossDataStorage m_bossDataStorage;
    public BossDataStorage bossDataStorage
    {
        get
        {
            return m_bossDataStorage;
        }
    }

    private CharacterDataStorage m_characterDataStorage;
    public CharacterDataStorage characterDataStorage
    {
        get
        {
            return m_characterDataStorage;
        }
    }

    private MissionDataStorage m_missionDataStorage;
    public MissionDataStorage missionDataStorage
    {
        get
        {
            return m_missionDataStorage;
        }
    }

    private GameDataStorage m_gameDataStorage;
    public GameDataStorage gameDataStorage
    {
        get
        {
            return m_gameDataStorage;
        }
    }

    private CostumeDataStorage m_costumeDataStorage;
    public CostumeDataStorage costumeDataStorage
    {
        get
        {
            return m_costumeDataStorage;
        }
    }

    private SpawnProbDataStorage m_spawnProbDataStorage;
    public SpawnProbDataStorage SpawnProbDataStorage
    {
        get
        {
            return m_spawnProbDataStorage;
        }
    }

    private ComboDataStorage m_comboDataStorage;
    public ComboDataStorage ComboDataStorage
    {
        get
        {
            return m_comboDataStorage;
        }
    }

    private UpgradeDataStorage m_upgradeDataStorage;
    public UpgradeDataStorage UpgradeDataStorage
    {
        get
        {
            return m_upgradeDataStorage;
        }
    }

    private BossModelDataStorage m_bossModelDataStorage;
    public BossModelDataStorage BossModelDataStorage
    {
        get
        {
            return m_bossModelDataStorage;
        }
    }

    private OutfitDataStorage m_outfitDataStorage;
    public OutfitDataStorage OutfitDataStorage
    {
        get
        {
            return m_outfitDataStorage;
        }
    }

    private StringBagStorage m_stringBagStorage;
    public StringBagStorage stringBagStorage
    {
        get
        {
            return m_stringBagStorage;
        }
    }

    private PurchaseDataStorage m_purchaseDataStorage;
    public PurchaseDataStorage purchaseDataStorage
    {
        get
        {
            return m_purchaseDataStorage;
        }
    }

    /// <summary>
    /// Calling this again builds new storages and rereads every file. Later callers of the
    /// properties get the new storages, while references taken earlier keep the old data.
    /// </summary>
    public override void Initialize()
    {
        // The path ends with a slash because each storage appends its bare file name to it; for
        // example, "LogicData/" + "GameData" gives "LogicData/GameData".
        string path = "LogicData/";

        m_gameLevelDataStorage = new GameLevelDataStorage(path);
        m_gameStageDataStorage = new GameStageDataStorage(path);
        m_bossDataStorage = new BossDataStorage(path);
        m_characterDataStorage = new CharacterDataStorage(path);
        m_missionDataStorage = new MissionDataStorage(path);
        m_gameDataStorage = new GameDataStorage(path);
        m_spawnProbDataStorage = new SpawnProbDataStorage(path);
        m_costumeDataStorage = new CostumeDataStorage(path);
        m_comboDataStorage = new ComboDataStorage(path);
        m_upgradeDataStorage = new UpgradeDataStorage(path);
        // While it is built, StringBagStorage also picks the language from the saved preference or
        // from the system language.
        m_stringBagStorage = new StringBagStorage(path);
        m_bossModelDataStorage = new BossModelDataStorage(path);
        m_outfitDataStorage = new OutfitDataStorage(path);
        m_purchaseDataStorage = new PurchaseDataStorage(path);
    }
}

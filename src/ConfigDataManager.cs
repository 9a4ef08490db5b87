/*
 * Reads five config tables from JSON text assets into static fields through LitJson, whose
 * JsonMapper fills each class by matching JSON keys to field names. LoadAllConfig has to run
 * before any field is read; GameStart calls it first, ahead of the save and game setup. The table
 * classes hold lists of records, and the lookup helpers search those lists by id or difficulty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's config tables, read once at start from JSON text assets under Resources/Config.
/// </summary>
public class ConfigDataManager
{
    public static ConfigFighter configFighter;
    public static ConfigAI configAI;
    public static ConfigGameMode configGameMode;
    public static ConfigBattleMap configBattleMap;
    public static ConfigDailyMission configDailyMission;

    public static void LoadAllConfig()
    {
        configFighter = LoadConfig<ConfigFighter>("ConfigFighter");
        configAI = LoadConfig<ConfigAI>("ConfigAI");
        configGameMode = LoadConfig<ConfigGameMode>("ConfigGameMode");
        configBattleMap = LoadConfig<ConfigBattleMap>("ConfigBattleMap");
        configDailyMission = LoadConfig<ConfigDailyMission>("ConfigDailyMission");
    }

    /// <summary>
    /// Resources.Load returns null when no asset exists at Config/{name}, and reading asset.text
    /// then throws, so each table name must match a TextAsset under Resources/Config.
    /// </summary>
    private static T LoadConfig<T>(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>("Config/" + name);
        return JsonMapper.ToObject<T>(asset.text);
    }
}

public class ConfigFighter
{
    public List<ConfigFighterRecord> records;
}

public class ConfigFighterRecord
{
    public int id;
    public string name;
    public string image;
    public string skin_name;
    public CurrencyType price_type;
    /// <summary>
    /// 0 is free, a negative price is sold only in the store.
    /// </summary>
    public int unlock_price;
    /// <summary>
    /// The level asset names, comma separated, weakest first.
    /// </summary>
    public string level_data;

    public string[] GetLevelData()
    {
        // Splits on every comma with no trimming, so "A,B,C" gives three names with index 0 the
        // weakest level, while "A, B" gives "A" and " B".
        return level_data.Split(',');
    }
}

public class ConfigAI
{
    public List<ConfigAIRecord> records;

    public ConfigAIRecord GetRecord(int id)
    {
        // List.Find returns the first record with that id, or null when none matches.
        return records.Find(record => record.id == id);
    }

    public List<ConfigAIRecord> GetAiLevel(int difficult)
    {
        // FindAll returns an empty list, not null, when no record has that difficulty.
        return records.FindAll(record => record.diffcult == difficult);
    }
}

public class ConfigGameMode
{
    public List<ConfigGameModeRecord> records;

    public ConfigGameModeRecord GetRecord(int id)
    {
        return records.Find(record => record.id == id);
    }
}

public class ConfigGameModeRecord
{
    public int id;
    public string name;
    public string rule;
    public int reward;
}

public class ConfigBattleMap
{
    public List<ConfigBattleMapRecord> records;
}

public class ConfigDailyMission
{
    public List<ConfigDailyMissionRecord> records;
}

public class ConfigDailyMissionRecord
{
    public int id;
    public string desciption;
    public int target;
    public int reward;
    public CurrencyType reward_type;
}

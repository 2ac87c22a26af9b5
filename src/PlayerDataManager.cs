/*
 * Keeps each level's best result in a list keyed by group, category and level IDs, and stores the
 * whole list as one JSON string under the PlayerPrefs key "PlayerData". Data starts null, so
 * LoadData, or an assignment to Data, must come before any other call. AddData merges a new result
 * and reports how it compares with the stored one, and SaveData writes the list back. Every lookup
 * scans the whole list; the Where-based ones return new lists on each call.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System.Linq;

/// <summary>
/// Outcome of AddData: Record is the move count now stored for the level, and Award is not set by
/// AddData.
/// </summary>
[System.Serializable]
public class SaveLevelDataResult
{
    public bool IsNewRecord;
    public bool FirstTimeSaved;
    public int Record;
    public int Award;
}

public class PlayerDataManager
{
    public bool IsChanged;
    /// <summary>
    /// Entries are matched on GroupId, CategoryId and LevelId together.
    /// </summary>
    public List<PlayerLevelData> Data;

    // IsNewRecord is set when saved for the first time or when a new record is reached
    public SaveLevelDataResult AddData(PlayerLevelData newData)
    {
        var result = new SaveLevelDataResult();
        // If two entries share all three IDs, Find returns the first one.
        var data = Data.Find(x => x.GroupId == newData.GroupId
                                          && x.CategoryId == newData.CategoryId
                                          && x.LevelId == newData.LevelId);

        // Example with 2 stars in 15 moves stored: 3 stars in 20 moves is a record because it has
        // more stars. 2 stars in 12 moves is a record because it has fewer moves. 2 stars in 15
        // moves is not a record, so Record stays 15.
        if (data != null)
        {
            //thang nen diem moi hon, it luot hon -> new record
            if (data.nStar < newData.nStar || (data.nStar == newData.nStar && data.nMoves > newData.nMoves))
            {
                data.nStar = newData.nStar;
                data.nMoves = newData.nMoves;
                result.IsNewRecord = true;
                result.Record = newData.nMoves;
            }
            else
            {
                result.Record = data.nMoves;
            }
            // Parameter1 is overwritten on every save of an existing level, whether or not the
            // save is a record.
            data.Parameter1 = newData.Parameter1;
        }
        else
        {
            // The passed object itself is stored, so later changes to newData also change the
            // stored entry.
            Data.Add(newData);
            result.IsNewRecord = true;
            result.Record = newData.nMoves;
            result.FirstTimeSaved = true;
        }
        return result;
    }


    public PlayerLevelData GetLevelData(int groupId, int categoryId, int levelId)
    {
        return Data.Find(x => x.GroupId == groupId
                              && x.CategoryId == categoryId
                              && x.LevelId == levelId);
    }

    public List<PlayerLevelData> GetCategoryGroupData(int groupId)
    {
        return Data.Where(x => x.GroupId == groupId).ToList();
    }

    public List<PlayerLevelData> GetCategoryData(int groupId, int categoryId)
    {
        return Data.Where(x => x.GroupId == groupId && x.CategoryId == categoryId).ToList();
    }

    public PlayerLevelData GetLevelData(LevelDatabaseController controller)
    {
        return Data.Find(x => x.GroupId == controller.GroupIndex
                              && x.CategoryId == controller.CategoryIndex
                              && x.LevelId == controller.LevelIndex);
    }

    public void LoadData()
    {
        // GetString returns an empty string when the key is absent, and deserializing that yields
        // null, which the next check replaces with an empty list.
        Data = JsonConvert.DeserializeObject<List<PlayerLevelData>>(PlayerPrefs.GetString("PlayerData"));

        if (Data == null)
            Data = new List<PlayerLevelData>();
    }

    /// <summary>
    /// Serializes the entire list on each call, replacing the previous string.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetString("PlayerData", JsonConvert.SerializeObject(Data));
    }
}

/*
 * Keeps the last level index recorded for each group and category pair, plus the most recent entry
 * overall, as JSON strings in PlayerPrefs. Load must run before Add or Find, which both use Data.
 * Add updates or inserts the entry, replaces Last and writes both keys back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


/// <summary>
/// DTO
/// </summary>
public static class LevelIndexSaver
{
    public static List<LevelIndex> Data;
    public static LevelIndex Last; // Last selected.

    public static void Load()
    {
        // When either key deserializes to null, the defaults below take over: an empty list and a
        // 0,0,0 entry.
        Data = JsonConvert.DeserializeObject<List<LevelIndex>>(PlayerPrefs.GetString("LevelIndexSaver"));
        Last = JsonConvert.DeserializeObject<LevelIndex>(PlayerPrefs.GetString("LastIndexSaver"));

        if (Data == null)
        {
            Data = new List<LevelIndex>();
        }

        if (Last == null)
        {
            Last = new LevelIndex()
            {
                GroupId = 0,
                CategoryId = 0,
                LevelId = 0
            };
        }
    }

    private static void Save()
    {
        PlayerPrefs.SetString("LevelIndexSaver", JsonConvert.SerializeObject(Data));
        PlayerPrefs.SetString("LastIndexSaver", JsonConvert.SerializeObject(Last));
    }

    public static void Add(int groupIndex, int categoryIndex, int levelIndex)
    {
        // The pair acts as the key, so a second Add for the same group and category overwrites
        // LevelId instead of adding a duplicate.
        var item = Find(groupIndex, categoryIndex);

        if (item == null)
        {
            item = new LevelIndex()
            {
                GroupId = groupIndex,
                CategoryId = categoryIndex,
                LevelId = levelIndex
            };

            Data.Add(item);
        }
        else
        {
            item.LevelId = levelIndex;
        }

        // This is a separate object from the list entry, so editing one later doesn't change the
        // other.
        Last = new LevelIndex()
        {
            GroupId = groupIndex,
            CategoryId = categoryIndex,
            LevelId = levelIndex
        };

        Save();
    }

    public static LevelIndex Find(int groupIndex, int categoryIndex)
    {
        // Returns the first match, or null when there is none.
        return Data.Find(x => x.GroupId == groupIndex && x.CategoryId == categoryIndex);
    }
}

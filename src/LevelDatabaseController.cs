using UnityEngine;

/// <summary>
/// A cursor over the level database: the current group, category and level, and the moves
/// between them. The current group, category or level is null when its index is out of range.
/// </summary>
public class LevelDatabaseController
{
    public LevelDatabase Database;

    public int GroupIndex { get; set; }
    public int CategoryIndex { get; set; }
    public int LevelIndex { get; set; }

    public LevelDatabaseController(LevelDatabase database)
    {
        Database = database;
    }

    public CategoryGroup CategoryGroup
    {
        get
        {
            if (Database == null || Database.CategoryGroups == null || GroupIndex < 0 || GroupIndex >= Database.CategoryGroups.Count)
            {
                return null;
            }

            return Database.CategoryGroups[GroupIndex];
        }
    }

    public Category Category
    {
        get
        {
            var group = CategoryGroup;
            if (group == null || group.Categories == null || CategoryIndex < 0 || CategoryIndex >= group.Categories.Count)
            {
                return null;
            }

            return group.Categories[CategoryIndex];
        }
    }

    public Level Level
    {
        get
        {
            var category = Category;
            if (category == null || LevelIndex < 0 || LevelIndex >= category.Count)
            {
                return null;
            }

            return category[LevelIndex];
        }
    }

    public bool IsLastInCategory()
    {
        var category = Category;
        return category == null || LevelIndex >= category.Count - 1;
    }

    /// <summary>
    /// The last level of the last category of the last group.
    /// </summary>
    public bool IsLast()
    {
        var group = CategoryGroup;
        if (group == null)
        {
            return true;
        }

        return GroupIndex >= Database.CategoryGroups.Count - 1
               && CategoryIndex >= group.Categories.Count - 1
               && IsLastInCategory();
    }

    /// <summary>
    /// Moves to the next level, else to the first level of the next category, else to the first
    /// level of the first category of the next group. At the very last level nothing changes.
    /// </summary>
    public void Next()
    {
        var group = CategoryGroup;
        if (group == null)
        {
            return;
        }

        if (!IsLastInCategory())
        {
            LevelIndex++;
        }
        else if (CategoryIndex < group.Categories.Count - 1)
        {
            CategoryIndex++;
            LevelIndex = 0;
        }
        else if (GroupIndex < Database.CategoryGroups.Count - 1)
        {
            GroupIndex++;
            CategoryIndex = 0;
            LevelIndex = 0;
        }
    }

    /// <summary>
    /// Moves to the last level saved by LevelIndexSaver; a saved place that the database no longer
    /// has falls back to the first level.
    /// </summary>
    public void Load()
    {
        var last = LevelIndexSaver.Last;
        if (last == null)
        {
            GroupIndex = 0;
            CategoryIndex = 0;
            LevelIndex = 0;
            return;
        }

        GroupIndex = last.GroupId;
        CategoryIndex = last.CategoryId;
        LevelIndex = last.LevelId;

        if (Level == null)
        {
            Debug.LogWarning("Saved level " + GroupIndex + "/" + CategoryIndex + "/" + LevelIndex + " not found, back to the first level");
            GroupIndex = 0;
            CategoryIndex = 0;
            LevelIndex = 0;
        }
    }

    /// <summary>
    /// 0-based index of the current level counted over every group and category before it.
    /// </summary>
    public int GlobalLevelIndex()
    {
        var index = 0;
        for (var g = 0; g < GroupIndex && g < Database.CategoryGroups.Count; g++)
        {
            foreach (var category in Database.CategoryGroups[g].Categories)
            {
                index += category.Count;
            }
        }

        var group = CategoryGroup;
        if (group != null)
        {
            for (var c = 0; c < CategoryIndex && c < group.Categories.Count; c++)
            {
                index += group.Categories[c].Count;
            }
        }

        return index + LevelIndex;
    }

    /// <summary>
    /// 1-based number of the current level over the whole database.
    /// </summary>
    public int GlobalLevel()
    {
        return GlobalLevelIndex() + 1;
    }
}

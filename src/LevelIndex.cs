/*
 * Serializable triple of group, category and level ids that together address one level.
 */
using System;

[Serializable]
public class LevelIndex
{
    public int GroupId;
    public int CategoryId;
    public int LevelId;

    /// <summary>
    /// Leaves all three ids at zero.
    /// </summary>
    public LevelIndex()
    {

    }

    public LevelIndex(int groupId, int categoryId, int levelId)
    {
        GroupId = groupId;
        CategoryId = categoryId;
        LevelId = levelId;
    }
}

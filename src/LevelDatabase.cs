/*
 * ScriptableObject asset, made from the editor's Create menu, that stores category groups.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelDatabase.asset", menuName = "Sample/LevelDatabase")]
public class LevelDatabase : ScriptableObject
{
    public List<CategoryGroup> CategoryGroups;


}

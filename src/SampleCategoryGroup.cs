/*
 * Category group asset whose Inspector context-menu entry Rename sets each category's Name to
 * "Level pack N", numbered from 1 by position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Category Group.asset", menuName = "Sample/Category Group")]
public class SampleCategoryGroup : CategoryGroup
{
    [ContextMenu("Rename")]
    private void Rename()
    {
        for (int i = 0; i < Categories.Count; i++)
        {
            Categories[i].Name = "Level pack " + (i + 1);
        }
    }
}

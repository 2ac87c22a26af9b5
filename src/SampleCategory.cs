/*
 * Category asset backed by a list of SampleLevel, which the indexer, Count and IndexOf all read. A
 * level that is not a SampleLevel is cast to null and then searched for as null.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Category.asset", menuName = "Sample/Category")]
public class SampleCategory : Category
{
    public List<SampleLevel> SampleLevels;
    public override Level this[int index] => SampleLevels[index];
    
    public override int Count => SampleLevels.Count;
    
    private int _indexOf;

    public override int IndexOf(Level level)
    {
        return SampleLevels.IndexOf(level as SampleLevel);
    }
}

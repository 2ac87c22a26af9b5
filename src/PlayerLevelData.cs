/*
 * Holds one level's best star count and move count, identified by three IDs and serialized as
 * JSON.
 */
using UnityEngine;

public class PlayerLevelData
{
    public int LevelId{get;set;}
    public int CategoryId{get;set;}
    public int GroupId{get;set;}
    public int nStar{get;set;}
    public int nMoves{get;set;}
    public int Parameter1 { get; set; }
}

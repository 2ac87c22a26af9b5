/*
 * Serialized edge of a level; Matrix counts unlocked edges in both directions and locked ones from
 * startId to endId only.
 */
using System;
[Serializable]
public class OneLineEdge
{
    public int id;
    public string start;
    public string end;
    public int startId;
    public int endId;
    public bool locked;
    public bool repeat;
}

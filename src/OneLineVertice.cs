/*
 * Serialized vertex with x and y coordinates and a string id; edges refer to vertices by their
 * list index.
 */
using System;
[Serializable]
public class OneLineVertice
{
    public int x;
    public string id;
    public int y;
}

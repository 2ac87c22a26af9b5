/*
 * Serializable save data that holds a score and a hint count.
 */
using System;

[Serializable]
public class GameSaveBase
{
    public int Score;
    public int HintCount;
}

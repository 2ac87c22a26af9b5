/// <summary>
/// Serializable data holding one flag for whether a level has an award.
/// </summary>
[System.Serializable]
public class Level
{
    public bool HasAward;
}

/// <summary>
/// Declares two enums: four screens and four load or unload statuses.
/// </summary>
public enum ScreenEnum
{
    Menu = 0,
    Category = 1,
    Level = 2,
    Play = 3
}

public enum ScreenStatus
{
    StartUnload = 0,
    Unloaded = 1,
    StartLoad = 2,
    Loaded = 3
}

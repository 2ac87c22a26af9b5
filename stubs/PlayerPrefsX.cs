// Stand-in for PlayerPrefsX (the PlayerPrefs add-on script, not its code): a small own implementation
// written from the game's calls. A bool is stored as the PlayerPrefs int 1 / 0.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }
}

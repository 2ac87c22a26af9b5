/*
 * Sets itself as the static Instance when Awake runs, and offers empty virtual game-flow hooks for
 * subclasses to fill in.
 */
using UnityEngine;
public class LevelManager : FenraroView
{
    public static LevelManager Instance;
    public bool ResetPlayerPref;

    protected override void Awake()
    {
        base.Awake();
        // If several instances wake, the last one overwrites Instance.
        Instance = this;
    }

    public virtual void ContinueGame()
    {
    }

    public virtual void NewGame()
    {
    }

    public virtual void Replay()
    {
    }

    public virtual void Next()
    {
    }

    public virtual bool ValidShowAds()
    {
        // Ads are allowed unless a subclass overrides this.
        return true;
    }

}

// Stand-in for an ad network SDK (not rebuilt): no network, no payments. An ad unit is ready as soon
// as it is asked to load; Show "shows" it by writing a line to the log and reports its callbacks at
// once, in order. Deterministic: nothing depends on time or chance.
using System;
using UnityEngine;

namespace AdNetwork
{
    public enum AdFormat
    {
        Interstitial,
        RewardedVideo
    }

    public class AdUnit
    {
        public readonly AdFormat Format;
        public readonly string UnitId;

        public event Action Loaded;
        public event Action FailedToLoad;
        public event Action Opened;
        public event Action Rewarded;
        public event Action Closed;

        public bool IsLoaded { get; private set; }

        public AdUnit(AdFormat format, string unitId)
        {
            Format = format;
            UnitId = unitId;
        }

        public void Load()
        {
            if (IsLoaded)
            {
                return;
            }

            IsLoaded = true;
            Loaded?.Invoke();
        }

        /// <summary>
        /// Shows a loaded ad and returns true; an ad that is not loaded reports FailedToLoad and
        /// returns false. Either way the unit must be loaded again before the next show.
        /// </summary>
        public bool Show()
        {
            if (!IsLoaded)
            {
                FailedToLoad?.Invoke();
                return false;
            }

            IsLoaded = false;
            Debug.Log("AdNetwork: showing " + Format + " " + UnitId);
            Opened?.Invoke();

            if (Format == AdFormat.RewardedVideo)
            {
                Rewarded?.Invoke();
            }

            Closed?.Invoke();

            return true;
        }
    }
}

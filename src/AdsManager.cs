using AdNetwork;
using ObvoTra.Kernel;
using UniRx;
using UnityEngine;

/// <summary>
/// Runs the ads (kernel scene): handles AdsRequestCommand for interstitials and rewarded videos and
/// publishes AdsCallBackEvent as the ad network reports. Both units are loaded on start and again
/// after each show; VideoAdsReady tells whether a rewarded video can be shown now. Interstitials
/// show only while the level manager allows ads.
/// </summary>
public class AdsManager : FenraroComponent
{
    public static AdsManager Instance;

    public BoolReactiveProperty VideoAdsReady = new BoolReactiveProperty();

    public string InterstitialUnitId = "interstitial";
    public string VideoUnitId = "rewarded_video";

    [System.NonSerialized] public AdUnit Interstitial;
    [System.NonSerialized] public AdUnit Video;

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    protected override void Register()
    {
        base.Register();
        Interstitial = CreateUnit(AdFormat.Interstitial, InterstitialUnitId, AdsType.Interstitial, null);
        Video = CreateUnit(AdFormat.RewardedVideo, VideoUnitId, AdsType.Video, VideoAdsReady);

        OnEvent<AdsRequestCommand>().Subscribe(HandleRequest);

        Interstitial.Load();
        Video.Load();
    }

    private AdUnit CreateUnit(AdFormat format, string unitId, AdsType adsType, BoolReactiveProperty ready)
    {
        var unit = new AdUnit(format, unitId);
        unit.Loaded += () =>
        {
            ready?.Value = true;
            Publish(new AdsCallBackEvent(adsType, AdsCallBackEnum.Loaded));
        };
        unit.FailedToLoad += () =>
        {
            ready?.Value = false;
            Publish(new AdsCallBackEvent(adsType, AdsCallBackEnum.FailedToload));
        };
        unit.Opened += () =>
        {
            ready?.Value = false;
            Publish(new AdsCallBackEvent(adsType, AdsCallBackEnum.Opening));
        };
        unit.Rewarded += () => Publish(new AdsCallBackEvent(adsType, AdsCallBackEnum.AdRewarded));
        unit.Closed += () =>
        {
            Publish(new AdsCallBackEvent(adsType, AdsCallBackEnum.Closed));
            unit.Load();
        };
        return unit;
    }

    private AdUnit UnitOf(AdsType adsType)
    {
        switch (adsType)
        {
            case AdsType.Interstitial:
                return Interstitial;
            case AdsType.Video:
                return Video;
            default:
                return null;
        }
    }

    private void HandleRequest(AdsRequestCommand command)
    {
        var unit = UnitOf(command.AdsType);
        if (unit == null)
        {
            Debug.Log("Ads: " + command.AdsType + " is not supported");
            return;
        }

        switch (command.Request)
        {
            case AdsRequestEnum.Show:
                if (command.AdsType == AdsType.Interstitial && LevelManager.Instance != null && !LevelManager.Instance.ValidShowAds())
                {
                    return;
                }

                if (!unit.Show())
                {
                    unit.Load();
                }

                break;
            case AdsRequestEnum.Load:
                unit.Load();
                break;
            case AdsRequestEnum.Hide:
            case AdsRequestEnum.Destroy:
                // Full-screen ads close by themselves; there is nothing on screen to hide.
                break;
        }
    }
}

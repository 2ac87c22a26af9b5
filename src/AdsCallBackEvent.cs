/// <summary>
/// Message pairing an ad type with the callback outcome reported for it.
/// </summary>
public class AdsCallBackEvent
{
    public AdsType AdsType;
    public AdsCallBackEnum CallBack;
    public AdsCallBackEvent(AdsType type, AdsCallBackEnum callBack)
    {
        AdsType = type;
        CallBack = callBack;
    }
}

/*
 * A UI button publishes an ad request command, carrying the ad type and request kind set on the
 * component, whenever it is clicked.
 */
using ObvoTra.Kernel;
using UnityEngine;
using UnityEngine.UI;

public class AdsRequestCommand
{
    public AdsType AdsType;
    public AdsRequestEnum Request;

    public AdsRequestCommand(AdsType adsType, AdsRequestEnum request)
    {
        AdsType = adsType;
        Request = request;
    }
}

[RequireComponent(typeof(Button))]
public class RequestAdsButton : FenraroComponent
{
    public AdsType AdsType;
    public AdsRequestEnum Request;
    protected override void Register()
    {
        base.Register();
        var button = GetComponent<Button>();
        // The listener reads AdsType and Request when the click happens, so values changed after
        // registration are still the ones sent.
        button.onClick.AddListener(() =>
        {
            Publish(new AdsRequestCommand(AdsType,Request));
        });
    }
}

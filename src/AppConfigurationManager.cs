/*
 * Opens store pages for rating the app and for listing more of the developer's apps, picking one
 * of two store schemes by ForAMZ. Instance is assigned in Start, so it is still null for any code
 * that reads it before this Start has run.
 */
using UnityEngine;
using ObvoTra.Kernel;

public class AppConfigurationManager : FenraroComponent
{
    public static AppConfigurationManager Instance;
    public bool ForAMZ;
    public string PackageName;
    public string IOSAppID;
    public string GooglePlayDeveloperURL = "https://play.google.com/store/apps/developer?id=ABC";
    public string IOSDeveloperURL = "https://itunes.apple.com/developer/my-name/id101010101";

    void Start()
    {
        Instance = this;
    }

    public void RateUs()
    {
        // The analytic event is published before the store branch, so a rate click is recorded
        // whichever store is opened.
        Publish(new AnalyticLogEvent("rate_click"));
        //rate google play
        if (!ForAMZ)
            Application.OpenURL("market://details?id=" + PackageName);
        //rate amz
        else
        {
            Application.OpenURL("amzn://apps/android?p=" + PackageName);
        }
    }

    public void MoreGame()
    {
        if (!ForAMZ)
        {
            Application.OpenURL(GooglePlayDeveloperURL);
        }
        //more game amz
        else
        {
            Application.OpenURL("amzn://apps/android?p=" + PackageName + "&showAll=1");
        }
    }

    void Update()
    {

    }
}

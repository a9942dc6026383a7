// Stand-in for the attribution service (AppsFlyer): it keeps the ad types reported to it.
using System.Collections.Generic;

public class AppsFlyerObject
{
    public static AppsFlyerObject Instance { get; } = new AppsFlyerObject();

    public readonly List<string> AdsWatched = new List<string>();

    public void TrackAdsWatched(string adType)
    {
        AdsWatched.Add(adType);
    }
}

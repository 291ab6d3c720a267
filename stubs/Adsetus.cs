// Stand-in for the Adsetus ad SDK, not the SDK itself: no ad network is reached. After Init an ad
// is always loaded, and ShowAd writes a line saying that an ad was shown.
using System;

public static class Adsetus
{
    private static bool _isInited;

    public static void Init(string appId) => _isInited = true;
    public static bool IsAdLoaded() => _isInited;
    public static void ShowAd() => Console.WriteLine("Adsetus: an ad was shown");

    // Drops the Init, as a new start of the program would.
    public static void Reset() => _isInited = false;
}

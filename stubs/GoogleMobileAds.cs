// Stand-in for AdMob (GoogleMobileAds.Api): no ad network; banners and interstitials print what a
// player would see.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request) => Console.WriteLine("Banner loaded");

        public void Show() => Console.WriteLine("Banner shows");

        public void Hide() => Console.WriteLine("Banner hidden");

        public void Destroy() => Console.WriteLine("Banner destroyed");
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        /// <summary>
        /// Loads at once here, so IsLoaded is true right after LoadAd; the real SDK loads over the
        /// network and reports later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("Interstitial loaded");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Console.WriteLine("Interstitial shows");
        }

        public void Destroy() => Console.WriteLine("Interstitial destroyed");
    }
}

using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class admobads : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;

    private bool isTesting = false;
    public InputField rewardText;

    private string myadMobBannerId = "YOUR_ADMOB_BANNER_UNIT_ID";
    private string myadMobfullAdId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    //test Ids
    private string admobTestBannerId = "ca-app-pub-3940256099942544/6300978111";//this is the testId
    private string admobTestfullBannerId = "ca-app-pub-3940256099942544/1033173712";

    //how many clicks to the game till next ad gets shown
    int clicksTillNextAd = 3;


    // Use this for initialization
    void Start()
    {
        Debug.Log("admobs first load");
        string myAppId;

        if (isTesting)
        {//if testing just use their id
            myAppId = admobTestBannerId;//works
        }
        else
        {
            myAppId = "YOUR_ADMOB_APP_ID"; 
        }

        MobileAds.Initialize(myAppId);
        // The banner must be created before RequestBanner runs, because RequestBanner uses
        // bannerView.
        populateBannerAd();

        // This creates the interstitial that gameOver and destroyBanners rely on.
        RequestInterstitial();
        RequestBanner();
        clicksTillNextAd = 3;

    }

    public void hideBannerAd()
    {
        bannerView.Hide();
    }

    public void showBannerAd()
    {
        bannerView.Show();
    }

    public void gameOver()
    {
        hideBannerAd();
        // Starting from 3, the first game-over drops the count to 2 and loads an ad, and the
        // second drops it to 1 and shows it. So ads appear on game-overs 2, 4, 6 and so on.
        clicksTillNextAd--;
        //one click before the ad is due, load it
        if (clicksTillNextAd == 2)
        {

            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
        if (clicksTillNextAd <= 1)
        {//show full ad then restart game
            showFullAd();
        }
    }

    void showFullAd()
    {
        // The reset happens even when no ad has loaded, so a missed ad waits a full cycle.
        clicksTillNextAd = 3;//reset counter
        if (interstitial.IsLoaded())
        {//show a ad
            interstitial.Show();
        }

    }

    private void RequestInterstitial()
    {
        if (isTesting)
        {
            // Initialize an InterstitialAd.
            interstitial = new InterstitialAd(admobTestfullBannerId);

        }
        else
        {
            interstitial = new InterstitialAd(myadMobfullAdId);//my adUnit
        }
    }

    void populateBannerAd()
    {
        if (isTesting)
        {
            bannerView = new BannerView(admobTestBannerId, AdSize.SmartBanner, AdPosition.Bottom);
        }
        else
        {
            bannerView = new BannerView(myadMobBannerId, AdSize.SmartBanner, AdPosition.Bottom);
        }

    }
    public void RequestBanner()
    {
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
        bannerView.Show();
    }



    void OnApplicationQuit()
    {
        destroyBanners();
    }

    public void destroyBanners()
    {
        bannerView.Destroy();
        interstitial.Destroy();
    }

}

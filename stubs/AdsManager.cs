// Stand-in for the game's ad service (AdMob and Unity Ads are not rebuilt): each call prints the ad asked for and shows none.
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void ShowBannerAtTop()
    {
        Console.WriteLine("ad: banner at top");
    }

    public void HideBanner()
    {
        Console.WriteLine("ad: banner hidden");
    }

    public void ShowInterstitial()
    {
        Console.WriteLine("ad: interstitial");
    }

    public void ShowUnityRewardedAdd()
    {
        Console.WriteLine("ad: rewarded");
    }

    public void Level_Selection_Admob_Unity_CB()
    {
        Console.WriteLine("ad: level selection");
    }

    public void Level_Clear_CB_Unity_Admob()
    {
        Console.WriteLine("ad: level clear");
    }

    public void Level_Fail_CB_Unity_Admob()
    {
        Console.WriteLine("ad: level fail");
    }

    public void Level_Exit_CB_Unity_Admob()
    {
        Console.WriteLine("ad: exit");
    }
}

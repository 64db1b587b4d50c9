// Stand-in for the Appodeal SDK's client interface, which each platform's client implements.
namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Only ten calls here; the real interface declares many more.
    /// </summary>
    public interface IAppodealAdsClient
    {
        void setTesting(bool test);
        void confirm(int adTypes);
        void setBannerCallbacks(IBannerAdListener listener);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
        void setSkippableVideoCallbacks(ISkippableVideoAdListener listener);
        void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
        void initialize(string appKey, int adTypes);
        bool isLoaded(int adTypes);
        bool show(int adTypes);
        void hide(int adTypes);
    }
}

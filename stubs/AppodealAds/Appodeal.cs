// Stand-in for the Appodeal SDK's Appodeal API: every call goes to the factory's client.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int SKIPPABLE_VIDEO = 2;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int REWARDED_VIDEO = 128;

        private static IAppodealAdsClient _client;

        private static IAppodealAdsClient Client
        {
            get
            {
                if (_client == null)
                    _client = AppodealAdsClientFactory.GetAppodealAdsClient();
                return _client;
            }
        }

        public static void setTesting(bool test) { Client.setTesting(test); }
        public static void confirm(int adTypes) { Client.confirm(adTypes); }
        public static void setBannerCallbacks(IBannerAdListener listener) { Client.setBannerCallbacks(listener); }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { Client.setInterstitialCallbacks(listener); }
        public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { Client.setSkippableVideoCallbacks(listener); }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { Client.setRewardedVideoCallbacks(listener); }
        public static void initialize(string appKey, int adTypes) { Client.initialize(appKey, adTypes); }
        public static bool isLoaded(int adTypes) { return Client.isLoaded(adTypes); }
        public static bool show(int adTypes) { return Client.show(adTypes); }
        public static void hide(int adTypes) { Client.hide(adTypes); }
    }
}

// Stand-in for the Appodeal SDK's Android client: a plain ad service, no real ads and no network.
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        private const int BannerTypes = Appodeal.BANNER | Appodeal.BANNER_BOTTOM;
        /// <summary>
        /// Every rewarded video pays this fixed reward here; the real SDK reports the app's
        /// configured one.
        /// </summary>
        private const int RewardAmount = 5000;
        private const string RewardName = "points";

        private IBannerAdListener _banner;
        private IInterstitialAdListener _interstitial;
        private ISkippableVideoAdListener _skippable;
        private IRewardedVideoAdListener _rewarded;
        private int _loaded;
        private bool _bannerShown;

        /// <summary>
        /// Both do nothing here; the real client passes them on to the SDK.
        /// </summary>
        public void setTesting(bool test) { }
        public void confirm(int adTypes) { }
        public void setBannerCallbacks(IBannerAdListener listener) { _banner = listener; }
        public void setInterstitialCallbacks(IInterstitialAdListener listener) { _interstitial = listener; }
        public void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { _skippable = listener; }
        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { _rewarded = listener; }

        /// <summary>
        /// Every requested type counts as loaded at once and its loaded callback fires during the
        /// call, where the real SDK loads over the network and reports later.
        /// </summary>
        public void initialize(string appKey, int adTypes)
        {
            adTypes = WithBanners(adTypes);
            _loaded |= adTypes;
            if ((adTypes & BannerTypes) != 0 && _banner != null)
                _banner.onBannerLoaded();
            if ((adTypes & Appodeal.INTERSTITIAL) != 0 && _interstitial != null)
                _interstitial.onInterstitialLoaded();
            if ((adTypes & Appodeal.SKIPPABLE_VIDEO) != 0 && _skippable != null)
                _skippable.onSkippableVideoLoaded();
            if ((adTypes & Appodeal.REWARDED_VIDEO) != 0 && _rewarded != null)
                _rewarded.onRewardedVideoLoaded();
        }

        public bool isLoaded(int adTypes)
        {
            return (WithBanners(adTypes) & _loaded) != 0;
        }

        // Shows the first loaded type of the mask; a shown ad is loaded again at once.
        public bool show(int adTypes)
        {
            int types = WithBanners(adTypes) & _loaded;
            if ((types & BannerTypes) != 0)
            {
                _bannerShown = true;
                if (_banner != null)
                    _banner.onBannerShown();
            }
            else if ((types & Appodeal.INTERSTITIAL) != 0)
            {
                if (_interstitial != null)
                    _interstitial.onInterstitialShown();
            }
            else if ((types & Appodeal.SKIPPABLE_VIDEO) != 0)
            {
                if (_skippable != null)
                {
                    _skippable.onSkippableVideoShown();
                    _skippable.onSkippableVideoFinished();
                    _skippable.onSkippableVideoClosed();
                }
            }
            else if ((types & Appodeal.REWARDED_VIDEO) != 0)
            {
                if (_rewarded != null)
                {
                    _rewarded.onRewardedVideoShown();
                    _rewarded.onRewardedVideoFinished(RewardAmount, RewardName);
                    _rewarded.onRewardedVideoClosed();
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public void hide(int adTypes)
        {
            if ((WithBanners(adTypes) & BannerTypes) != 0)
                _bannerShown = false;
        }

        // Any banner position stands for the banner.
        private static int WithBanners(int adTypes)
        {
            return (adTypes & BannerTypes) != 0 ? adTypes | BannerTypes : adTypes;
        }
    }
}

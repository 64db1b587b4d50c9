namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Interface containing callbacks for banner events from native code.
    /// </summary>
    public interface IBannerAdListener
    {
        void onBannerLoaded();

        void onBannerFailedToLoad();

        void onBannerShown();

        void onBannerClicked();
    }

    /// <summary>
    /// Interface containing callbacks for interstitial events from native code.
    /// </summary>
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();

        void onInterstitialFailedToLoad();

        void onInterstitialShown();

        void onInterstitialClicked();

        void onInterstitialClosed();
    }

    /// <summary>
    /// Interface containing callbacks for skippable video events from native code.
    /// </summary>
    public interface ISkippableVideoAdListener
    {
        void onSkippableVideoLoaded();

        void onSkippableVideoFailedToLoad();

        void onSkippableVideoShown();

        void onSkippableVideoClosed();

        void onSkippableVideoFinished();
    }

    /// <summary>
    /// Interface containing callbacks for rewarded video events from native code.
    /// </summary>
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();

        void onRewardedVideoFailedToLoad();

        void onRewardedVideoShown();

        void onRewardedVideoClosed();

        void onRewardedVideoFinished(int amount, string name);
    }

    /// <summary>
    /// Interface containing permission request results from native code.
    /// </summary>
    public interface IPermissionGrantedListener
    {
        void writeExternalStorageResponse(int result);

        void accessCoarseLocationResponse(int result);
    }
}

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
    /// Interface containing permission request results from native code.
    /// </summary>
    public interface IPermissionGrantedListener
    {
        void writeExternalStorageResponse(int result);

        void accessCoarseLocationResponse(int result);
    }
}

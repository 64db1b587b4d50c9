/*
 * Supplies the Android implementation of the Appodeal ads client through a static factory method.
 */
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity
{
	internal class AppodealAdsClientFactory
	{
		internal static IAppodealAdsClient GetAppodealAdsClient()
		{
			return new AndroidAppodealClient();
		}
		public AppodealAdsClientFactory()
		{
		}
	}
}

/*
 * Wraps the Appodeal SDK for the game: Init registers this object as the listener for banner,
 * interstitial, skippable and rewarded video events, then initializes the SDK for skippable and
 * rewarded video only. Each show method checks that an ad is loaded before asking the SDK to show
 * it and returns whether it was shown, and the shop uses that result to decide whether to grant
 * money. Every listener callback only writes a line to the Unity log and changes no game state.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class MyAppodeal : MonoBehaviour, IBannerAdListener, IInterstitialAdListener, IRewardedVideoAdListener, ISkippableVideoAdListener
{
	/// <summary>
	/// Key handed to Appodeal.initialize in Init and read nowhere else.
	/// </summary>
	string appKey = "YOUR_APPODEAL_APP_KEY";
	private static MyAppodeal _instance;

	/// <summary>
	/// Shared access point used by the shop; the first read creates the object and every later read
	/// returns that same one.
	/// </summary>
	public static MyAppodeal instance
	{
	    get
	    {
	        if (ReferenceEquals(_instance, null))
	        {
	            _instance = new MyAppodeal();
	        }
	        return _instance;
	    }
	}

	/// <summary>
	/// Call once before any show method; the callbacks are set before initialize so this object is
	/// already the listener when the SDK starts loading, and the initialize mask names only
	/// skippable and rewarded video.
	/// </summary>
	public void Init()
	{
	    Appodeal.setTesting(false);
	    Appodeal.confirm(Appodeal.SKIPPABLE_VIDEO);
	    Appodeal.setBannerCallbacks(this);
	    Appodeal.setInterstitialCallbacks(this);
	    Appodeal.setSkippableVideoCallbacks(this);
	    Appodeal.setRewardedVideoCallbacks(this);
	    Appodeal.initialize(appKey, Appodeal.SKIPPABLE_VIDEO | Appodeal.REWARDED_VIDEO);
	}

	/// <summary>
	/// Returns false without calling the SDK when nothing is loaded, otherwise returns what
	/// Appodeal.show reports; the two video show methods below follow the same pattern.
	/// </summary>
	public bool showInterstitial()
	{
	    if (!Appodeal.isLoaded(Appodeal.INTERSTITIAL)){
	        return false;
	    }
	    return Appodeal.show(Appodeal.INTERSTITIAL);
	}

	/// <summary>
	/// Pure query: reports whether a skippable video is ready and shows nothing.
	/// </summary>
	public bool statusSkippableVideo()
	{
	   return Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO);
	}

	public bool showSkippableVideo()
	{
	    if (!Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO)) {
	        return false;
	    }
	    return Appodeal.show(Appodeal.SKIPPABLE_VIDEO);
	}

	public bool statusRewardedVideo()
	{
	   return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
	}

	public bool showRewardedVideo()
	{
	    if (!Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)){
	        return false;
	    }
	    return Appodeal.show(Appodeal.REWARDED_VIDEO);
	}

	public void showBanner()
	{
	    // Shown at the bottom of the screen, while hideBanner hides by the general BANNER type
	    // rather than by this position.
	    Appodeal.show(Appodeal.BANNER_BOTTOM);
	}

	public void hideBanner()
	{
	    Appodeal.hide(Appodeal.BANNER);
	}

	// Called when banner is loaded
	public void onBannerLoaded()
	{
	    Debug.Log("Banner loaded");
	}

	// Called when banner failed to load
	public void onBannerFailedToLoad()
	{
	    Debug.Log("Banner failed");
	}

	// Called when banner is shown
	public void onBannerShown()
	{
	    Debug.Log("Banner opened");
	}

	// Called when banner is clicked
	public void onBannerClicked() {
	    Debug.Log("banner clicked");
	}

	// Called when interstitial is loaded
	public void onInterstitialLoaded()
	{
	    Debug.Log("Interstitial loaded");
	}

	// Called when interstitial failed to load
	public void onInterstitialFailedToLoad()
	{
	    Debug.Log("Interstitial failed");
	}

	// Called when interstitial is shown
	public void onInterstitialShown()
	{
	    Debug.Log("Interstitial opened");
	}

	// Called when interstitial is clicked
	public void onInterstitialClicked() {
	    Debug.Log("Interstitial clicked");
	}

	// Called when interstitial is closed
	public void onInterstitialClosed()
	{
	    Debug.Log("Interstitial closed");
	}

	// Called when skippable video is loaded
	public void onSkippableVideoLoaded()
	{
	    Debug.Log("Skippable Video loaded");
	}

	// Called when skippable video failed to load
	public void onSkippableVideoFailedToLoad()
	{
	    Debug.Log("Skippable Video failed");
	}

	// Called when skippable video is shown
	public void onSkippableVideoShown()
	{
	    Debug.Log("Skippable Video opened");
	}

	// Called when skippable video is closed
	public void onSkippableVideoClosed()
	{
	    Debug.Log("Skippable Video closed");
	}

	// Called when skippable video is finished
	public void onSkippableVideoFinished()
	{
	    Debug.Log("Skippable Video finished");
	}

	// Called when non skippable video is loaded
	public void onNonSkippableVideoLoaded()
	{
	    Debug.Log("NonSkippable Video loaded");
	}

	// Called when non skippable video failed to load
	public void onNonSkippableVideoFailedToLoad()
	{
	    Debug.Log("NonSkippable Video failed");
	}

	// Called when non skippable video is shown
	public void onNonSkippableVideoShown()
	{
	    Debug.Log("NonSkippable Video opened");
	}

	// Called when non skippable video is closed
	public void onNonSkippableVideoClosed()
	{
	    Debug.Log("NonSkippable Video closed");
	}

	// Called when non skippable video is finished
	public void onNonSkippableVideoFinished()
	{
	    Debug.Log("NonSkippable Video finished");
	}

	// Called when rewarded video is loaded
	public void onRewardedVideoLoaded()
	{
	    Debug.Log("Rewarded Video loaded");
	}

	// Called when rewarded video failed to load
	public void onRewardedVideoFailedToLoad()
	{
	    Debug.Log("Rewarded Video failed");
	}

	// Called when rewarded video is shown
	public void onRewardedVideoShown()
	{
	    Debug.Log("Rewarded Video opened");
	}

	// Called when rewarded video is closed
	public void onRewardedVideoClosed()
	{
	    Debug.Log("Rewarded Video closed");
	}

	// Called when rewarded video is finished
	public void onRewardedVideoFinished(int amount, string name)
	{
	    // Only logs the amount and name the SDK reports; the shop's 5000-point reward is granted
	    // in ShopController.WatchAds as soon as showRewardedVideo returns true, not here.
	    Debug.Log("Rewarded Video Reward: " + amount + " " + name);
	}
}

/*
 * Wraps the Appodeal SDK for interstitial, rewarded video and banner ads, and receives its events
 * through the listener interfaces it implements. init must run before the show methods work, since
 * it starts the SDK and registers this object for all three ad callbacks. In a development build
 * the show and hide methods, Awake's lookup and most callbacks return at once, so no ads run
 * there. A reward flag set when an ad is requested is spent in onRewardedVideoFinished to grant
 * rubies, and banner show and hide shift UI elements through uiMovementModule by the banner
 * height.
 */
using UnityEngine;

using System;
using UnityEngine.SceneManagement;

using UnityEngine.Networking;
using UI = UnityEngine.UI;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class adController : MonoBehaviour,
IBannerAdListener,
IRewardedVideoAdListener,
IInterstitialAdListener,
IPermissionGrantedListener{

	/// <summary>
	/// Left null by Awake in development builds; onRewardedVideoFinished looks it up again before
	/// use.
	/// </summary>
	gameController GC;
	/// <summary>
	/// True once onBannerShown has moved the UI for the banner; hideBanner sets it back to false.
	/// </summary>
	public bool isMovementTriggered;

	/// <summary>
	/// Set by showVideo or showInterstitial and cleared only after rubies are granted.
	/// </summary>
	bool isRewarded = false;
	void Awake () {
		// Keeps this object, and the listener the SDK holds, alive across scene loads.
		DontDestroyOnLoad(gameObject);

		if (Debug.isDebugBuild)
			return;

		GC = FindObjectOfType<gameController> ();
	}

	public void init ()
	{
		Debug.Log ("Appodeal init...");

		// Set AppKey
		string appKey = "YOUR_APPODEAL_APP_KEY";
		
		// Set Location Access
		Appodeal.disableLocationPermissionCheck ();

		// Reads 1 when the key was never saved, so consent is passed as true by default; any other
		// stored value passes false.
		int isGDPRActive = PlayerPrefs.GetInt ("result_gdpr", 1);

		Appodeal.setSmartBanners (false);
		Appodeal.setTabletBanners (false);
		// The ad types are bit flags, so OR-ing them initializes all three in one call.
		Appodeal.initialize (appKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO | Appodeal.BANNER, isGDPRActive == 1);

		// Without these registrations none of the handlers below are called by the SDK.
		Appodeal.setRewardedVideoCallbacks (this);
		Appodeal.setInterstitialCallbacks(this);
		Appodeal.setBannerCallbacks (this);
	}
	void OnApplicationFocus (bool hasFocus)
	{
		if (Debug.isDebugBuild)
			return;

		if (hasFocus) {
			// Lets the SDK resume its ad state each time the app regains focus.
			Appodeal.onResume ();
		}
	}



	public int calculateBannerHeight(){
		// Scales 50 density-independent units to pixels, e.g. dpi 320 gives 50 * 2 = 100 and dpi
		// 240 gives 75; a dpi of 0 gives 0.
		return Mathf.RoundToInt(50 * (Screen.dpi / 160f));
	}

	public void showVideo(bool isRewarded_ = false)
	{
		if (Debug.isDebugBuild)
			return;
		
		// Stored before the load check, so the flag stays set even when no ad is shown.
		isRewarded = isRewarded_;
		if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO)) {

			Appodeal.show (Appodeal.REWARDED_VIDEO);
		}
	}

	public void showInterstitial(bool isRewarded_ = false)
	{
		if (Debug.isDebugBuild)
			return;

		isRewarded = isRewarded_;
		if (Appodeal.isLoaded (Appodeal.INTERSTITIAL)) {

			Appodeal.show (Appodeal.INTERSTITIAL);
		}
	}

	public void showBanner()
	{
		if (Debug.isDebugBuild)
			return;
		
		if (Appodeal.isLoaded (Appodeal.BANNER)) {
			Appodeal.show (Appodeal.BANNER_TOP);
		}
	}

	public void hideBanner()
	{
		if (Debug.isDebugBuild)
			return;
		
		// Elements are moved back before the banner is hidden; without a uiMovementModule only the
		// banner hides.
		uiMovementModule UMM = FindObjectOfType<uiMovementModule>();
		if(UMM != null)
			UMM.moveElements(false);
		
		isMovementTriggered = false;

		Appodeal.hide (Appodeal.BANNER);
	}

	#region video callback handlers

	public void onRewardedVideoLoaded (bool isPrecache)
	{
		if (Debug.isDebugBuild)
			return;

		print ("Video loaded");
	}
	public void onRewardedVideoFailedToLoad()
	{
		if (Debug.isDebugBuild)
			return;

		print ("Video failed");
	}
	public void onRewardedVideoShown()
	{
		if (Debug.isDebugBuild)
			return;

		print ("Video shown");
	}
	public void onRewardedVideoClosed(bool finished)
	{
		if (Debug.isDebugBuild)
			return;
	}
	public void onRewardedVideoFinished (double amount, string name)
	{
		if (Debug.isDebugBuild)
			return;
		
		GC = FindObjectOfType<gameController> ();
		uiController UIC = FindObjectOfType<uiController>();
		// Grants 2 rubies, saves, refreshes the RUBY text and clears the flag; when no
		// gameController is found the flag stays set.
		if (isRewarded &&  GC != null ) {
			GC.rubiesAmount += 2;
			GC.SaveWorld ();
			if (UIC != null) {
				UIC.UpdateText ("RUBY", GC.rubiesAmount.ToString ());
			}
			isRewarded = false;
		}
	}
	public void onRewardedVideoExpired()
	{
		print ("Video expired");
	}

	#endregion

	#region interstitial callback handlers

	public void onInterstitialLoaded (bool isPrecache)
	{
		if (Debug.isDebugBuild)
			return;

		print ("Interstitial loaded");
	}
	public void onInterstitialFailedToLoad()
	{
		if (Debug.isDebugBuild)
			return;

		print ("Interstitial failed");
	}
	public void onInterstitialShown()
	{
		if (Debug.isDebugBuild)
			return;
		
		print ("Interstitial opened");
	}
	public void onInterstitialClosed()
	{
		if (Debug.isDebugBuild)
			return;

		print ("Interstitial closed");
	}
	public void onInterstitialClicked()
	{
		if (Debug.isDebugBuild)
			return;

		print ("Interstitial clicked");
	}
	public void onInterstitialExpired()
	{
		if (Debug.isDebugBuild)	
			return;


		print ("Interstitial expired");
	}

	#endregion

	#region banner callback handlers

	public void onBannerLoaded (bool precache)
	{	
		if (Debug.isDebugBuild)
			return;

		print ("banner loaded");
	}
	public void onBannerFailedToLoad(){
		if (Debug.isDebugBuild)
			return;

		print ("banner failed");
	}
	public void onBannerShown(){
		if (Debug.isDebugBuild)
			return;

		uiMovementModule UMM = FindObjectOfType<uiMovementModule>();
		if(UMM != null)
		{
			// The pixel offset must be set before moveElements(true), which moves the elements for
			// the banner.
			UMM.offset = calculateBannerHeight();
			Debug.Log("offset: " + UMM.offset.ToString());
			UMM.moveElements(true);
			isMovementTriggered = true;
		}
		print ("banner opened");
	}
	public void onBannerClicked(){
		if (Debug.isDebugBuild)
			return;
		print ("banner clicked");
	}
	public void onBannerExpired(){
		if (Debug.isDebugBuild)
			return;
		print ("banner expired");
	}



	#endregion

	#region permission callback handlers
	public void writeExternalStorageResponse (int result)
	{
		// A result of 0 means granted; any other value is logged as refused.
		if (result == 0) {
			Debug.Log ("WRITE_EXTERNAL_STORAGE permission granted");
		} else {
			Debug.Log ("WRITE_EXTERNAL_STORAGE permission grant refused");
		}
	}
	
	public void accessCoarseLocationResponse (int result)
	{
		if (result == 0) {
			Debug.Log ("ACCESS_COARSE_LOCATION permission granted");
		} else {
			Debug.Log ("ACCESS_COARSE_LOCATION permission grant refused");
		}
	}
	#endregion

}

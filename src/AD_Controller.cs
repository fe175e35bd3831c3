/*
 * Keeps one persistent object that runs ads, Facebook login and scores, the Google Play
 * leaderboard and the no-ads purchase. The PlayerPrefs key "noad2" is the shared switch: while it
 * is 0, Start loads a banner and, on every launch after the first, an interstitial, and
 * ShowBannerAD/HideBannerAD act on that banner; RemoveAD sets it to 1 after any store purchase.
 * Facebook data flows FBConnectClicked → LoginCallback → APICallback, which saves the profile,
 * tells Background, then requests friend scores for ScoresCallback to hand to FriendScore.
 * TakeScreenshot saves a PNG and, on device, opens the Android share sheet for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GoogleMobileAds.Api;
using Soomla.Store;
public class AD_Controller : MonoBehaviour {
    
    /// <summary>
    /// Created only in Start when "noad2" is 0, so it stays null when ads were already removed.
    /// </summary>
    BannerView bannerView;
	/// <summary>
	/// Replaced by a new instance on each ShowFullAD call.
	/// </summary>
	InterstitialAd interstitial;
	static Action <bool> cl;
	static Action <bool> cm;

	void Awake() {
		// Near-square screens are excluded. For example, 1024x1024 gives 0 and disables the
		// object, and 1080x1920 gives 840 and keeps it. An inactive object never gets Start, so no
		// ads, store or Play Games setup happen there, but the rest of Awake still runs.
		if (Math.Abs(Screen.width - Screen.height) <= 50) {
			this.gameObject.SetActive(false);
		}
		FB.Init(SetInit, OnHideUnity);
	}
	
	void SetInit() {
		
	}
	
	/// <summary>
	/// Freezes game time while Facebook UI covers the game and resumes it at normal speed
	/// afterwards.
	/// </summary>
	void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
    
	void Start () {
		
		// Survives scene loads such as the "Noon" reload from Background, so the banner and store
		// listener are set up once.
		DontDestroyOnLoad(transform.gameObject);
		
		int n = PlayerPrefs.GetInt("noad2");
		if (n == 0) {
			bannerView = new BannerView("YOUR_ADMOB_BANNER_ID", AdSize.Banner, AdPosition.Top);
			AdRequest request = new AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
					.Build();
			// Load the banner with the request.
			bannerView.LoadAd(request);
			
			// The first launch only records "start1" = 1. The interstitial first appears from the
			// second launch on.
			int one = PlayerPrefs.GetInt("start1");
			if (one > 0) {
				ShowFullAD();
			} else {
				PlayerPrefs.SetInt("start1", 1);
				PlayerPrefs.Save();
			}
		}
		
        SoomlaStore.Initialize(new NoonAssets());
        StoreEvents.OnMarketPurchase += onMarketPurchase;
		GooglePlayGames.PlayGamesPlatform.Activate();
	}
	
	void Update () {
	}
	
	public void ShowBannerAD() {
		int n = PlayerPrefs.GetInt("noad2");
		if (n == 0) {
			bannerView.Show();
		}
	}
	
	public void HideBannerAD() {
		int n = PlayerPrefs.GetInt("noad2");
		if (n == 0) {
			bannerView.Hide();
		}
	}
	
	public void ShowFullAD() {
		interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_ID");
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice("SIMULATOR")
				.Build();
		interstitial.LoadAd(request);
		// The handler is added after LoadAd, and it shows the ad as soon as loading finishes.
		interstitial.AdLoaded += onFullAdMobLoaded;
	}

    public void FBConnectClicked(int i_score) {
    	if (!FB.IsLoggedIn) {
			FB.Login("user_about_me,read_stream,user_friends,publish_actions", LoginCallback);
		}
	}

	void onFullAdMobLoaded(object sender, System.EventArgs e) {
		interstitial.Show();
	}

	void LoginCallback(FBResult result) {
		if (FB.IsLoggedIn) {
			FB.API("/me?fields=id,name", Facebook.HttpMethod.GET, APICallback);
		} else {
			LoginFailed();
		}
	}
	
	void APICallback(FBResult result) {
		if (result.Error != null)
			return;
		
		// Parses the reply to the "/me" request. The name is copied into profile only when the key
		// is present.
		var dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
		
		object nameH;
		var profile = new Dictionary<string, string>();
		if (dict.TryGetValue("name", out nameH))
			profile["name"] = (string) nameH;
			
		// The profile picture URL is built from the logged-in user's id rather than read from the
		// reply.
		string pictureURL = string.Format("https://graph.facebook.com/{0}/picture", FB.UserId);
		FacebookID(FB.UserId, pictureURL, profile["name"]);
			
		GetAndroidFriendScores();
	}

	
	void GetAndroidFriendScores()
	{
		FB.API("/app/scores?fields=score,user.limit(6)", Facebook.HttpMethod.GET, ScoresCallback);
	}
	
	void ScoresCallback(FBResult result) {
		if (result.Error != null)
			return;
		
		FriendScore fs = FindObjectOfType<FriendScore>();
		
		if (fs == null)
			return;
		
		var scoresList = DeserializeScores(result.Text);
		
		// Rank counter, starting at 1 for the first entry. The break after the sixth entry caps
		// ranks at 1..6 even if the reply holds more.
		int i = 0;
		
		foreach(object score in scoresList) {
			i++;
			var entry = (Dictionary<string, object>) score;
			var user = (Dictionary<string, object>) entry["user"];
			
			string userId = (string) user["id"];
			string userName = (string) user["name"];
			int userScore = getScoreFromEntry(entry);
			
			// Each entry calls RANK and then SCORE in that order. DisplayScore runs once after the
			// loop, even when the list is empty.
			fs.RANK(i, userName);
			fs.SCORE(userScore);
			
			if (i >= 6)
				break;
		}

		fs.DisplayScore();
	}
	
	int getScoreFromEntry(object obj) {
		Dictionary<string, object> entry = (Dictionary<string, object>) obj;
		return Convert.ToInt32(entry["score"]);
	}

	/// <summary>
	/// Returns an empty list when the reply has no "data" key, so ScoresCallback only calls
	/// DisplayScore.
	/// </summary>
	List<object> DeserializeScores(string response) {
		var dict = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		object scoresh;
		
		var scores = new List<object>();
		if (dict.TryGetValue("data", out scoresh))
			scores = (List<object>) scoresh;
		
		return scores;
	}

	
	IEnumerator TakeScreenshot() {
		// Waits until the frame is fully rendered so ReadPixels captures the finished screen.
		yield return new WaitForEndOfFrame();
		
		var screenTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
		screenTexture.ReadPixels(new Rect(0f,0f,Screen.width,Screen.height),0,0);
		screenTexture.Apply();
		
		byte[] dataToSave =  screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		// The file name is a timestamp to the second, so two captures within one second write to
		// the same file.
		string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString( "yyyy-MM-dd-HHmmss" ) + ".png");
		System.IO.File.WriteAllBytes(destination, dataToSave);
		
		// The Android share intent is only built outside the editor. The PNG is still saved in the
		// editor.
		if (!Application.isEditor) {
			//block to open the file and share it ------------START
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);
			
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
	}

	//-------------------------END
	

    /* BEGIN SOOMLA EVENT HANDLERS FOR GOOGLE PLAY */

    /**
      *This event will be posted when a Google Play item is purchased (and only for Google Play items).
      */
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string,string> extra){
        // Any purchase reported here removes ads, whichever item was bought.
        RemoveAD();
    }

    /* END SOOMLA EVENT HANDLERS FOR GOOGLE PLAY */
	
	public void ShowScore()
	{
		Social.localUser.Authenticate ((bool success) => {
			//  good use of a lambda here because it's important that our work is done here,
			//  otherwise there is no point of bothering the user at all
			if(success){
				((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
			}
		});
	}
	
	public void ShareScreenshot(string i_imgpath) {
		StartCoroutine(TakeScreenshot());
	}

	public void SubmitScore(int i_score) {
		// The score goes to Facebook and the Play Games leaderboard. Neither result is checked.
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("score", i_score);
		FB.API("me/scores", Facebook.HttpMethod.POST, null, wwwForm);
		
		Social.ReportScore(i_score, "YOUR_LEADERBOARD_ID", (bool success) => {
		});
	}

    public void FacebookID(string i_facebookid,string i_url, string i_fullname) {
        // Stored in PlayerPrefs before Background is told, so the login state is saved even when
        // no Background object exists.
        PlayerPrefs.SetString("facebookid",i_facebookid);
        PlayerPrefs.SetString("url",i_url);
        PlayerPrefs.SetString("fullname",i_fullname);
        PlayerPrefs.Save();
		
		Background b = FindObjectOfType<Background>();
		
		if (b != null)
			b.LoginSuccess();
    }
	
	public void LoginFailed() {
		Background b = FindObjectOfType<Background>();
		if (b != null)
			b.LoginFailed();		
	}
	
	public void NoADClicked() {
		// The purchase result arrives through onMarketPurchase, which calls RemoveAD.
		StoreInventory.BuyItem(NoonAssets.NO_ADS_LTVG.ItemId);
	}
	
	public void RemoveAD() {
		// Banners and launch interstitials are skipped from the next Start on. ShowBannerAD and
		// HideBannerAD stop acting at once.
		PlayerPrefs.SetInt("noad2",1);
		PlayerPrefs.Save();
	}
	
	public void ReLogin() {
	}

	public void GetFS() {
		GetAndroidFriendScores();
	}
	
	public void GetGS() {
		GlobalScore gs = FindObjectOfType<GlobalScore>();
		if (gs != null)
			gs.DisplayScore();
	}
	
	public void RestoreNoAD() {
		SoomlaStore.RestoreTransactions();
	}
	
	public event Action<bool> ShowAd;
	public event Action FullAd;
	public event Action<int> FBConnect;
	public event Action<string,string,string,int> Submit;
	public event Action ShowLeaderBoard;
	public event Action <string> Share;
	public event Action NoAD;
	public event Action Restore;
	public event Action ReLoginFB;
	public event Action GetFriendScores;
	public event Action GetGlobalScores;
}

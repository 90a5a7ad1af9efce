/*
 * Holds the hero's upgrade points and derived stats for other code to read, and drives Google
 * Mobile Ads banner and interstitial ads. Start initializes the ads SDK, creates a bottom banner
 * that starts hidden, loads one interstitial, seeds PlayerPrefs with default points on the first
 * launch, then reads the five points and gold and derives stats from them. Ready later rereads the
 * points and derives the stats again with different formulas. The purchased flag gates both kinds
 * of ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;



using GoogleMobileAds.Api;

public class GameData : MonoBehaviour {
	
	public float HeroDashDistance;
	public float timeCount;

	public float HeroJet = 1f;

	public Material PublicMaterial;
	

	void Start() {
		string appId = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize(appId);
		RequestBanner();
		// Hidden right away so the banner appears only once ShowBannerAds is called.
		bannerView.Hide();
		// A physics step of 0.02 seconds gives 50 fixed updates per second.
		Time.fixedDeltaTime = 0.02f;

		RequestInterstitial();

		// Refresh writes the default points on the first launch, before they are read below.
		Refresh ();
		AttackPoint = PlayerPrefs.GetInt ("AttackPoint");
		HealthPoint = PlayerPrefs.GetInt("HealthPoint");
		FuelPoint = PlayerPrefs.GetInt("FuelPoint");
		JumpPoint = PlayerPrefs.GetInt("JumpPoint");
		SPPoint = PlayerPrefs.GetInt("SPPoint");
		Gold = PlayerPrefs.GetInt ("GoldPoint");
		HeroAttack = Mathf.Ceil(AttackPoint);
		// Integer division runs before Mathf.Ceil, so with the default 3 points 3 * 9 / 5 is 5 and
		// the jump line below gives 3 * 15 / 5 = 9.
		HeroHealthPoint = Mathf.Ceil(HealthPoint * 9 / 5);
		HeroFuelPoint = Mathf.Ceil(FuelPoint * 9 / 5);
		HeroJumpHeight = Mathf.Ceil(JumpPoint * 15 / 5);
		HeroSpeed = Mathf.Ceil(SPPoint);
	}






	public int AttackPoint;
	public int HealthPoint;
	public int FuelPoint;
	public int JumpPoint;
	public int SPPoint;
	public float HeroAttack;
	public float HeroHealthPoint;
	public float HeroFuelPoint;
	public float HeroJumpHeight;
	public float HeroSpeed;

	public int Gold;



	/// <summary>
	/// Mirrors the FirstTime key, which reads as 0 until Refresh sets it to 1.
	/// </summary>
	private int firstTime;


// bannerViewExperimental
	public BannerView bannerView;
	
	void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleFailedToReceiveAd event received with message: "
		                    + args.Message);
	}



	public bool trial = false;
	/// <summary>
	/// When true, ShowBannerAds hides the banner and ShowInAds shows nothing.
	/// </summary>
	public bool purchased = false;
	

	
	/// <summary>
	/// Setting purchased before calling ShowBannerAds makes that call hide the banner.
	/// </summary>
	public void SelfPurchaseRestore()
	{
		purchased = true;
		ShowBannerAds();
		
		
		
		Debug.Log("End of Restore");
		
	}
	
	/// <summary>
	/// Needs the bannerView created by RequestBanner, so it must run after Start.
	/// </summary>
	public void ShowBannerAds() {
		if (!purchased) {
			bannerView.Show();
		} else {
			bannerView.Hide();
		}
	}
	
	
	// bannerViewExperimental
	
	// Interstitial
	
	

	public void ShowInAds() {
		// Shows the interstitial that RequestInterstitial loaded once during Start.
		if (!purchased) {
			adView.Show();
		} else {
			
		}
	}

	public InterstitialAd adView;
	
	public void RequestInterstitial() {
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		adView = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		adView.LoadAd(request);
	}
	
	// Interstitial






	void Refresh ()
	{
		
	
		
		firstTime = PlayerPrefs.GetInt ("FirstTime");
		// A missing FirstTime key reads as 0, so the ten score and type slots are cleared and the
		// points and levels set to their defaults only on the first launch.
		if (firstTime == 0) {
		
				PlayerPrefs.SetInt ("FirstTime", 1);
				
		
				PlayerPrefs.DeleteKey ("Score1");
				PlayerPrefs.DeleteKey ("Score2");
				PlayerPrefs.DeleteKey ("Score3");
				PlayerPrefs.DeleteKey ("Score4");
				PlayerPrefs.DeleteKey ("Score5");
				PlayerPrefs.DeleteKey ("Score6");
				PlayerPrefs.DeleteKey ("Score7");
				PlayerPrefs.DeleteKey ("Score8");
				PlayerPrefs.DeleteKey ("Score9");
				PlayerPrefs.DeleteKey ("Score10");
				PlayerPrefs.DeleteKey ("Type1");
				PlayerPrefs.DeleteKey ("Type2");
				PlayerPrefs.DeleteKey ("Type3");
				PlayerPrefs.DeleteKey ("Type4");
				PlayerPrefs.DeleteKey ("Type5");
				PlayerPrefs.DeleteKey ("Type6");
				PlayerPrefs.DeleteKey ("Type7");
				PlayerPrefs.DeleteKey ("Type8");
				PlayerPrefs.DeleteKey ("Type9");
				PlayerPrefs.DeleteKey ("Type10");
				PlayerPrefs.SetInt ("AttackPoint", 3);
				PlayerPrefs.SetInt ("HealthPoint", 3);
				PlayerPrefs.SetInt ("FuelPoint", 3);
				PlayerPrefs.SetInt ("JumpPoint", 3);
				PlayerPrefs.SetInt ("SPPoint", 3);
				PlayerPrefs.SetInt ("AttackLevel", 1);
				PlayerPrefs.SetInt ("HealthLevel", 1);
				PlayerPrefs.SetInt ("FuelLevel", 1);
				PlayerPrefs.SetInt ("JumpLevel", 1);
				PlayerPrefs.SetInt ("SPLevel", 1);
				PlayerPrefs.SetInt ("UnusedPoint", 0);
		}
		AttackPoint = PlayerPrefs.GetInt ("AttackPoint");
		HealthPoint = PlayerPrefs.GetInt("HealthPoint");
		FuelPoint = PlayerPrefs.GetInt("FuelPoint");
		JumpPoint = PlayerPrefs.GetInt("JumpPoint");
		SPPoint = PlayerPrefs.GetInt("SPPoint");
	}
	
	public void Ready ()
	{
		
		AttackPoint = PlayerPrefs.GetInt ("AttackPoint");
		HealthPoint = PlayerPrefs.GetInt("HealthPoint");
		FuelPoint = PlayerPrefs.GetInt("FuelPoint");
		JumpPoint = PlayerPrefs.GetInt("JumpPoint");
		SPPoint = PlayerPrefs.GetInt("SPPoint");
		
		// With the default 3 points this gives attack 1.1, health 5, fuel 5, jump 9 and speed
		// 0.225 + 0.375 + 1.9 = 2.5. It replaces the values Start derived, which for 3 points were
		// attack 3 and speed 3.
		HeroAttack = (AttackPoint - 1) * 0.3f + .5f;
		HeroHealthPoint = (HealthPoint - 1) * 1.5f + 2f;
		HeroFuelPoint = (FuelPoint - 1) * 1.5f + 2f;
		HeroJumpHeight = Mathf.Ceil(JumpPoint + 6);
		HeroSpeed = 0.025f * Mathf.Pow(SPPoint, 2) + 0.125f * SPPoint + 1.9f;
		
	}
	
}

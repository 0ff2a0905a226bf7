using UnityEngine;

/// <summary>
/// Banner, interstitial and video ads. gameCounter counts the games since the last interstitial;
/// once the pro version is bought no banner or interstitial is shown again.
/// </summary>
public class AdScript : MonoBehaviour {

	public bool useHeyzap = true;
	public int gameCounter;
	public int gamesPerInterstitial = 3;
	private bool adsDisabled;

	void Start () {
		if(useHeyzap){
			HZIncentivizedAd.fetch("default");
		}
		ShowBanner(true);
	}

	public void ShowBanner(bool show){
		if(!show){
			HZBannerAd.hide();
		} else if(!adsDisabled){
			HZBannerAd.show(HZBannerAd.POSITION_BOTTOM);
		}
	}

	public void CheckAndShowAds(){
		if(!adsDisabled && gameCounter >= gamesPerInterstitial){
			HZInterstitialAd.show();
			gameCounter = 0;
		}
	}

	public void LoadNewBanners(){
		if(!adsDisabled){
			HZBannerAd.destroy();
			HZBannerAd.show(HZBannerAd.POSITION_BOTTOM);
		}
	}

	void DisableAdsAfterPurchase(){
		adsDisabled = true;
		HZBannerAd.hide();
	}
}

using UnityEngine;

/// <summary>
/// The extra-ball offer after a lost game: one button watches the video ad for an extra ball, the
/// other declines it; either way the screen goes.
/// </summary>
public class ExtraBallScreen : MonoBehaviour {

	private GameController gameC;

	void Start () {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	void WatchAd () {
		gameC.ShowUnityAds();
		Destroy(gameObject);
	}

	void NoExtraBall () {
		gameC.NoExtraBall();
		Destroy(gameObject);
	}
}

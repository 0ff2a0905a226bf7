/*
 * Runs a one-screen pinball round. Starting a round slides the menu out, spawns a pooled ball and
 * a gem inside a random box, and each collected gem raises the score, may add balls, switch on
 * bumpers and recolor the background. Holding a flipper input runs a coroutine that pushes the
 * flipper up every physics step, while FixedUpdate pulls any released flipper down. When the last
 * ball breaks, the round can resume once through a rewarded video; otherwise the score is saved,
 * reported to the platform service and shown on a sliding score screen. Menu actions are gated on
 * the shared gameOver flag, and stored values go through CryptoPlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using PathologicalGames;

#pragma warning disable 219
#pragma warning disable 414

public class GameController : MonoBehaviour {

	/// <summary>
	/// Balls in play. A spike hit lowers it unless it is 1, in which case the round ends;
	/// StartNewGame and StartAfterExtraBall set it back to 1.
	/// </summary>
	private int ballCount = 1;

	public SoundController soundC;
	public GameObject leftFlipper;
	public GameObject rightFlipper;
	public GameObject mainScreen;

	public GameObject playerBall;
	/// <summary>
	/// Random.Range(0,2) on ints returns 0 or 1, so only the first two entries are used as spawn
	/// points.
	/// </summary>
	public Vector3[] playerSpawnPos;

	public TextMesh scoreText;
	private int score;
	
	private int bestScore;

	public TextMesh bestScoreText;
	public TextMesh scoreGameOverText;
	public TextMesh gamesPlayedText;

	public GameObject[] gems;
	/// <summary>
	/// Read as min x, max x, min y, max y of the gem spawn box, so it needs at least four entries.
	/// </summary>
	public float[] spawnPositions;
	private bool pressingLeftButton;
	private bool pressingRightButton;
	/// <summary>
	/// Counts collections up to 5; on the fifth, GemCollected raises the pitch, changes colors and
	/// zeroes it.
	/// </summary>
	private int gemCounter;
	/// <summary>
	/// Upward force added each fixed step while a flipper is held; the constant -500 in FixedUpdate
	/// works against it.
	/// </summary>
	public int flipPower;
	public SpriteRenderer[] bgObjects1;
	public SpriteRenderer[] bgObjects2;
	/// <summary>
	/// Index of the current background color pair. It starts at 0, the index ResetColors fades to,
	/// so ChangeColors then picks a different one.
	/// </summary>
	private int lastColor;
	/// <summary>
	/// colors1 and colors2 are read with the same index, so colors2 needs at least as many entries
	/// as colors1.
	/// </summary>
	public Color[] colors1;
	public Color[] colors2;
	private bool volumeOn = true;
	/// <summary>
	/// Starts true so the menu works at launch; it blocks flipper input and allows the menu
	/// buttons, StartNewGame and ShowMenu.
	/// </summary>
	private bool gameOver = true;
	public GameObject playerExplosion;
	public GameObject scoreScreen;
	public GameObject[] scoreScreenItems;

	public GameObject startCollider;
	public GameObject touchToStartGO;
	public GameObject titleGO;
	public GameObject[] menuButtons;
	private int gamesPlayed;

	public GameObject gamesPlayedGO;

	public GameObject volumeGO;

	public GameObject[] bumpers;
	/// <summary>
	/// Gems currently on the table; CheckGemCountAndSpawnNew spawns a new batch only when this
	/// reaches zero.
	/// </summary>
	private int activeGems;

	public GameObject gemCountGO;
	private int gemCount;
	public TextMesh gemCountText;
	/// <summary>
	/// Collections since the last bonus ball; it is zeroed whenever any bonus ball is given.
	/// </summary>
	private int gemCollectedCounter;

	/// <summary>
	/// While true, StartNewGame does nothing, so a touch on the table can't start a round behind
	/// the shop.
	/// </summary>
	public bool shopShowing;
	public GameObject shopGO;

	public GameObject newHighscoreGO;
	public SpriteRenderer[] highscoreBGs;
	public Color[] highscoreBGcolors;

	private bool isPro = false;

	private Texture2D tex;
	/// <summary>
	/// True for two seconds after the first back press; a second press in that window quits.
	/// </summary>
	private bool pressedBack = false;

	private AdScript adController;

	public GameObject extraBallScreen;
	/// <summary>
	/// Allows one extra-ball offer per round: set on start, cleared once the offer is used or
	/// refused.
	/// </summary>
	private bool canGetExtraBall;
	/// <summary>
	/// Set after a completed rewarded video; the next touch that begins, seen in Update, resumes
	/// the round.
	/// </summary>
	private bool canReleaseExtraBall = false;
	public GameObject restoreButton;

	public GameObject zigZagButton;

	public GameObject videoAdButton;

	public GameObject facebookBtn;

	/// <summary>
	/// Runs before Start: reads the pro flag and hides buttons already used on an earlier launch,
	/// then parks the menu items off screen (y at 15 or -15) so MoveButtonsIn can slide them in.
	/// </summary>
	void Awake()
	{
		if(CryptoPlayerPrefs.GetInt("IsPro",0)==1)
		{
			isPro = true;
		}

		if(CryptoPlayerPrefs.GetInt("FacebookLike",0)==1)
		{
			Destroy(facebookBtn);
		}

		if(CryptoPlayerPrefs.GetInt("ClickedZigZag",0)==1)
		{
			Destroy(zigZagButton);
		}

		// AdScript has to be on this same GameObject, or adController stays null and the ad calls
		// fail.
		adController = transform.GetComponent<AdScript>();
		SetUpVariables();
		foreach(GameObject menuButton in menuButtons)
		{
			menuButton.transform.position = new Vector3(0,-15,-2);
		}
		titleGO.transform.position = new Vector3(0,15,-2);
		gemCountGO.transform.position = new Vector3(0,-15,-2);
		gamesPlayedGO.transform.position = new Vector3(0,-15,-2);
	}

	/// <summary>
	/// Loads the stored counters into the texts, applies the saved mute setting, fades the
	/// background to the first color pair and slides the menu in.
	/// </summary>
	void Start () 
	{
		restoreButton.SetActive(false);

		StartCoroutine("DelayedPlayServiceLogin");
		SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
		GoogleAnalytics.StartTracking();

		Application.targetFrameRate = 60;
		gamesPlayed = CryptoPlayerPrefs.GetInt("GamesPlayed",0);
		bestScore = CryptoPlayerPrefs.GetInt("BestScore",0);
		gamesPlayedText.text = gamesPlayed.ToString();
		bestScoreText.text = bestScore.ToString();

		// volumeOn starts true and SoundOnOff toggles it, so one call when the stored value is 0
		// mutes the game; its click sound plays at volume 0.
		if(CryptoPlayerPrefs.GetInt("Volume",1) == 0)
		{
			SoundOnOff();
		}

		ResetColors();
		StartCoroutine("MoveButtonsIn");
	}

	/// <summary>
	/// Waits 0.1 s, then starts both platform sign-ins; immersive mode is enabled 0.8 s after that.
	/// </summary>
	private IEnumerator DelayedPlayServiceLogin()
	{
		yield return new WaitForSeconds(0.1f);
		SA_Singleton<GooglePlayConnection>.instance.connect();
		GameCenterManager.init();
		yield return new WaitForSeconds(0.8f);
		AN_ImmersiveModeProxy.enableImmersiveMode();
	}

	/// <summary>
	/// Loads the saved gem balance into the menu text.
	/// </summary>
	void SetUpVariables()
	{
		gemCount = CryptoPlayerPrefs.GetInt("GemCount",0);
		gemCountText.text = gemCount.ToString();
	}

	/// <summary>
	/// Ignored while a round runs or the shop is open. It resets every per-round counter before
	/// spawning one ball and one gem, so SpawnGem picks the lowest gem tier from score 0.
	/// </summary>
	void StartNewGame()
	{
		if(gameOver && !shopShowing)
		{
			StartCoroutine("MoveButtonsOut");
			gamesPlayed++;
			soundC.PlaySound("button2");
			gameOver = false;
			canGetExtraBall = true;
			ballCount = 1;
			activeGems = 0;
			gemCounter = 0;
			score = 0;
			gemCollectedCounter = 0;
			scoreText.gameObject.SetActive(true);
			iTween.FadeTo(scoreText.gameObject,1,0.5f);
			scoreText.text = score.ToString();
			// The text is now "0", one character, so the size becomes 0.07.
			CheckScoreTextSize();
			PoolManager.Pools["MainPool"].Spawn(playerBall.transform,playerSpawnPos[UnityEngine.Random.Range(0,2)],Quaternion.identity);
			SpawnGem();
			// Non-pro players get the banner hidden during play, and each round is counted for the
			// ad controller.
			if(!isPro)
			{
				adController.ShowBanner(false);
				adController.gameCounter++;
			}
		}
	}
	
	/// <summary>
	/// Started by name from BallHitSpikes and NoExtraBall. gameOver is set first so flipper input
	/// stops at once. Every gem with the three tags is told to destroy itself and every remaining
	/// ball explodes and is despawned. After 0.2 s it either shows the extra-ball screen or saves
	/// and shows the score.
	/// </summary>
	public IEnumerator GameOver()
	{
		soundC.PlaySound("gameOver");
		gameOver = true;
		
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("gem1");
		foreach (GameObject go in gos)
		{
			go.SendMessage("DestroyGem");
		}
		gos = GameObject.FindGameObjectsWithTag("gem2");
		foreach (GameObject go in gos)
		{
			go.SendMessage("DestroyGem");
		}
		gos = GameObject.FindGameObjectsWithTag("gem3");
		foreach (GameObject go in gos)
		{
			go.SendMessage("DestroyGem");
		}

		GameObject[] balls = GameObject.FindGameObjectsWithTag("ball");
		foreach (GameObject ball in balls)
		{
			PoolManager.Pools["MainPool"].Spawn(playerExplosion.transform,ball.transform.position,Quaternion.identity);
			PoolManager.Pools["MainPool"].Despawn(ball.transform);
		}
		yield return new WaitForSeconds(0.2f);

		// The extra-ball branch saves nothing and leaves the bumpers on. If the offer is refused,
		// NoExtraBall runs this coroutine again with canGetExtraBall false, so the second pass
		// goes to the else branch.
		if(adController.useHeyzap && canGetExtraBall && HZIncentivizedAd.isAvailable("default"))
		{
			if(!isPro)
			{
				adController.ShowBanner(true);
			}
			Instantiate(extraBallScreen);
		}
		else
		{
			if(!isPro)
			{
				adController.ShowBanner(true);
			}
			StartCoroutine("MoveScoreScreenIn");
			scoreGameOverText.text = score.ToString();
			SaveVariables();
			adController.CheckAndShowAds();
			yield return new WaitForSeconds(0.5f);
			
			// Bumpers go off so they can switch on again at 10 and 15 in the next round.
			foreach (GameObject bumper in bumpers)
			{
				bumper.SetActive(false);
			}
			ResetColors();

			// Asks for a new rewarded video when none is ready, so a later round can offer one.
			if(adController.useHeyzap && !HZIncentivizedAd.isAvailable("default"))
			{
				HZIncentivizedAd.fetch("default");
			}
		}
	}

	/// <summary>
	/// Plays the explosion at the hit ball's position. With ballCount at 3, two hits leave 1 and a
	/// third ends the round.
	/// </summary>
	public void BallHitSpikes(Transform ball)
	{
		PoolManager.Pools["MainPool"].Spawn(playerExplosion.transform,ball.transform.position,Quaternion.identity);
		soundC.PlaySound("ballbreak");
		if(ballCount <= 1)
		{
			StartCoroutine("GameOver");
		}
		else
		{
			ballCount--;
		}
	}

	/// <summary>
	/// activeGems is raised before spawning. The score picks the tier: below 30 uses gems[0], 30 to
	/// 59 uses gems[1], 60 and above uses gems[2]. The position is drawn as floats within the
	/// spawnPositions box at z 0.
	/// </summary>
	void SpawnGem()
	{
		activeGems++;
		if(score < 30)
		{
			PoolManager.Pools["MainPool"].Spawn(gems[0].transform,new Vector3(UnityEngine.Random.Range(spawnPositions[0],spawnPositions[1]),UnityEngine.Random.Range(spawnPositions[2],spawnPositions[3]),0),Quaternion.identity);
		}
		else if(score < 60)
		{
			PoolManager.Pools["MainPool"].Spawn(gems[1].transform,new Vector3(UnityEngine.Random.Range(spawnPositions[0],spawnPositions[1]),UnityEngine.Random.Range(spawnPositions[2],spawnPositions[3]),0),Quaternion.identity);
		}
		else
		{
			PoolManager.Pools["MainPool"].Spawn(gems[2].transform,new Vector3(UnityEngine.Random.Range(spawnPositions[0],spawnPositions[1]),UnityEngine.Random.Range(spawnPositions[2],spawnPositions[3]),0),Quaternion.identity);
		}
	}

	/// <summary>
	/// activeGems is lowered before the refill check, so the last gem on the table brings in the
	/// next batch.
	/// </summary>
	public void GemCollected(int amount)
	{
		gemCollectedCounter++;
		soundC.PlaySound("gem");
		score = score + amount;
		scoreText.text = score.ToString();
		CheckScoreTextSize();
		activeGems--;

		CheckGemCountAndSpawnNew();

		// These are exact matches. A score that jumps past 20, say 18 plus 3, gives no ball for
		// 20; the 25-collection count gives a ball on its own and is then zeroed.
		if(score == 20 || score == 50 || gemCollectedCounter == 25)
		{
			gemCollectedCounter = 0;
			ballCount++;
			PoolManager.Pools["MainPool"].Spawn(playerBall.transform,playerSpawnPos[UnityEngine.Random.Range(0,2)],Quaternion.identity);
			soundC.PlaySound("button2");
		}

		gemCounter++;
		if(gemCounter >= 5)
		{
			soundC.PitchUp();
			ChangeColors();
			gemCounter = 0;
		}
		// Also exact matches: bumpers[0] at score 10 and bumpers[1] and [2] at 15; jumping past a
		// value skips it.
		CheckAndEnableBumpers();
	}

	/// <summary>
	/// Only refills an empty table: one gem below 20, two from 20 to 199, three from 200. For
	/// example, at score 25 the last gem collected brings two new gems.
	/// </summary>
	void CheckGemCountAndSpawnNew()
	{
		if(activeGems == 0)
		{
			SpawnGem();
			if(score >= 20)
			{
				SpawnGem();
				if(score >= 200)
				{
					SpawnGem();
				}
			}
		}
	}

	/// <summary>
	/// Changes the colors once a second in an endless loop until the coroutine is stopped.
	/// </summary>
	IEnumerator CycleColors()
	{
		while(true)
		{
			ChangeColors();
			yield return new WaitForSeconds(1);
		}
	}

	void Update()
	{
		// Only the first touch, in its Began phase, resumes the round, so a finger held down from
		// the ad does not count.
		if(canReleaseExtraBall && Input.touchCount>0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				StartAfterExtraBall();
			}
		}

		// The first back press starts a two-second window and shows a toast; a second press inside
		// it quits.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!pressedBack)
			{
				StartCoroutine("PressedBackBtn");
				AndroidToast.ShowToastNotification("Press again to quit");
			}
			else
			{
				Application.Quit();
			}
		}
	}

	/// <summary>
	/// A constant -500 downward force pulls each released flipper back. A held flipper gets
	/// flipPower from its coroutine instead.
	/// </summary>
	void FixedUpdate () 
	{
		if(!pressingLeftButton)
		{
			leftFlipper.rigidbody2D.AddForce(new Vector2(0,-500));
		}
		if(!pressingRightButton)
		{
			rightFlipper.rigidbody2D.AddForce(new Vector2(0,-500));
		}
	}

	IEnumerator PressedBackBtn()
	{
		pressedBack = true;
		yield return new WaitForSeconds(2);
		pressedBack = false;
	}

	void CheckAndEnableBumpers()
	{
		if(score == 10)
		{
			bumpers[0].SetActive(true);
		}
		if(score == 15)
		{
			bumpers[1].SetActive(true);
			bumpers[2].SetActive(true);
		}
	}

	void ResetColors()
	{
		iTween.ValueTo(bgObjects1[0].transform.gameObject,iTween.Hash("from",bgObjects1[0].color,"to",colors1[0],"time",0.4f,"onupdate","OnColorUpdated1","onupdatetarget",gameObject));
		iTween.ValueTo(bgObjects2[0].transform.gameObject,iTween.Hash("from",bgObjects2[0].color,"to",colors2[0],"time",0.4f,"onupdate","OnColorUpdated2","onupdatetarget",gameObject));
	}

	void ChangeColors()
	{
		soundC.PlaySound("colorChange");
		int i = UnityEngine.Random.Range(0,colors1.Length);

		while(i == lastColor)
		{
			i = UnityEngine.Random.Range(0,colors1.Length);
		}
		lastColor = i;
		
		iTween.ValueTo(bgObjects1[0].transform.gameObject,iTween.Hash("from",bgObjects1[0].color,"to",colors1[i],"time",0.4f,"onupdate","OnColorUpdated1","onupdatetarget",gameObject));
		iTween.ValueTo(bgObjects2[0].transform.gameObject,iTween.Hash("from",bgObjects2[0].color,"to",colors2[i],"time",0.4f,"onupdate","OnColorUpdated2","onupdatetarget",gameObject));
	}

	void OnColorUpdated1(Color color)
	{
		foreach( 	SpriteRenderer bgObject in bgObjects1)
		{
			bgObject.color = color;
		}
	}

	void OnColorUpdated2(Color color)
	{
		foreach(SpriteRenderer bgObject in bgObjects2)
		{
			bgObject.color = color;
		}
		scoreText.color = color;
	}

	/// <summary>
	/// Only during a round. Sets the held flag and starts FlipLeft, which loops until
	/// StoppedFlippingLeft clears the flag.
	/// </summary>
	void FlippingLeft()
	{
		if(!gameOver)
		{
			soundC.PlaySound("move");
			pressingLeftButton = true;
			StartCoroutine("FlipLeft");
		}
	}

	void StoppedFlippingLeft()
	{
		pressingLeftButton = false;
	}

	/// <summary>
	/// Once the flag is cleared, the loop ends at the next fixed step and FixedUpdate's downward
	/// force takes over.
	/// </summary>
	IEnumerator FlipLeft()
	{
		while(pressingLeftButton)
		{
			leftFlipper.rigidbody2D.AddForce(new Vector2(0,flipPower));
			// Puts the flipper back at the same point each step, so the pushing force can't move
			// where it sits.
			leftFlipper.transform.position = new Vector3(-1.452f,-3.723f,0);
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Mirror of FlippingLeft for the right flipper.
	/// </summary>
	void FlippingRight()
	{
		if(!gameOver)
		{
			soundC.PlaySound("move");
			pressingRightButton = true;
			StartCoroutine("FlipRight");
		}
	}
	
	void StoppedFlippingRight()
	{
		pressingRightButton = false;
	}

	IEnumerator FlipRight()
	{
		while(pressingRightButton)
		{
			rightFlipper.rigidbody2D.AddForce(new Vector2(0,flipPower));
			// Same fixed point as the left flipper with x mirrored.
			rightFlipper.transform.position = new Vector3(1.452f,-3.723f,0);
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Shrinks the score text by digit count: 1 gives 0.07, 2 gives 0.06, 3 gives 0.055, 4 gives
	/// 0.05. Five or more digits keep the last size set.
	/// </summary>
	void CheckScoreTextSize()
	{
		if(scoreText.text.Length == 1)
		{
			scoreText.characterSize = 0.07f;
		}
		else if(scoreText.text.Length == 2)
		{
			scoreText.characterSize = 0.06f;
		}
		else if(scoreText.text.Length == 3)
		{
			scoreText.characterSize = 0.055f;
		}
		else if(scoreText.text.Length == 4)
		{
			scoreText.characterSize = 0.05f;
		}
	}

	/// <summary>
	/// Only after a round. It frees the screenshot texture kept by TakeScreenshot, then brings the
	/// menu in and slides the score screen out.
	/// </summary>
	void ShowMenu()
	{
		if(gameOver)
		{
			soundC.PlaySound("button");
			if(tex!=null)
			{
				Destroy(tex);
				tex = null;
			}
			StartCoroutine("MoveButtonsIn");
			StartCoroutine("MoveScoreScreenOut");
			adController.LoadNewBanners();
		}
	}

	/// <summary>
	/// Slides the title and counters in, then each button 0.12 s apart. gameOver is checked at each
	/// step, so if a round starts mid-animation the remaining buttons stay out and startCollider
	/// stays off.
	/// </summary>
	IEnumerator MoveButtonsIn()
	{
		touchToStartGO.SetActive(true);
		touchToStartGO.SendMessage("FadeAlphaCoroutine");
		iTween.MoveTo(titleGO,iTween.Hash("position",new Vector3(0,1.3f,-2),"time",1,"easetype","easeInOutCubic","islocal",true));
		iTween.MoveTo(gemCountGO,iTween.Hash("position",new Vector3(0,0,-2),"time",1,"easetype","easeInOutCubic","islocal",true));
		iTween.MoveTo(gamesPlayedGO,iTween.Hash("position",new Vector3(0,0,-2),"time",1,"easetype","easeInOutCubic","islocal",true));
		yield return new WaitForSeconds(0.1f);
		foreach(GameObject button in menuButtons)
		{
			if(gameOver)
			{
				iTween.MoveTo(button,iTween.Hash("position",new Vector3(0,0,-2),"time",1,"easetype","easeInOutCubic","islocal",true));
			}
			yield return new WaitForSeconds(0.12f);
		}
		if(gameOver)
		{
			startCollider.SetActive(true);
		}
	}

	/// <summary>
	/// The start collider is switched off first, so a second touch during the slide can't start
	/// another round.
	/// </summary>
	IEnumerator MoveButtonsOut()
	{
		startCollider.SetActive(false);
		touchToStartGO.SetActive(false);
		iTween.MoveTo(titleGO,iTween.Hash("position",new Vector3(0,20,-2),"time",0.6f,"easetype","easeInOutCubic","islocal",true));
		iTween.MoveTo(gemCountGO,iTween.Hash("position",new Vector3(0,-30,-2),"time",0.6f,"easetype","easeInOutCubic","islocal",true));
		iTween.MoveTo(gamesPlayedGO,iTween.Hash("position",new Vector3(0,-30,-2),"time",0.6f,"easetype","easeInOutCubic","islocal",true));
		yield return new WaitForSeconds(0.1f);
		foreach(GameObject button in menuButtons)
		{
			iTween.MoveTo(button,iTween.Hash("position",new Vector3(0,-30,-2),"time",0.3f,"easetype","easeInOutCubic","islocal",true));
			yield return new WaitForSeconds(0.1f);
		}
	}

	IEnumerator MoveScoreScreenIn()
	{
		// A game lost soon after a replay must not have its score screen hidden by the replay's slide-out.
		StopCoroutine("MoveScoreScreenOut");
		StartCoroutine("CheckVideoAds");
		if(facebookBtn!=null)
		{
			facebookBtn.SetActive(true);
		}
		iTween.FadeTo(scoreText.gameObject,0,0.5f);
		scoreScreen.SetActive(true);
		foreach(GameObject item in scoreScreenItems)
		{
			iTween.MoveTo(item,iTween.Hash("position",new Vector3(0,0,-8),"time",0.5f,"easetype","easeInOutCubic","islocal",true));
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Stops the video-offer check, hides the per-screen buttons, slides each item right to x 8 0.1
	/// s apart, and turns the screen off 1.2 s after the last one. With five items that is about
	/// 1.7 s after the start.
	/// </summary>
	IEnumerator MoveScoreScreenOut()
	{
		StopCoroutine("CheckVideoAds");
		videoAdButton.SetActive(false);
		if(facebookBtn!=null)
		{
			facebookBtn.SetActive(false);
		}
		foreach(GameObject item in scoreScreenItems)
		{
			iTween.MoveTo(item,iTween.Hash("position",new Vector3(8,0,-8),"time",0.3f,"easetype","easeInOutCubic","islocal",true));
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1.2f);
		scoreScreen.SetActive(false);
	}

	/// <summary>
	/// The score is added to the gem balance, so a balance of 40 and a score of 12 gives 52. Only a
	/// score strictly above the best counts as a new high score; a tie shows the normal colors,
	/// index 0.
	/// </summary>
	void SaveVariables()
	{
		gemCount = gemCount + score;
		CryptoPlayerPrefs.SetInt("GemCount",gemCount);
		gemCountText.text = gemCount.ToString();
		CryptoPlayerPrefs.SetInt("GamesPlayed",gamesPlayed);
		if(score > bestScore)
		{
			bestScore = score;
			CryptoPlayerPrefs.SetInt("BestScore",bestScore);

			newHighscoreGO.SetActive(true);
			highscoreBGs[0].color = highscoreBGcolors[1];
			highscoreBGs[1].color = highscoreBGcolors[1];
		}
		else
		{
			newHighscoreGO.SetActive(false);
			highscoreBGs[0].color = highscoreBGcolors[0];
			highscoreBGs[1].color = highscoreBGcolors[0];
		}
		gamesPlayedText.text = gamesPlayed.ToString();
		bestScoreText.text = bestScore.ToString();

		// Nothing is reported for a zero score. On iOS it needs GameCenterManager initialized; on
		// Android it needs a connected GooglePlayConnection. Every threshold reached is reported,
		// so a score of 120 sends 10, 25, 50 and 100.
		if(score!=0)
		{
			if(GameCenterManager.IsInitialized && Application.platform == RuntimePlatform.IPhonePlayer)
			{
				GameCenterManager.ReportScore(score, "pinball_leaderboard");
				if(score>=10)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_score10");
				}
				if(score>=25)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_score25");
				}
				if(score>=50)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_score50");
				}
				if(score>=100)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_score100");
				}
				if(score>=150)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_score150");
				}
				if(score>=250)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_score250");
				}
				if(score>=500)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_score500");
				}
				if(score>=1000)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_score1000");
				}
				if(gamesPlayed>=100)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_games100");
				}
				if(gamesPlayed>=250)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_games250");
				}
				if(gamesPlayed>=500)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_games500");
				}
				if(gamesPlayed>=1000)
				{
					GameCenterManager.SubmitAchievement(100f,"pinball_games1000");
				}
			}
			else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.platform == RuntimePlatform.Android)
			{
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("pinball_leaderboard",score);
				if(score>=10)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_score10");
				}
				if(score>=25)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_score25");
				}
				if(score>=50)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_score50");
				}
				if(score>=100)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_score100");
				}
				if(score>=150)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_score150");
				}
				if(score>=250)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_score250");
				}
				if(score>=500)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_score500");
				}
				if(score>=1000)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_score1000");
				}

				if(gamesPlayed>=100)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_games100");
				}
				if(gamesPlayed>=250)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_games250");
				}
				if(gamesPlayed>=500)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_games500");
				}
				if(gamesPlayed>=1000)
				{
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("pinball_games1000");
				}
			}
		}

		// Asks for a rating only above 50, not at 50, and only until OnRatePopUpClose clears the
		// flag after a rating or a refusal.
		if(score>50 && CryptoPlayerPrefs.GetInt("ShowPopup",1) == 1)
		{
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				MobileNativeRateUs rateUs = new MobileNativeRateUs("Do you like Pinball Sniper?", "Please be so kind and rate the app! It helps us a lot! Thanks!");
				rateUs.OnComplete+= OnRatePopUpClose;
				rateUs.SetAppleId("APPLE_APP_ID");
				rateUs.SetAndroidAppUrl("https://play.google.com/store/apps/details?id=com.telbetor.pinballsniper");
				rateUs.Start();
			}
		}
	}

	/// <summary>
	/// Plays a rewarded video for the extra ball. canGetExtraBall is cleared first so a later
	/// GameOver can't offer again. A completed video resets the ad counter, restores normal time
	/// and shows the touch prompt; the round resumes through Update. An incomplete video goes to
	/// NoExtraBall.
	/// </summary>
	public void ShowUnityAds()
	{
		soundC.PlaySound("button");
		canGetExtraBall = false;
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if( adState.Equals("show") )
			{
				// Called when the ad is shown
			}
			if( adState.Equals("hide") )
			{
				// Called when the ad is closed
			}
			if( adState.Equals("click") )
			{
				// Called when the ad has been clicked
			}
			if( adState.Equals("failed") )
			{
				// Called when no ad could be fetched
			}
			if( adState.Equals("available") )
			{
				// Called when the ad is available to be shown
			}
			if( adState.Equals("fetched_failed") )
			{
				// Called when no ad has been fetched
			}
			if( adState.Equals("incentivized_result_complete") )
			{
				ResetGameCounter();
				// Called when an incentivized ad was completed
				soundC.PlaySound("extraBall");
				soundC.PlaySound("button2");
				canReleaseExtraBall = true;
				Time.timeScale = 1;
				touchToStartGO.SetActive(true);
				touchToStartGO.SendMessage("FadeAlphaCoroutine");
			}
			if( adState.Equals("incentivized_result_incomplete") )
			{
				NoExtraBall();
			}
		};
		HZIncentivizedAd.setDisplayListener( listener );
		HZIncentivizedAd.show("default");
	}

	/// <summary>
	/// Resumes the same round with its score. GameOver removed the gems, so activeGems is zeroed
	/// and the refill spawns as many as the score allows. One ball is spawned, and the bumpers are
	/// still on because that branch never turned them off.
	/// </summary>
	void StartAfterExtraBall()
	{
		if(!isPro)
		{
			adController.ShowBanner(false);
		}
		soundC.PlaySound("extraBall");
		soundC.PlaySound("button2");
		canReleaseExtraBall = false;
		touchToStartGO.SetActive(false);
		gameOver = false;
		activeGems = 0;
		CheckGemCountAndSpawnNew();
		PoolManager.Pools["MainPool"].Spawn(playerBall.transform,playerSpawnPos[UnityEngine.Random.Range(0,2)],Quaternion.identity);
		ballCount = 1;
	}

	/// <summary>
	/// With canGetExtraBall cleared, the second GameOver pass finds no gems or balls left and goes
	/// straight to saving and showing the score.
	/// </summary>
	public void NoExtraBall()
	{
		soundC.PlaySound("button");
		canGetExtraBall = false;
		StartCoroutine("GameOver");
	}

	/// <summary>
	/// Toggles the global listener volume between 0 and 3, shows or hides the volume icon, and
	/// saves the state as 1 or 0.
	/// </summary>
	void SoundOnOff()
	{
		if(volumeOn)
		{
			AudioListener.volume = 0;
			volumeOn = false;
			volumeGO.SetActive(false);
			CryptoPlayerPrefs.SetInt("Volume",0);
		}
		else
		{
			AudioListener.volume = 3;
			volumeOn = true;
			volumeGO.SetActive(true);
			CryptoPlayerPrefs.SetInt("Volume",1);
		}
		soundC.PlaySound("button");
	}

	void ShareScore()
	{
		soundC.PlaySound("button");
		StartCoroutine("TakeScreenshot");	
	}

	/// <summary>
	/// Hides scoreScreenItems[4] for the capture, and waits for the end of the frame so ReadPixels
	/// reads a finished frame. The texture stays in tex until ShowMenu or InstantNewGame destroys
	/// it. Platforms other than iOS and Android capture but share nothing.
	/// </summary>
	IEnumerator TakeScreenshot()
	{
		scoreScreenItems[4].SetActive(false);
		yield return 0; // Wait for screen rendering to complete
		yield return new WaitForEndOfFrame();
		// Take screenshot
		int width = Screen.width;
		int height = Screen.height;
		tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			UM_ShareUtility.ShareMedia("Pinball Sniper", Language.Get("SHARE_TEXT1")+" "+score+" "+Language.Get("SHARE_TEXT0")+" https://itunes.apple.com/app/idAPPLE_APP_ID" ,tex);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			UM_ShareUtility.ShareMedia("Pinball Sniper", Language.Get("SHARE_TEXT1")+" "+score+" "+Language.Get("SHARE_TEXT0")+" https://play.google.com/store/apps/details?id=com.telbetor.pinballsniper",tex);
		}
		yield return 0; // Wait for screen rendering to complete
		scoreScreenItems[4].SetActive(true);
	}

	/// <summary>
	/// Only after a round: opens the store page for the current platform.
	/// </summary>
	void RateBtn()
	{
		if(gameOver)
		{
			soundC.PlaySound("button");
			if(Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL("market://details?id=com.telbetor.pinballsniper");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Application.OpenURL("https://itunes.apple.com/app/idAPPLE_APP_ID");
			}
		}
	}

	/// <summary>
	/// Sets shopShowing so StartNewGame is blocked. SendMessage needs a receiver on shopGO for both
	/// LoadVariables and SetButtons.
	/// </summary>
	void ShowShop()
	{
		if(gameOver)
		{
			soundC.PlaySound("button");
			StartCoroutine("MoveButtonsOut");
			shopGO.SetActive(true);
			shopGO.SendMessage("LoadVariables");
			shopGO.SendMessage("SetButtons");
			shopShowing = true;
		}
	}

	/// <summary>
	/// Rereads the stored gem balance so the menu shows whatever the shop saved.
	/// </summary>
	public void ShopClosed()
	{
		StartCoroutine("MoveButtonsIn");
		gemCount = CryptoPlayerPrefs.GetInt("GemCount",0);
		gemCountText.text = gemCount.ToString();
		shopGO.SetActive(false);
		shopShowing = false;
	}

	/// <summary>
	/// On Android without a connection, this press only starts connecting and shows no leaderboard.
	/// </summary>
	void Leaderboards()
	{
		if(gameOver)
		{
			soundC.PlaySound("button");
			if(Application.platform == RuntimePlatform.Android)
			{
				if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				{
					SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
				}
				else
				{
					SA_Singleton<GooglePlayConnection>.instance.connect();
				}
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				GameCenterManager.ShowLeaderboards();
			}
		}
	}

	void Achievements()
	{
		if(gameOver)
		{
			soundC.PlaySound("button");
			if(Application.platform == RuntimePlatform.Android)
			{
				if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				{
					SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();
				}
				else
				{
					SA_Singleton<GooglePlayConnection>.instance.connect();
				}
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				GameCenterManager.ShowAchievements();
			}
		}
	}

	/// <summary>
	/// If the pro product is already owned, it sends SetPro to this GameObject and stores the flag;
	/// otherwise it starts the purchase.
	/// </summary>
	void ProVersion()
	{
		if(gameOver)
		{
			soundC.PlaySound("button");
			if(SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased("pro_version"))
			{
				SendMessage("SetPro");
				isPro = true;
				CryptoPlayerPrefs.SetInt("IsPro",1);
			}
			else
			{
				SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("pro_version");
			}
		}
	}

	/// <summary>
	/// RATED and DECLINED both stop future popups; REMIND keeps the flag, so the next score above
	/// 50 asks again.
	/// </summary>
	void OnRatePopUpClose(MNDialogResult result) {
		switch(result) {
		case MNDialogResult.RATED:
			CryptoPlayerPrefs.SetInt("ShowPopup",0);
			break;
		case MNDialogResult.REMIND:
			//user pressed remind me
			break;
		case MNDialogResult.DECLINED:
			//user pressed decline
			CryptoPlayerPrefs.SetInt("ShowPopup",0);
			break;
		}
	}

	/// <summary>
	/// The saved flag makes Awake destroy this button on later launches.
	/// </summary>
	void ZigZagButtonPressed()
	{
		soundC.PlaySound("button");
		CryptoPlayerPrefs.SetInt("ClickedZigZag",1);
		Destroy(zigZagButton);
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("market://details?id=com.telbetor.zigzaggame");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("https://itunes.apple.com/app/idOTHER_APPLE_APP_ID");
		}
	}

	/// <summary>
	/// Random.Range(0,11) on ints gives 0 to 10, so the video button appears with a chance of 4 in
	/// 11 when an ad is ready. MoveScoreScreenOut stops this coroutine and hides the button.
	/// </summary>
	IEnumerator CheckVideoAds()
	{
		if(adController.useHeyzap && HZIncentivizedAd.isAvailable("default") && UnityEngine.Random.Range(0,11)<4)
		{
			videoAdButton.SetActive(true);
		}
		yield return new WaitForSeconds(1);
	}

	/// <summary>
	/// Hides the button at once so it can't be pressed twice. A completed video adds 25 gems and
	/// saves the balance; complete or not, the next ad is fetched.
	/// </summary>
	void ShowVideoAdForCoins()
	{
		soundC.PlaySound("button");
		videoAdButton.SetActive(false);
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if( adState.Equals("show") )
			{
				// Called when the ad is shown
			}
			if( adState.Equals("hide") )
			{
				// Called when the ad is closed
			}
			if( adState.Equals("click") )
			{
				// Called when the ad has been clicked
			}
			if( adState.Equals("failed") )
			{
				// Called when no ad could be fetched
			}
			if( adState.Equals("available") )
			{
				// Called when the ad is available to be shown
			}
			if( adState.Equals("fetched_failed") )
			{
				// Called when no ad has been fetched
			}
			if( adState.Equals("incentivized_result_complete") )
			{
				soundC.PlaySound("colorChange");
				ResetGameCounter();
				gemCount += 25;
				gemCountText.text = gemCount.ToString();
				CryptoPlayerPrefs.SetInt("GemCount",gemCount);
				HZIncentivizedAd.fetch("default");
			}
			if( adState.Equals("incentivized_result_incomplete") )
			{
				soundC.PlaySound("gameOver");
				HZIncentivizedAd.fetch("default");
			}
		};
		HZIncentivizedAd.setDisplayListener( listener );
		HZIncentivizedAd.show("default");
	}

	/// <summary>
	/// Zeroing the ad controller's counter after a rewarded video restarts its count of rounds.
	/// </summary>
	public void ResetGameCounter()
	{
		adController.gameCounter = 0;
	}

	/// <summary>
	/// The button is destroyed and the flag saved before the Java call, and Awake destroys the
	/// button on later launches. The call goes to a FacebookAndroidLike method on the current
	/// Android activity.
	/// </summary>
	void FacebookLike()
	{
		soundC.PlaySound("button");
		Destroy(facebookBtn);
		CryptoPlayerPrefs.SetInt("FacebookLike",1);
		AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("FacebookAndroidLike");
	}

	/// <summary>
	/// Replays straight from the score screen. It frees the screenshot, slides the score screen
	/// out, and StartNewGame also runs MoveButtonsOut.
	/// </summary>
	void InstantNewGame()
	{
		if(tex!=null)
		{
			Destroy(tex);
			tex = null;
		}
		StartCoroutine("MoveScoreScreenOut");
		adController.LoadNewBanners();
		StartNewGame();
	}

	/// <summary>
	/// Returns true in every case.
	/// </summary>
	public bool CanShowVideoAds()
	{
		return true;
	}
}

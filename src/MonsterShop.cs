/*
 * Character shop shown four items per page. Each item's state is kept in itemStatus and saved
 * under StoreItems: 0 is unowned, 1 is owned, 2 is equipped. Purchases, equips and page turns
 * rewrite it, and SetButtons then rebuilds the StoreButton slots and their preview clones. The gem
 * balance is saved under GemCount and can also grow through a rewarded video. Start loads this
 * state and the controller references, then hides the shop until something enables it.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

public class MonsterShop : MonoBehaviour {

	public int gems;
	public TextMesh gemsText;
	public GameObject[] monsters;
	public Transform[] activeMonsters;
	public StoreButton[] buttons;
	private int counter;
	private int maxCounter;
	private int[] itemStatus;
	public TextMesh pageCount;
	private GameController gameC;
	public GameObject activeMinion;
	private SoundController soundC;
	public List<GameObject> monsterList;
	public int[] prices;
	private int purchasedChars;
	public GameObject videoAdButton;
	// Use this for initialization
	void Start () {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		soundC = GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundController>();
		activeMonsters = new Transform[4];

		 gems = CryptoPlayerPrefs.GetInt("GemCount", 0);
		 // Counts whole pages only. With 12 monsters this gives 3 pages (counter 0 to 2); with 13
		 // monsters the thirteenth is never shown.
		 maxCounter = monsters.Length / 4;
		 itemStatus = CryptoPlayerPrefsX.GetIntArray("StoreItems", 0, 200);
		 SpawnSelectedMonster();
		transform.position = new Vector3(0, 0, -2);
		gameObject.SetActive(false);
		 purchasedChars = CryptoPlayerPrefs.GetInt("PurchasedChars", 0);
	}

	void OnEnable (){
		StartCoroutine("CheckVideoAds");
	}

	IEnumerator CheckVideoAds () {
		// Polls once a second while the shop is active, since deactivation stops the coroutine. It
		// only ever shows the ad button; ShowVideoAdForCoins and CloseShop hide it.
		while (true) {
			if(HZIncentivizedAd.isAvailable("default") == true){
				videoAdButton.SetActive(true);
			}
			yield return new WaitForSeconds (1.0f);
		}
	}

	void ShowVideoAdForCoins(){
		soundC.PlaySound("button");
		videoAdButton.SetActive(false);

		// The listener is registered before show so it receives the result. Only a completed view
		// pays out: it adds 25 gems (40 becomes 65), saves them and fetches the next ad.
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if ( adState.Equals("show") ) {
			}
			if ( adState.Equals("hide") ) {
			}
			if ( adState.Equals("click") ) {
			}
			if ( adState.Equals("failed") ) {
			}
			if ( adState.Equals("available") ) {
			}
			if ( adState.Equals("fetched_failed") ) {
			}
			if ( adState.Equals("incentivized_result_complete") ) {
				soundC.PlaySound("colorChange");
				gameC.ResetGameCounter();
				gems += 25;
				gemsText.text = "x " + gems.ToString();
				CryptoPlayerPrefs.SetInt("GemCount", gems);
				HZIncentivizedAd.fetch("default");
			}
			if ( adState.Equals("incentivized_result_incomplete") ) {
				soundC.PlaySound("gameOver");
				HZIncentivizedAd.fetch("default");
			}
		};

		HZIncentivizedAd.setDisplayListener(listener);
		HZIncentivizedAd.show("default");
	}

	void SetupTestVariables(){
		PlayerPrefs.DeleteAll();
		CryptoPlayerPrefs.SetInt("GemCount",1000000);
	}

	void SpawnSelectedMonster(){
		if(activeMinion != null){
			Destroy(activeMinion.gameObject);
		}
		// Every entry marked 2 is instantiated. PurchaseItem and EquipItem keep at most one such
		// mark, so a single minion appears at the fixed preview spot.
		for(int i = 0; i < itemStatus.Length; i++){
			if(itemStatus[i] == 2){
				activeMinion = (GameObject)Instantiate(monsters[i]);
				activeMinion.transform.position = new Vector3(0.03f, 3.4f, -1.5f);
			}
		}
	}
	void SetButtons (){
		CleanMonsters();
		
		//spawn minion that is equipped

			SpawnSelectedMonster();
		for(int i = 0; i < buttons.Length; i++){
			// Maps a slot on the current page to an item index, e.g. counter 2 and slot 3 give 3 +
			// 8 = 11.
			int currentItem = i + counter * 4;
			if(itemStatus[currentItem] == 0){
				buttons[i].SetButtonStatus(currentItem, 0, prices[currentItem]);
			} else if(itemStatus[currentItem] == 1){
				SpawnMonster(currentItem, i);
				buttons[i].SetButtonStatus(currentItem, 1, 0);
			} else if(itemStatus[currentItem] == 2){
				SpawnMonster(currentItem, i);
				buttons[i].SetButtonStatus(currentItem, 2, 0);
			}
		}
	}

	void SpawnMonster(int currentItem, int i){
		Transform clone = (Transform)Instantiate(monsters[currentItem].transform);
		// Parented to the button at z -1 so it sits in front of it. monsterList keeps the clone
		// for CloseShop, and activeMonsters keeps it for CleanMonsters on page changes.
		clone.parent = buttons[i].transform;
		clone.localPosition = new Vector3(0,0,-1);
		if(monsterList.Contains(clone.gameObject)){
			
		} else {
			monsterList.Add(clone.gameObject);
		}
		activeMonsters[i] = clone;
	}
	public void LoadVariables(){
		gems = CryptoPlayerPrefs.GetInt("GemCount", 0);
		gemsText.text = "x " + gems.ToString();
	}

	public void PurchaseItem(int itemNo, int price){
		// Starts at 1 for the item being bought and adds each item already owned or equipped.
		// Owning 4 before buying therefore yields 5, which earns the five-character achievement.
		purchasedChars = 1;
		if(gems >= price){
			soundC.PlaySound("buy");
			soundC.PlaySound("colorChange");
			gems -= price;

			for(int i = 0; i < itemStatus.Length; i++){
				if(itemStatus[i] == 2){
					itemStatus[i] = 1;
				}
				if(itemStatus[i] != 0){
					purchasedChars++;
					CryptoPlayerPrefs.SetInt("PurchasedChars", purchasedChars);
				}
			}
			CheckAchievements(purchasedChars);

			// Set after the loop, so the new item is equipped without being counted twice.
			itemStatus[itemNo] = 2;
			
			gemsText.text = "x " + gems.ToString();
		
			CryptoPlayerPrefs.SetInt("GemCount",gems);
			CryptoPlayerPrefsX.SetIntArray("StoreItems", itemStatus);
			SetButtons();
		} else {
			soundC.PlaySound("wrong");
		}
	}

	public void EquipItem(int itemNo){
		for(int i = 0; i < itemStatus.Length; i++){
			if(itemStatus[i] == 2){
					itemStatus[i] = 1;
				}
		}
		itemStatus[itemNo] = 2;
		
		CryptoPlayerPrefsX.SetIntArray("StoreItems", itemStatus);
		SetButtons();
		soundC.PlaySound("button");
	}

	void CleanMonsters () {
		for(int i = 0; i < activeMonsters.Length; i++){
			if(activeMonsters[i] != null){
				Destroy(activeMonsters[i].gameObject);
				activeMonsters[i] = null;
			}
		}
	}

	public void NextFourEntries(){
		CleanMonsters();
		// Wraps forward from the last page to the first; LastFourEntries wraps the other way.
		if(counter < maxCounter -1){
			counter++;
		} else {
			counter = 0;
		}
		pageCount.text = (1+counter).ToString();
		SetButtons();
		soundC.PlaySound("button");
	}

	public void LastFourEntries(){
		CleanMonsters();
		if(counter > 0){
			counter--;
		} else {
			counter = maxCounter -1;
		}
		pageCount.text = (1+counter).ToString();
		SetButtons();
		soundC.PlaySound("button");
	}

	void CloseShop(){
		videoAdButton.SetActive(false);
		counter = 0;
		pageCount.text = (1+counter).ToString();
		foreach (GameObject g in monsterList) {
 			Destroy( g );
		}
		monsterList.Clear();
		CleanMonsters();
		gameC.StartCoroutine("ShopClosed");
		soundC.PlaySound("button");
	}

	void CheckAchievements(int purchasedC){
		// Submits every threshold reached, not just the new one, so a count of 7 reports both the
		// 1 and 5 achievements. Game Center is used only on iPhone once it is initialized, and
		// Google Play only on Android while connected.
		if(GameCenterManager.IsInitialized && Application.platform == RuntimePlatform.IPhonePlayer){
			if(purchasedC >= 1){
				GameCenterManager.SubmitAchievement(100, "pinball_char1");
			}
			if(purchasedC >= 5){
				GameCenterManager.SubmitAchievement(100, "pinball_char5");
			}
			if(purchasedC >= 10){
				GameCenterManager.SubmitAchievement(100, "pinball_char10");
			}
			if(purchasedC >= 20){
				GameCenterManager.SubmitAchievement(100, "pinball_char20");
			}
		} else if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.platform == RuntimePlatform.Android){
			if(purchasedC >= 1){
				GooglePlayManager.instance.reportAchievement("pinball_char1");
			}
			if(purchasedC >= 5){
				GooglePlayManager.instance.reportAchievement("pinball_char5");
			}
			if(purchasedC >= 10){
				GooglePlayManager.instance.reportAchievement("pinball_char10");
			}
			if(purchasedC >= 20){
				GooglePlayManager.instance.reportAchievement("pinball_char20");
			}
		}
	}

}

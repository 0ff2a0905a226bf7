/*
 * Shop page arrow: Pressed tints it to colors[0] and moves the shop back or forward one page, and
 * Released restores colors[1].
 */
using UnityEngine;

public class ShopScrollButton : MonoBehaviour {

	public bool isLeftBtn;
	public MonsterShop shopC;
	public Color [] colors;
	private SpriteRenderer spriteR;
	// Use this for initialization
	void Start () {
		spriteR = GetComponent<SpriteRenderer>();
	}

	void Pressed(){
		spriteR.color = colors[0];
		if(isLeftBtn){
			shopC.LastFourEntries();
		}
		else {
			shopC.NextFourEntries();
		}
	}
	void Released(){
		spriteR.color = colors[1];
	}

}

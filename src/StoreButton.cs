/*
 * One shop slot. MonsterShop gives it an item index, status and price, which choose the background
 * colour and price display. A press buys an unowned item or equips an owned one.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour {

	public SpriteRenderer bgSprite;
	public Color [] buttonColors;
	public MonsterShop shopC;
	public int currentItem;
	private int price;
	public TextMesh priceText;
	private int status;
	public GameObject gemSprite;

	void PurchaseItem(){
		if(status == 0){
			shopC.PurchaseItem(currentItem, price);
		} else if(status == 1){
			shopC.EquipItem(currentItem);
		}
		
	}

	public void SetButtonStatus(int itemNo, int status, int price){
		currentItem = itemNo;
		this.status = status;
		if(status == 0){
			bgSprite.color = buttonColors[0];
			gemSprite.SetActive(true);
			this.price = price;
			priceText.text = "x " + price.ToString();

		} else if(status == 1){
			bgSprite.color = buttonColors[1];
			gemSprite.SetActive(false);
		} else if(status == 2){
			bgSprite.color = buttonColors[2];
			gemSprite.SetActive(false);
		}
	}
}

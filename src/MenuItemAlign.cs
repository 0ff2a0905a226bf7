/*
 * Pins the object's x to the left or right screen edge while keeping y and z. It reads the edge
 * from the main camera on enable, and again 0.5 s and 2 s after start.
 */
using UnityEngine;
using System.Collections;

public class MenuItemAlign : MonoBehaviour {

	public bool alignRight;
	// Use this for initialization
	void Start () {
		StartCoroutine("PositionButtons");
	}

	void OnEnable () {
		// Screen (0,0) maps to the left edge in world space. Negating its x gives the right edge
		// for a camera centred at x = 0, so -3.2 becomes 3.2.
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));

		if(alignRight == true){
			transform.position = new Vector3(-worldPoint.x, transform.position.y, transform.position.z);
		} else {
			transform.position = new Vector3(worldPoint.x, transform.position.y, transform.position.z);
		}
	}

	IEnumerator PositionButtons(){
		yield return new WaitForSeconds(0.5f);
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));

		if(alignRight == true){
			transform.position = new Vector3(-worldPoint.x, transform.position.y, transform.position.z);
		} else {
			transform.position = new Vector3(worldPoint.x, transform.position.y, transform.position.z);
		}

		yield return new WaitForSeconds(1.5f);
		worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		if(alignRight == true){
			transform.position = new Vector3(-worldPoint.x, transform.position.y, transform.position.z);
		} else {
			transform.position = new Vector3(worldPoint.x, transform.position.y, transform.position.z);
		}
	}
	
}

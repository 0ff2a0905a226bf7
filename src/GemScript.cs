/*
 * Pooled gem that grows in on each spawn and then either gets hit by a ball, which awards one gem
 * and spawns a +1 popup, or outlasts waitTime and starts GameOver. Both paths spawn an explosion
 * and return the gem to MainPool.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class GemScript : MonoBehaviour {

	public float waitTime;
	public GameObject explosion;
	public GameObject plusOne;
	public TrailRenderer trailR;
	public GameController gameC;

	public Sprite[] sprites;
	public SpriteRenderer spriteR;

	void Start () {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	/// <summary>
	/// Runs on every pool spawn rather than once, so each reuse restarts the grow-in tween and both
	/// coroutines.
	/// </summary>
	void OnSpawned(){
		spriteR.transform.localScale = new Vector3(0,0,0);
		iTween.ScaleTo(spriteR.transform.gameObject, new Vector3(0.8f,0.8f,0.8f), 0.2f);
		StartCoroutine("ResetTrails");
		StartCoroutine("CountDown");
	}
	
	IEnumerator ResetTrails () {
		trailR.time = -1;
		yield return 0;
		yield return 0;
		yield return 0;
		trailR.time = waitTime;

	}

	IEnumerator CountDown () {
		yield return new WaitForSeconds(waitTime);
		DestroyGem();
		gameC.StartCoroutine("GameOver");

	}

	void OnTriggerEnter2D (Collider2D other) {
		if(other.tag == "ball"){
			PoolManager.Pools["MainPool"].Spawn(plusOne.transform, transform.position, Quaternion.identity);
			gameC.GemCollected(1);
			DestroyGem();
		}
	}

	void DestroyGem () {
		PoolManager.Pools["MainPool"].Spawn(explosion.transform, transform.position, Quaternion.identity);
		PoolManager.Pools["MainPool"].Despawn(transform);
	}

}

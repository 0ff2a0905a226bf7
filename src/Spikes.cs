using UnityEngine;
using PathologicalGames;

/// <summary>
/// A ball that touches the spikes goes back to the pool and is lost.
/// </summary>
public class Spikes : MonoBehaviour {

	private GameController gameC;

	void Start () {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	void OnTriggerEnter2D (Collider2D other) {
		if(other.tag == "ball"){
			PoolManager.Pools["MainPool"].Despawn(other.transform);
			gameC.BallHitSpikes(other.transform);
		}
	}
}

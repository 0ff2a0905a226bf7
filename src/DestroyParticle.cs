/*
 * Returns a pooled effect to MainPool once waitTime seconds have passed after it spawns.
 */
using UnityEngine;
using System.Collections;

public class DestroyParticle : MonoBehaviour {

	public float waitTime;

	void OnSpawned() {
		StartCoroutine("WaitAndDestroy");
	}

	IEnumerator WaitAndDestroy() {
		yield return new WaitForSeconds(waitTime);
		PathologicalGames.PoolManager.Pools["MainPool"].Despawn(transform);
	}

}

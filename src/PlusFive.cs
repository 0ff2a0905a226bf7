/*
 * Pooled floating label. Each spawn resets its colour, fades it in and moves it up one unit over a
 * second, then after 0.3 s fades it out over 0.5 s and despawns it.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PlusFive : MonoBehaviour {
	

	public SpriteRenderer textM;
	public Color newC;

	void OnSpawned () {
		textM.color = newC;
		iTween.FadeTo(gameObject, iTween.Hash("alpha",1, "time",0.1f));
		iTween.MoveBy(gameObject, iTween.Hash("amount",new Vector3(0,1f,0), "time",1, "easetype", "easeOutCubic", "islocal", true));
		StartCoroutine("FadeOut");
	}

	IEnumerator FadeOut () {
		yield return new WaitForSeconds(0.3f);
		iTween.FadeTo(gameObject, iTween.Hash ("alpha",0, "time",0.5f, "oncomplete", "Despawn"));
	}

	void Despawn () {
		iTween.Stop(gameObject);
		PoolManager.Pools["MainPool"].Despawn(transform);
	}
}

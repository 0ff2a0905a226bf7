using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the label out and in again for as long as it is shown; deactivating it stops the fading.
/// </summary>
public class FadeAlpha : MonoBehaviour {

	public float fadeTime = 0.6f;

	IEnumerator FadeAlphaCoroutine () {
		while(true){
			iTween.FadeTo(gameObject, 0, fadeTime);
			yield return new WaitForSeconds(fadeTime);
			iTween.FadeTo(gameObject, 1, fadeTime);
			yield return new WaitForSeconds(fadeTime);
		}
	}
}

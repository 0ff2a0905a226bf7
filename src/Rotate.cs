/*
 * Spins the object each frame by rotation degrees per second on each axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public Vector3 rotation;

	void Update () {
		transform.Rotate(rotation * Time.deltaTime);
	}

}

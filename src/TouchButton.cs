using UnityEngine;

/// <summary>
/// A touch on the button's collider sends pressMessage to the target, and lifting it sends
/// releaseMessage (none when empty). Without a target the button sends to itself.
/// </summary>
public class TouchButton : MonoBehaviour {

	public GameObject target;
	public string pressMessage;
	public string releaseMessage;

	void OnMouseDown () {
		Send(pressMessage);
	}

	void OnMouseUp () {
		Send(releaseMessage);
	}

	void Send (string message) {
		if(!string.IsNullOrEmpty(message)){
			(target != null ? target : gameObject).SendMessage(message);
		}
	}
}

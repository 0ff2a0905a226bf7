/*
 * Plays named sound effects. PlaySound maps a name to a clip and volume, and when that clip is
 * unassigned it passes the same name on to subSoundC, so controllers can be chained to supply
 * missing clips. Names with no case play nothing. PitchUp raises the pitch of the cached source in
 * steps, and the game-over sound sets it to a fixed value.
 */
using UnityEngine;

public class SoundController : MonoBehaviour 

{
	
	/// <summary>
	/// Fallback that receives any name whose clip is unassigned here; when it is null the request
	/// is dropped.
	/// </summary>
	public SoundController subSoundC;
	public AudioClip moveSound;
	public AudioClip gemSound;
	public AudioClip colorSound;
	public AudioClip highscoreSound;
	public AudioClip gameOverSound;
	public AudioClip bounceSound;
	public AudioClip buySound;
	public AudioClip buttonSound;
	public AudioClip buttonSound2;
	public AudioClip wrongSound;
	public AudioClip ballBreakSound;
	public AudioClip extraBallSound;
	private AudioSource audioS;
	// Use this for initialization
	void Start () {
		audioS = GetComponent<AudioSource>();
	}

	public void PlaySound(string soundName){
		switch (soundName) {
		// Each case plays its clip at a fixed volume scale, or at full volume where none is given,
		// e.g. gem at 0.4 and button at 0.5.
		case "move":
			if(moveSound != null){
				audio.PlayOneShot(moveSound);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("move");
				}
			}
			break;
		case "gem":
			if(gemSound != null){
				audio.PlayOneShot(gemSound, 0.4f);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("gem");
				}
			}
			break;
		case "colorChange":
			if(colorSound != null){
				audio.PlayOneShot(colorSound, 0.4f);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("colorChange");
				}
			}
			break;
		case "highScore":
			if(highscoreSound != null){
				audio.PlayOneShot(highscoreSound, 0.4f);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("highScore");
				}
			}
			break;
		case "bounce":
			if(bounceSound != null){
				audio.PlayOneShot(bounceSound);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("bounce");
				}
			}
			break;
		case "buy":
			if(buySound != null){
				audio.PlayOneShot(buySound);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("buy");
				}
			}
			break;
		case "button":
			if(buttonSound != null){
				audio.PlayOneShot(buttonSound, 0.5f);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("button");
				}
			}
			break;
		case "button2":
			if(buttonSound2 != null){
				audio.PlayOneShot(buttonSound2, 0.5f);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("button2");
				}
			}
			break;
		case "wrong":
			if(wrongSound != null){
				audio.PlayOneShot(wrongSound);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("wrong");
				}
			}
			break;
		case "ballbreak":
			if(ballBreakSound != null){
				audio.PlayOneShot(ballBreakSound, 0.7f);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("ballbreak");
				}
			}
			break;
		case "gameOver":
			if(gameOverSound != null){
				// Sets the cached source's pitch to 1.15, whatever PitchUp raised it to.
				audioS.pitch = 1.15f;
				audio.PlayOneShot(gameOverSound, 0.4f);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("gameOver");
				}
			}
			break;
		case "extraBall":
			if(extraBallSound != null){
				audio.PlayOneShot(extraBallSound, 0.2f);
			} else {
				if(subSoundC != null){
					subSoundC.PlaySound("extraBall");
				}
			}
			break;
		}
	}

	public void PitchUp () {
		// The check runs before the add, so pitch can end up to one 0.05 step above 2. Starting
		// from 1.15, it takes about seventeen calls to reach that cap.
		if(audioS.pitch < 2){
			audioS.pitch += 0.05f;
		}
	}
	
}

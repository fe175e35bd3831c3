/*
 * On a press, plays the sound when audio is on, then opens a store search through
 * Application.OpenURL.
 */
using UnityEngine;

public class MoreGameIcon : MonoBehaviour {
	
	void Start () {
		Input.multiTouchEnabled = true;
	}
	
	void Update () {
	}
	
	void OnMouseDown () {
		if(PlayerPrefs.GetInt("Audio")==1){
			audio.Play();
		}
		Application.OpenURL("market://search?q=pub:Example Studio");
	}
}

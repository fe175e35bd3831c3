/*
 * On tap, plays a sound if "Audio" is 1, then after 0.2 seconds loads "Noon_Wear" on square
 * screens or "Noon" otherwise.
 */
using UnityEngine;

public class ReplayButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Input.multiTouchEnabled = true;
	}
	void OnMouseDown() {
		if(PlayerPrefs.GetInt("Audio") == 1) {
			audio.Play();
		}
		Invoke("DelayAction",0.2f);
	}
	void DelayAction() {
		if(Screen.height == Screen.width) {
			Application.LoadLevel("Noon_Wear");
		} else {
			Application.LoadLevel("Noon");
		}
	}
}

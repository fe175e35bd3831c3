/*
 * Plays the click sound when audio is on, then opens a fixed web page.
 */
using UnityEngine;

public class GlobalIcon : MonoBehaviour {
	
	void Start () {
		Input.multiTouchEnabled = true;
	}
	
	void Update () {
	}
	
	void OnMouseDown () {
		if(PlayerPrefs.GetInt("Audio")==1){
			audio.Play();
		}
		Application.OpenURL("https://www.facebook.com/ExampleStudioGame");
	}
}

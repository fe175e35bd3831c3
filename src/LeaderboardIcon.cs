/*
 * On a press, plays the sound when audio is on and calls ShowScore on the scene's AD_Controller if
 * one exists.
 */
using UnityEngine;

public class LeaderboardIcon : MonoBehaviour {
	
	void Start () {
		Input.multiTouchEnabled = true;
	}
	
	void Update () {
	}
	
	void OnMouseDown () {
		if(PlayerPrefs.GetInt("Audio")==1){
			audio.Play();
		}
		
		AD_Controller adc = FindObjectOfType<AD_Controller>();
		if (adc != null)
			adc.ShowScore();
	}
	
}

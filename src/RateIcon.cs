using UnityEngine;

public class RateIcon : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Input.multiTouchEnabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown() {
		if(PlayerPrefs.GetInt("Audio") == 1) {
			audio.Play();
		}
		// Opens the store listing through the market: URI scheme.
		Application.OpenURL("market://details?id=com.example.noon");
	}
}

using UnityEngine;

/// <summary>
/// Buys the no-ads item through the AD_Controller; the store's answer sets "noad2".
/// </summary>
public class NoADIcon : MonoBehaviour {
	void Start () {
		Input.multiTouchEnabled = true;
	}
	
	void OnMouseDown() {
		if(PlayerPrefs.GetInt("Audio") == 1) {
			audio.Play();
		}
		AD_Controller controller = FindObjectOfType<AD_Controller>();
		if(controller != null) {
			controller.NoADClicked();
		}
	}
}

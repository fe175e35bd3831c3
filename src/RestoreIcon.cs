using UnityEngine;

public class RestoreIcon : MonoBehaviour {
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
		// If no AD_Controller exists in the scene, the restore is silently skipped.
		AD_Controller controller = FindObjectOfType<AD_Controller>();
		if(controller != null) {
			controller.RestoreNoAD();
		}
	}
}

/*
 * When tapped, plays a sound if audio is on, saves a screenshot to persistent storage, and passes
 * that path to AD_Controller for sharing.
 */
using UnityEngine;

public class ShareIcon : MonoBehaviour {

	void Start () {
		Input.multiTouchEnabled = true;
	}

	void Update () {
	
	}

	void OnMouseDown() {
		if (PlayerPrefs.GetInt ("Audio") == 1)
			audio.Play ();

		Application.CaptureScreenshot(Application.persistentDataPath + "/screenshot.png");
		
		AD_Controller controller = FindObjectOfType<AD_Controller>();
		
		controller.ShareScreenshot(Application.persistentDataPath + "/screenshot.png");
	}
}

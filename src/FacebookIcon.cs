/*
 * Plays the click sound when audio is enabled and opens a fixed Facebook page.
 */
using UnityEngine;

public class FacebookIcon : MonoBehaviour 
{
	void Start ()
	{
		Input.multiTouchEnabled = true;
	}
	
	void Update () 
	{
		
	}

	void OnMouseDown()
	{
		if(PlayerPrefs.GetInt("Audio") == 1) audio.Play();
		Application.OpenURL("https://www.facebook.com/ExamplePage");
	}
}

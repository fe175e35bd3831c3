/*
 * Shows and toggles the background-music setting: the saved "Music" value (1 on, 0 off) picks the
 * On or Off sprite and starts or stops the MusicManager's au1 source. Awake applies it, and
 * OnMouseDown flips it and saves it.
 */
using UnityEngine;

public class MusicIcon : MonoBehaviour {
	
	public Sprite On;
	public Sprite Off;
	public MusicManager Music;

	// Use this for initialization
	void Awake () {
		Input.multiTouchEnabled = true;
		// An unset "Thefirst" reads as 0, so in that case music is forced on and saved.
		if(PlayerPrefs.GetInt("Thefirst") == 0) {
			gameObject.GetComponent<SpriteRenderer>().sprite = On;
			PlayerPrefs.SetInt("Music",1);
			PlayerPrefs.Save();
			Music.au1.Play();
		} else {
			if(PlayerPrefs.GetInt("Music") == 1) {
				gameObject.GetComponent<SpriteRenderer>().sprite = On;
				Music.au1.Play();
			} else {
				gameObject.GetComponent<SpriteRenderer>().sprite = Off;
				Music.au1.Stop();
				}
			}	
		}
	void Update () {
	}
	
	void OnMouseDown() {
		if(PlayerPrefs.GetInt("Audio") == 1) {
			audio.Play();
		}
		if(PlayerPrefs.GetInt("Music") == 1) {
			gameObject.GetComponent<SpriteRenderer>().sprite = Off;
			PlayerPrefs.SetInt("Music",0);
			Music.au1.Stop();
		} else {
			gameObject.GetComponent<SpriteRenderer>().sprite = On;
			PlayerPrefs.SetInt("Music",1);
			Music.au1.Play();
		}
		PlayerPrefs.Save();
	}
}

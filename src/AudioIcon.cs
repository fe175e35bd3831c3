/*
 * Toggles a saved "Audio" preference when the sprite is clicked, playing the attached sound if
 * audio was on, then swapping the On and Off sprites.
 */
using UnityEngine;

public class AudioIcon : MonoBehaviour {
	public Sprite On;
	public Sprite Off;
	// Use this for initialization
	void Awake () {
		Input.multiTouchEnabled = true;
	    // A zero or missing "Thefirst" value forces audio on and saves it.
	    if (PlayerPrefs.GetInt("Thefirst") == 0)
	    {
	        this.gameObject.GetComponent<SpriteRenderer>().sprite = On;
			PlayerPrefs.SetInt("Audio",1);
	        PlayerPrefs.Save();
	    }
        if (PlayerPrefs.GetInt("Audio") == 1)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = On;
        }
        else
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = Off;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void OnMouseDown()
	{
        if (PlayerPrefs.GetInt("Audio") == 1)
        {
            this.audio.Play();
        }
        // The toggle runs 0.2 seconds later, after the click sound's play check has used the old
        // setting.
        Invoke("DelayAction", .2f);
	}
	void DelayAction()
	{
	    if (PlayerPrefs.GetInt("Audio") == 1)
	    {
	        this.gameObject.GetComponent<SpriteRenderer>().sprite = Off;
            PlayerPrefs.SetInt("Audio",0);
	    }
	    else
	    {
	        this.gameObject.GetComponent<SpriteRenderer>().sprite = On;
            PlayerPrefs.SetInt("Audio", 1);
	    }
        // Saving persists the flip so that Awake shows the matching sprite on the next load.
        PlayerPrefs.Save();
	}
}

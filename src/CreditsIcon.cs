/*
 * Opens the about screen 0.2 seconds after a click, hiding the start screen and turning off the
 * clocks and their input.
 */
using UnityEngine;

public class CreditsIcon : MonoBehaviour 
{
	public GameObject StartScreen;
	public GameObject AboutScreen;
	public GameObject CLOCK;
	public GameObject BackIcon;
	public GameObject[] BG;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		
	}

	void OnMouseDown()
	{
		if(PlayerPrefs.GetInt("Audio") == 1) audio.Play();
		GameObject.Find("Background").GetComponent<Background>().Menu = false;
		Invoke("DelayAction", 0.2f);
	}

	void DelayAction()
	{
		StartScreen.SetActive(false);
		AboutScreen.SetActive(true);
		CLOCK.SetActive(false);
		BG[0].GetComponent<FirstClock>().enabled = false;
		BG[1].GetComponent<SecondClock>().enabled = false;
		BG[2].GetComponent<ThirdClock>().enabled = false;
		BG[3].GetComponent<FourthClock>().enabled = false;

		// BG needs six entries: the first four only lose their colliders, the last two are
		// deactivated.
		for(int i=0; i<6; i++)
		{
			if(i<4) BG[i].GetComponent<BoxCollider2D>().enabled = false;
			else BG[i].SetActive(false);
		}
	}
}

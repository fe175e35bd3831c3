/*
 * Switches the Facebook panel between logged-out, loading and logged-in views. A stored
 * "facebookid" counts as logged in at Start, and a click hands the current score to the ad
 * controller's connect call; LoginSuccess and LoginFailed set the view that follows.
 */
using UnityEngine;

public class FBConnectButton : MonoBehaviour
{
	public Clock game;

	public GameObject FB;
	public GameObject FBI;
	public GameObject Friend;
	public GameObject FI;
	public GameObject Global;
	public GameObject GI;
	public GameObject ScoreList;

	int count = 0;
	public GameObject waiting;

	void Start ()
	{
		Input.multiTouchEnabled = true;
		if(PlayerPrefs.GetString("facebookid") != string.Empty)
		{
			LoginSuccess();
			AD_Controller tmp = FindObjectOfType<AD_Controller>();
			if(tmp != null)
			{
				tmp.GetFS();
			}
		}
	}
	
	void OnMouseDown()
	{
		if(PlayerPrefs.GetInt("Audio") == 1) audio.Play();

		AD_Controller tmp = FindObjectOfType<AD_Controller>();
		if(tmp != null)
		{
			// Loading
			Loading();
			// Without an ad controller a click only plays the sound; with one, the loading view
			// stays until LoginSuccess or LoginFailed runs.
			tmp.FBConnectClicked(game.Score);
		}
	}

	public void LoginSuccess()
	{
		FBI.SetActive(false);
		FB.SetActive(false);
		// The waiting indicator stays active after a successful login.
		waiting.SetActive(true);
		FI.SetActive(true);
		GI.SetActive(true);
	}

	public void LoginFailed()
	{
		FBI.SetActive(true);
		FB.SetActive(true);
		waiting.SetActive(false);
	}

	private void Loading ()
	{
		FBI.SetActive(false);
		FB.SetActive(false);
		waiting.SetActive(true);
	}


	public void ShowScore()
	{
		// Without a stored id nothing changes.
		if(PlayerPrefs.GetString("facebookid") != string.Empty)
		{
			Friend.SetActive(true);
			ScoreList.SetActive(true);
			FI.SetActive(true);
			GI.SetActive(true);
			FBI.SetActive(false);
			FB.SetActive(false);
		}
	}
}

/*
 * Runs the end-of-game sequence for a four-clock game and keeps the score labels and saved best
 * score. Start sizes the score text for the screen shape and loads the stored best. Update calls
 * LOSING every frame, which waits until the "Lose" preference reads 1 and then uses a frame
 * counter to clear the clocks, fade the hands, break the bases into particles through PROCESS and
 * DelayFalling, hide the life markers, and finally show the lose screen and save the best through
 * TOPSCORE.
 */
using UnityEngine;

public class Clock : MonoBehaviour 
{
	public GameObject ScoreBox;
	public GameObject PreScoreBox;
	public GameObject TopScoreBox;
	public bool firstplay = true;
	public GameObject losescreen;
	public GameObject button2;
	public GameObject button4;
	public GameObject[] HAND;
	public GameObject[] BASE;
	public GameObject[] PLUS;
	public GameObject[] CLOCK;
	public GameObject[] BG;
	public GameObject[] LIFE;
	public GameObject[] QUARTER;
	public GameObject[] HAND2;
	public GameObject[] BASE2;
	public GameObject[] DOT;
	public GameObject[] OUTOFLIVE;
	public GameObject[] POPUP;

	public FriendScore FS;
	public int Score = 0;
	public int TopScore = 0;
	/// <summary>
	/// Frame counter for the lose sequence; LOSING raises it once per frame from 0 up to 96 and
	/// then leaves it there.
	/// </summary>
	public int count = 0;
	public Sprite none;

	public bool noon = false;
	public bool secondplay = false;
	public MusicManager Music;
	public Background bg;

	void Start()
	{
		PlayerPrefs.SetInt("Thefirst", 1);
		AD_Controller tmp = FindObjectOfType<AD_Controller>();
		if(tmp != null)
		{
			tmp.HideBannerAD();
			tmp.ReLogin();
		}

		// Screens whose width and height differ by at most 50 pixels get larger fonts and a
		// right-anchored score, e.g. 768x720 qualifies, 1280x720 does not.
		if(Mathf.Abs(Screen.width - Screen.height) <= 50)
		{
			ScoreBox.GetComponent<GUIText>().fontSize = Screen.height/10;
			ScoreBox.GetComponent<GUIText>().anchor = TextAnchor.UpperRight;
			ScoreBox.GetComponent<GUIText>().alignment = TextAlignment.Right;
			ScoreBox.transform.position = new Vector3(0.94f, 0.23f, 0);
			PreScoreBox.GetComponent<GUIText>().fontSize = Screen.height/10;
			TopScoreBox.GetComponent<GUIText>().fontSize = Screen.height/10;

			OUTOFLIVE[0].transform.localPosition = new Vector3(-2.5f, 0, 0);
			OUTOFLIVE[1].transform.localPosition = new Vector3(-2.5f, 0, 0);
    	}
		else
		{
			ScoreBox.GetComponent<GUIText>().fontSize = Screen.height/20;
			PreScoreBox.GetComponent<GUIText>().fontSize = Screen.height/25;
			TopScoreBox.GetComponent<GUIText>().fontSize = Screen.height/25;
		}

		if(PlayerPrefs.HasKey("TopScore")) TopScore = PlayerPrefs.GetInt("TopScore");
	}

	void Update()
	{
		// While firstplay is set the "Lose" flag is cleared just before LOSING reads it, so the
		// lose sequence cannot start.
		if(firstplay) PlayerPrefs.SetInt("Lose", 0);
		LOSING();
		if(!firstplay)
		{
			button2.SetActive(false);
			if(!secondplay) button4.SetActive(false);
		}
	}

	public void SetScore()
	{
		ScoreBox.GetComponent<GUIText>().text = Score.ToString();
	}

	private void TOPSCORE()
	{
		// A new best is written, saved and submitted through the ad controller; otherwise the
		// stored value is rewritten with the existing best.
		if(TopScore < Score) 
		{
			TopScore = Score;
			PlayerPrefs.SetInt("TopScore", Score);
			PlayerPrefs.Save();

			AD_Controller tmp = FindObjectOfType<AD_Controller>();
			if(tmp != null)
			{
				tmp.SubmitScore(Score);
			}
		}
		else PlayerPrefs.SetInt("TopScore", TopScore);
		PreScoreBox.GetComponent<GUIText>().text = "SCORE: " + Score;
		TopScoreBox.GetComponent<GUIText>().text = "BEST: " + TopScore;
	}

	private void LOSING()
	{
		// count runs 0 to 95 before the increment, so the sequence lasts 96 frames, and on the
		// last one only the quarter fade below applies.
		if(PlayerPrefs.GetInt("Lose") == 1 && count <= 95) 
		{
			count++;
			if(count == 1)
			{
				bg.SetBackGroundLose();

				// Exactly square screens reset only clocks 1 and 2, other screens all four; this
				// test has no 50-pixel tolerance like Start.
				if(Screen.width == Screen.height)
				{
					POPUP[0].SetActive(false);
					POPUP[1].SetActive(false);

					for(int i=1; i<3; i++)
					{
						PLUS[i].GetComponent<SpriteRenderer>().sprite = none;
						BG[i].GetComponent<BoxCollider2D>().enabled = false;
						HAND[i].transform.localPosition = new Vector3(0, 0, 0);
						BASE[i].transform.localPosition = new Vector3(0, 0, 0);
						BASE[i].transform.localScale = new Vector2(1, 1);
						BASE2[i].SetActive(false);
						HAND2[i].SetActive(false);  
					}   
				}
				else
				{
					POPUP[0].SetActive(false);
					POPUP[1].SetActive(false);

					for(int i=0; i<4; i++)
					{
						PLUS[i].GetComponent<SpriteRenderer>().sprite = none;
						BG[i].GetComponent<BoxCollider2D>().enabled = false;
						HAND[i].transform.localPosition = new Vector3(0, 0, 0);
						BASE[i].transform.localPosition = new Vector3(0, 0, 0);
						BASE[i].transform.localScale = new Vector2(1, 1);
						BASE2[i].SetActive(false);
						HAND2[i].SetActive(false);  
					}    
				}    
			}
			else if(count < 20)
			{
				if(Screen.width == Screen.height) 
				{
					// Frames 2 to 19 lower each hand's alpha by three times the smoothed frame
					// time, about 0.05 per frame at 60 fps.
					for(int i=1; i<3; i++) HAND[i].GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, Time.smoothDeltaTime*3);     
				}
				else
				{
					for(int i=0; i<4; i++) HAND[i].GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, Time.smoothDeltaTime*3);      
				}  
			}  
			else if(count == 20) PROCESS();
			else if(count == 50)
			{
				// Frame 50 hides 16 life and quarter markers, so both arrays need at least 16
				// entries.
				for(int i=0; i<16; i++)
				{
					LIFE[i].SetActive(false);
					QUARTER[i].SetActive(false);
				}
			}
			else if(count == 95) 
			{
				losescreen.SetActive(true);
				if(PlayerPrefs.GetInt("Music") == 1)
				{
					Music.au1.Play();
					Music.au1.volume = 1;
					Music.au2.Stop();
				}

				if(Mathf.Abs(Screen.width - Screen.height) <= 50)
				{
					GameObject.Find("ReplayButton").transform.position = new Vector3(0, -6, 1);
				}

				for(int i=0; i<4; i++)
				{
					CLOCK[i].SetActive(false);
					BASE[i].GetComponent<ParticlesEffect>().enabled = false;
				}
				ScoreBox.SetActive(false);
				TOPSCORE();

				AD_Controller tmp = FindObjectOfType<AD_Controller>();
				if(tmp != null)
				{
					tmp.ShowBannerAD();

					// A stored loss counter rises by one; past 10 it resets and a full-screen ad
					// shows, e.g. stored 10 becomes 11, so every eleventh loss shows one.
					int adCount = PlayerPrefs.GetInt("count");
					adCount++;
					if(adCount > 10) 
					{
						adCount = 0;
						tmp.ShowFullAD();
					}
					PlayerPrefs.SetInt("count", adCount);
					PlayerPrefs.Save();
				}
			}
			// From frame 2 on, quarters fade at ten times the frame time and sink 0.005 units per
			// frame.
			if(count > 1)
			{
				for(int i=0; i<16; i++)
				{
					QUARTER[i].GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, Time.smoothDeltaTime*10);
					QUARTER[i].transform.localPosition -= new Vector3(0, 0.005f, 0);
				}
			}
		}
		else return;
	}

	/// <summary>
	/// Straightens hands and bases, hides the hands and schedules DelayFalling half a second later;
	/// LOSING calls it at frame 20.
	/// </summary>
	void PROCESS()
	{
		for(int i=0; i<4; i++) 
		{
			HAND[i].transform.localRotation = Quaternion.identity;
			BASE[i].transform.localRotation = Quaternion.identity;
			HAND[i].SetActive(false);
		}
		Invoke("DelayFalling", 0.5f);
	}

	void DelayFalling()
	{
		// Without arguments this cancels every pending Invoke on this component.
		CancelInvoke();

		for(int i=0; i<4; i++)
		{
			BASE[i].GetComponent<SpriteRenderer>().sprite = none;
			// The base tint picks the particle colour: exactly white or red keep it, any other
			// tint falls as black.
			if(BASE[i].GetComponent<SpriteRenderer>().color == Color.white) BASE[i].GetComponent<ParticlesEffect>().Falling(Color.white);
			else if(BASE[i].GetComponent<SpriteRenderer>().color == Color.red) BASE[i].GetComponent<ParticlesEffect>().Falling(Color.red);
			else BASE[i].GetComponent<ParticlesEffect>().Falling(Color.black);
		}
	}

	
}

/*
 * Shows the friends tab of a score list: a press switches the tab sprites, hides the global panel
 * and lays out six rank and score rows. Rows are filled beforehand by paired RANK and SCORE calls.
 * The rank stored in the sixth row chooses between one tall background and two stacked ones.
 */
using UnityEngine;

public class FriendScore : MonoBehaviour {
	
	public GameObject Friend;
	public GameObject Global;
	public GameObject BG1;
	public GameObject BG2;
	public GameObject ScoreList;
	public Sprite On;
	public Sprite Off;
	public GUIText[] RANKANDNAME;
	public GUIText[] USERSCORE;
	public Camera cam;
	string[] RankAndName = new string[6];
	string[] UserScore = new string[6];
	int[] arrRank = new int[6];
	/// <summary>
	/// The row written by the next RANK/SCORE pair; it is not reset here, so at most six pairs fit.
	/// </summary>
	int id;
	public GameObject waiting;
	
	void Start () {
		Input.multiTouchEnabled = true;
		for(int i=0;i<RANKANDNAME.Length;i++){
			// Font size follows screen height, so 1920 pixels gives 42; USERSCORE is indexed by
			// RANKANDNAME's length.
			RANKANDNAME[i].fontSize = Screen.height/45;
			USERSCORE[i].fontSize = Screen.height/45;
		}
	}
	
	void Update () {
	}
	
	void OnMouseDown () {
		gameObject.GetComponent<SpriteRenderer>().sprite = On;
		GameObject.Find("GlobalScore").GetComponent<SpriteRenderer>().sprite = Off;
		Global.SetActive(false);
		if(PlayerPrefs.GetInt("Audio")==1){
			audio.Play();
		}
		DisplayScore();
	}
	
	public void DisplayScore(){
		// With no stored id, nothing is shown.
		if(PlayerPrefs.GetString("facebookid")==string.Empty){
			return;
		}
		waiting.SetActive(false);
		Friend.SetActive(true);
		ScoreList.SetActive(true);
		// The sixth row's rank; it is 0 if fewer than six rows were filled, which also selects the
		// single-background layout.
		int lastrank = arrRank[arrRank.Length-1];
		if(lastrank < 7){
			BG1.transform.localScale = new Vector2(1.2f,2.25f);
			BG1.transform.localPosition = new Vector3(0.8f,-6.3f,-2);
			BG2.SetActive(false); 
			for(int i=0;i<RANKANDNAME.Length;i++){
				RANKANDNAME[i].text = RankAndName[i];
				USERSCORE[i].text = UserScore[i];
				FixedPosition(i,-5.25f);
			}
		}else{
			for(int i=0;i<RANKANDNAME.Length;i++){
					if(i<3){
						// In the split layout rows 0 to 2 start at -5.22 and rows 3 to 5 at -5.32.
						// Row 2 therefore lands at -5.42 and row 3 at -5.62, a 0.2 gap between the
						// halves instead of 0.1.
						FixedPosition(i,-5.22f);
					}else if(i==3){
						FixedPosition(i,-5.32f);
					}else if(i==4){
						FixedPosition(i,-5.32f);
					}else{
						FixedPosition(i,-5.32f);
					}
					BG1.transform.localScale = new Vector2(1.2f,1.15f);
					BG1.transform.localPosition = new Vector3(0.8f,-5.5f,-2);
					BG2.SetActive(true);
					BG2.transform.localScale = new Vector2(1.2f,1.15f);
					BG2.transform.localPosition = new Vector3(0.8f,-7.15f,-2);
					RANKANDNAME[i].text = RankAndName[i];
					USERSCORE[i].text = UserScore[i];
			}
		}
	}
	
	/// <summary>
	/// Must come before SCORE for the same row, since only SCORE advances id.
	/// </summary>
	public void RANK(int Rank, string Name){
		RankAndName[id] = Rank+". "+Name;
		arrRank[id] = Rank;
	}
	public void SCORE(int score){
		UserScore[id] = score+" ";
		id++;
	}
	
	void FixedPosition(int i,float y){
		// Converts BG1's edges, inset to 95% of its half-width, from world x to a fraction of
		// screen width; names align left and scores right, each row 0.1 lower.
		Vector3 WpR = new Vector3(BG1.transform.position.x - (BG1.renderer.bounds.size.x/2)*(95/100f),0,0);
		var WR  = cam.WorldToScreenPoint(WpR);
		Vector3 WpD = new Vector3(BG1.transform.position.x + (BG1.renderer.bounds.size.x/2)*(95/100f),0,0);
		var WD  = cam.WorldToScreenPoint(WpD);
		RANKANDNAME[i].transform.localPosition = new Vector3((WR.x)/Screen.width,y-i*0.1f,-1);
		USERSCORE[i].transform.localPosition = new Vector3((WD.x)/Screen.width,y-i*0.1f,-1);
	}
	
}

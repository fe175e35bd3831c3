/*
 * Drives the global tab of the score list. Until scores have loaded, a press with a stored id
 * shows a waiting object and calls GetGS on the scene's AD_Controller. DisplayScore then fills or
 * reuses six rows and positions them over one or two backgrounds. It also sets is_load, so later
 * presses redisplay directly.
 */
using UnityEngine;

public class GlobalScore : MonoBehaviour {
	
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
	int id;
	public GameObject waiting;
	bool is_load;
	
	void Start () {
		// Stays hidden until something else activates it.
		gameObject.SetActive(false);
	}
	
	void OnMouseDown () {
		gameObject.GetComponent<SpriteRenderer>().sprite = On;
		GameObject.Find("FriendScore").GetComponent<SpriteRenderer>().sprite = Off;
		Friend.SetActive(false);
		ScoreList.SetActive(false);
		Global.SetActive(true);
		if(PlayerPrefs.GetInt("Audio")==1){
			audio.Play();
		}
		if(PlayerPrefs.GetString("facebookid")==string.Empty){
			return;
		}
		if(is_load){
			DisplayScore();
		}else{
			waiting.SetActive(true);
			AD_Controller adc = FindObjectOfType<AD_Controller>();
			if (adc != null)
				adc.GetGS();
		}
	}
	
	public void DisplayScore(){
		if(PlayerPrefs.GetString("facebookid")==string.Empty){
			return;
		}
		waiting.SetActive(false);
		Global.SetActive(true);
		ScoreList.SetActive(true);
		is_load = true;
		// id restarts at 0 so the RANK/SCORE pairs below overwrite the same six rows on each call.
		id = 0;
		// Read before the rows are rebuilt, so it holds the sixth rank from the previous call, and
		// 0 on the first call.
		int lastrank = arrRank[arrRank.Length-1];
		if(lastrank < 7){
			BG1.transform.localScale = new Vector2(1.2f,2.25f);
			BG1.transform.localPosition = new Vector3(0.8f,-6.3f,-2);
			BG2.SetActive(false); 
			for(int i=0;i<RANKANDNAME.Length;i++){
				// Example: with Score 10 and lastrank 0, no row matches -1, so the rows read 1 to
				// 6 with scores 10, 12, up to 20; this stores 6, keeping this layout next time.
				if(i == lastrank-1){
					RANK(lastrank,"Current (Global)");
					SCORE(GameObject.Find("Clock").GetComponent<Clock>().Score+(i*2));
				}else{
					RANK(i+1,"Users (Global)");
					SCORE(GameObject.Find("Clock").GetComponent<Clock>().Score+(i*2));
				}
				RANKANDNAME[i].text = RankAndName[i];
				USERSCORE[i].text = UserScore[i];
				FixedPosition(i,-5.25f);
			}
		}else{
			// This layout only redisplays the strings already stored.
			for(int i=0;i<RANKANDNAME.Length;i++){
					if(i<3){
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
	
	public void RANK(int Rank, string Name){
		RankAndName[id] = Rank+". "+Name;
		arrRank[id] = Rank;
	}
	
	public void SCORE(int score){
		UserScore[id] = score+" ";
		id++;
	}
	
	void FixedPosition(int i,float y){
		// Names start 8 px right of BG1's left edge; scores sit 95 px left of the screen x of the
		// world point whose x equals BG1's full width.
		Vector3 WpR = new Vector3(BG1.transform.position.x - (BG1.renderer.bounds.size.x/2),0,0);
		var WR  = cam.WorldToScreenPoint(WpR);
		Vector3 WpD = new Vector3(BG1.renderer.bounds.size.x,0,0);
		var WD  = cam.WorldToScreenPoint(WpD);
		RANKANDNAME[i].transform.localPosition = new Vector3((WR.x + 8)/Screen.width,y-i*0.1f,-1);
		USERSCORE[i].transform.localPosition = new Vector3((WD.x + -95)/Screen.width,y-i*0.1f,-1);
	}
}

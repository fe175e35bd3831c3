/*
 * Runs one tap-timing clock. After the particle gather on _base finishes, the hand spins, at a
 * fixed rate up to score 10 and then by a randomly chosen pattern. A tap is a hit when the hand is
 * within 20 degrees of its zero angle. A hit raises the shared Clock score and starts a phase in
 * which PROCESS hides the hands and waits for the particles before resetting the round. A miss, or
 * losing the last life in LIFE, sets the "Lose" preference, after which Update does nothing.
 */
using UnityEngine;

public class FirstClock : MonoBehaviour {

	public GameObject[]BG;
	public GameObject[]clock;
	public GameObject[]life;
	public GameObject[]quarter;
	public GameObject[]BACK;
	public GameObject _base;
	public GameObject _hand;
	public GameObject plus;
	public GameObject _base2;
	public GameObject _hand2;
	public GameObject outoflive;
	public bool click;
	public bool noon;
	public Color[]COLOR;
	public AudioClip success;
	public AudioClip miss;
	public AudioClip outofturn;
	public AudioClip spawn;
	public Sprite _plus;
	public Sprite none;
	public Sprite clockbase;
	public Sprite clockhand;
	public Background bg;
	public Clock clockscript;
	private GameObject CLOCK;
	/// <summary>
	/// POS.x (1.2) is the local x that the first particle must reach or go below for PROCESS to end
	/// the post-hit phase.
	/// </summary>
	private Vector3 POS = new Vector3(1.2f,0,0);
	private int counter;
	private int n;
	private int counterrandom;
	private int speed;
	private int select;
	private int modeselect;
	/// <summary>
	/// Counts presses between OnMouseDown and OnMouseUp, so only the first press of a held touch is
	/// judged.
	/// </summary>
	private int count;
	private int SizeCounter;
	/// <summary>
	/// Index of the next life sprite to hide: four hides take it from 4 to 0, and the next LIFE
	/// trigger at 0 ends the game.
	/// </summary>
	private int lifecountdown = 4;
	private int lastlifecount;
	private int M;
	/// <summary>
	/// Stays -1 until the first tap, which makes PatternSelector use the default spin; each tap
	/// then rolls a new value from 0 to 99.
	/// </summary>
	private int Selector = -1;


	void Start () {
		Input.multiTouchEnabled = true;
		CLOCK = GameObject.Find("Clock");
		// Update's clock logic stays idle until isGathering becomes false.
		_base.GetComponent<ParticlesEffect>().GatherObject();
	}

	void Update(){
		if (PlayerPrefs.GetInt ("Lose") == 1) 
			return;

		// The collider and sprites are restored on every frame once the gather has ended.
		if(_base.GetComponent<ParticlesEffect>().isGathering == false){
			_base.GetComponent<SpriteRenderer>().sprite = clockbase;
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
			_hand.GetComponent<SpriteRenderer>().sprite = clockhand; 
			// Resizing starts from score 7 and is skipped during the post-hit phase, whose scale
			// OnMouseDown has just reset to 1.
			if(noon == false)
			if(CLOCK.GetComponent<Clock>().Score > 6)
				ClockSize();
			if(CLOCK.GetComponent<Clock>().Score<=10)
				_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-300);
			else
				PatternSelector();
		}
		PROCESS ();
		LIFE ();
		LASTLIFE ();
	}
	void OnMouseDown(){
		count++;
		if (count == 1) {
			// Only the Speed assignment is inside this loop, and BACK needs at least four entries;
			// the rest of the block runs once per press.
			for(int k=0;k<4;k++)
				BACK [k].GetComponent<BackgroundController> ().Speed = 20;
				Selector = Random.Range (0,100);
				click = true;
				// Euler z lies in 0–360, so the hit window wraps around zero: 355 or 15 hits,
				// while 25 or 335 misses.
				if (_hand.transform.localEulerAngles.z >= 340 || _hand.transform.localEulerAngles.z <= 20) {
						if(PlayerPrefs.GetInt("Audio")==1){
							gameObject.audio.clip = success;
							audio.Play();
						}
						gameObject.GetComponent<BoxCollider2D>().enabled = false;					
						_base.GetComponent<ParticlesEffect>().Explode();
						noon = true;
						SizeCounter = 0;
						_base.transform.localScale = new Vector2(1,1);
						_base.GetComponent<SpriteRenderer>().color = Color.white;
						_base2.GetComponent<SpriteRenderer>().color = Color.white;
						plus.GetComponent<SpriteRenderer>().sprite = _plus;
						// Score 13 switches the background and, through UNLOCK, enables the fourth
						// clock; score 24 switches the background again.
						CLOCK.GetComponent<Clock>().Score++;
						if(CLOCK.GetComponent<Clock>().Score == 13)
							bg.SetBackGround1();
						if(CLOCK.GetComponent<Clock>().Score == 24)
							bg.SetBackGround2();
						clockscript.SetScore();
						UNLOCK();
				} else {
						if(PlayerPrefs.GetInt("Audio")==1){
							gameObject.audio.clip = miss;
							audio.Play();
						}
						_base.GetComponent<SpriteRenderer>().color = Color.red;
						_base.transform.localPosition = new Vector3(0,0,0);
						_hand.GetComponent<SpriteRenderer>().color = Color.red;
						_hand.transform.localPosition = new Vector3(0,0,0);
						noon = false;
						// Once this is set, Update returns at its top on every later frame, so
						// this clock stops moving.
						PlayerPrefs.SetInt("Lose",1);
			}
		}
	}
	void OnMouseUp(){
		count = 0;
		if (noon == true) {
						_base.GetComponent<SpriteRenderer> ().color = Color.white;
						_base2.GetComponent<SpriteRenderer> ().color = Color.white;
				}
	}
	void PROCESS(){
		// Runs on each frame from a hit until the reset below clears both flags.
		if (noon == true && click == true) {
			_hand.SetActive(false);
			_hand2.SetActive(false);
			// Lowers the plus sprite's alpha by 1.5 per second, so from full alpha it is
			// transparent after about two thirds of a second.
			plus.GetComponent<SpriteRenderer>().color-=new Color(0,0,0,Time.smoothDeltaTime*1.5f);
			
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			// Only the reset clears counter, so it equals 100 at most once per phase and the
			// respawn roll happens at most once; sel above 80 gives 19 chances in 100.
			counter++;
			for(int k=0;k<5;k++){
					life[k].SetActive (true);
					quarter[k].SetActive(false);
			}
			life[0].GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);
			if(counter == 100){
				int sel = Random.Range(0,100);
				if(sel>80){
					_base.GetComponent<ParticlesEffect>().GatherObject();
					if(PlayerPrefs.GetInt("Audio")==1){
						gameObject.audio.clip = spawn;
						audio.Play();
					}
				}
			}
			// The phase ends only when ParticlesEffect has moved particles[0] to x 1.2 or below.
			if(_base.GetComponent<ParticlesEffect>().particles[0].transform.localPosition.x <= POS.x){
					_hand.SetActive(true);	
					_hand2.SetActive(true);	
					_hand.transform.localRotation = Quaternion.identity;				
					_hand2.transform.localRotation = Quaternion.identity;		
					_base.transform.localRotation = Quaternion.identity;
					_base2.transform.localRotation = Quaternion.identity;
					if(PlayerPrefs.GetInt("Lose")==0)
					{
						_base.GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);	
						_base2.GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);	
					}
					plus.GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);
					plus.GetComponent<SpriteRenderer>().sprite = none;
					gameObject.GetComponent<BoxCollider2D>().enabled = true;
					// Starts a new round with four lives. counterrandom goes back to 0, so the
					// next pattern frame rolls a new speed and direction.
					lifecountdown = 4;
					counterrandom = 0;
					noon = false;
					click = false;
					counter = 0;
			}
		}
	}
	void LIFE(){
			// n counts consecutive frames with sub set, so only the first frame of each sub period
			// costs a life; n resets when sub clears.
			if(_base.GetComponent<LIFE1>().sub){
				n++;
				if(n == 1 && noon == false){
					if(lifecountdown>0){
						// life and quarter must each hold at least five entries; PROCESS shows
						// them all again after a hit.
						life[lifecountdown].SetActive(false);	
		    			quarter[lifecountdown].SetActive(true);
						// Example: from 4 it hides life[4] and shows quarter[4], leaving 3; after
						// four triggers it is 0, and the next trigger takes the loss branch.
						lifecountdown--;
					}else{
						quarter [0].SetActive (true);
						// This branch is reached only with noon false, so the condition holds and
						// the loss is applied whenever lives run out.
						if(noon == false || PlayerPrefs.GetInt("Lose") == 0)
						{
							_hand.GetComponent<SpriteRenderer>().color = Color.red;
							BG[0].GetComponent<BoxCollider2D>().enabled = false;
							life[0].SetActive(false);
							outoflive.SetActive(true);
							PlayerPrefs.SetInt("Lose",1);
							_base.GetComponent<SpriteRenderer>().color = Color.red;
							if(PlayerPrefs.GetInt("Audio")==1){
								gameObject.audio.clip = outofturn;
								audio.Play();
							}
						}
					}
				}		
			}else
				n = 0;
	}
	void UNLOCK(){
			// OnMouseDown increments Score just before this call, so the unlock happens on the hit
			// that reaches 13.
			if(CLOCK.GetComponent<Clock>().Score == 13)
			{
				clock[3].SetActive(true);
				BG[3].GetComponent<FourthClock>().enabled = true;
			}
	}
	void PatternSelector(){
		// Selector is fixed at each tap, so one pattern lasts the whole round. 0–59 gives
		// Pattern1, and the other bands cover 15, 15 and 10 values. While Clock.firstplay is true,
		// values of 60 and above fall back to the fixed spin.
		if (noon == false) {
						if (Selector >= 0 && Selector < 60)
								Pattern1 ();
						else if (Selector >= 60 && Selector < 75 && CLOCK.GetComponent<Clock>().firstplay == false)
								Pattern2 ();
						else if (Selector >= 75 && Selector < 90 && CLOCK.GetComponent<Clock>().firstplay == false)
								Pattern3 ();
						else if (Selector >= 90 && Selector <= 100 && CLOCK.GetComponent<Clock>().firstplay == false)
								Pattern4 ();
						else 
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * -300);
				}
	}

	void Pattern1(){
		if (PlayerPrefs.GetInt ("Lose") == 1) 
			return;
		_base2.SetActive (false);
		_base.transform.localPosition = new Vector3 (0, 0, 0);
		counterrandom++;
		// counterrandom is 1 only on the first frame after PROCESS resets it, so speed and
		// direction are rolled once per round. Integer Random.Range excludes its maximum, so speed
		// is 50–299 below score 20 and 100–399 from 20 on.
		if (click == false && counterrandom == 1) {
								if (CLOCK.GetComponent<Clock>().Score < 20)
										speed = Random.Range (50, 300);
								else
										speed = Random.Range (100, 400);
								select = Random.Range (0, 100);
								_base.transform.Rotate (0, 0, 0);
		}
						// Below 50 the hand turns clockwise (negative z) at full speed; otherwise
						// it turns counterclockwise at 90 percent.
						if (select < 50)
				_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * -speed);
						else
				_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * 0.9f * speed);
	}
	void Pattern2(){
		if (PlayerPrefs.GetInt ("Lose") == 1) 
			return;
		_base2.SetActive (false);
		_base.transform.localPosition = new Vector3 (0, 0, 0);
		counterrandom++;
		if (click == false && counterrandom == 1) {
								int selectRotate = Random.Range (0, 100);
								if (CLOCK.GetComponent<Clock>().Score < 20)
										speed = Random.Range (50, 300);
								else
										speed = Random.Range (100, 400);
								select = Random.Range (0, 100);
								// The face gets one quarter-turn offset per round, added to its
								// current rotation; PROCESS resets it to identity after a hit.
								if (selectRotate < 25) {
										_base.transform.Rotate (0, 0, 0);
								}
								else if (selectRotate >= 25 && selectRotate < 50)
										_base.transform.Rotate (0, 0, 90);
								else if (selectRotate >= 50 && selectRotate < 75)
										_base.transform.Rotate (0, 0, 180);
								else 
										_base.transform.Rotate (0, 0, -90);
		}
						if (select < 50)
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * -speed);
				else
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime *speed*0.9f);
	}
	void Pattern3(){
		if (PlayerPrefs.GetInt ("Lose") == 1) 
			return;
		_base2.SetActive (false);
		_base.transform.localPosition = new Vector3 (0, 0, 0);
		counterrandom++;
		if (click == false && counterrandom == 1) {
			 				if (CLOCK.GetComponent<Clock>().Score < 20)
										speed = Random.Range (50, 200);
								else
										speed = Random.Range (100, 300);
								select = Random.Range (0, 100);
		}
						// In each case the face turns against the hand at half speed. Example with
						// speed 100 and select 30: the hand turns -150 degrees per second and the
						// face +50.
						if (select < 25) {
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * -speed);
								_base.transform.Rotate (0, 0, Time.smoothDeltaTime * -0.5f * speed);
						} else if (select >= 25 && select < 50) {
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * -1.5f * speed);
								_base.transform.Rotate (0, 0, Time.smoothDeltaTime * 0.5f * speed);
						} else if (select >= 50 && select < 75) {
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * speed);
								_base.transform.Rotate (0, 0,Time.smoothDeltaTime * 0.5f * speed);
						} else {
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * 1.5f * speed);
								_base.transform.Rotate (0, 0, Time.smoothDeltaTime * -0.5f * speed);
						}
	}
	void Pattern4(){	
		if (PlayerPrefs.GetInt ("Lose") == 1) 
			return;
		counterrandom++;
		if (click == false && counterrandom == 1) {
								// Places two clocks at x -1 and +1 with all rotations cleared.
								// Both pairs then turn identically, and OnMouseDown judges only
								// _hand's angle.
								_base2.SetActive(true);
								_base.transform.localPosition = new Vector3 (-1, 0, 0);
								_base2.transform.localPosition = new Vector3(1,0,0);
								_base.transform.localRotation = Quaternion.identity;
								_base2.transform.localRotation = Quaternion.identity;
								_hand.transform.localRotation = Quaternion.identity;
								_hand2.transform.localRotation = Quaternion.identity;
								// Speed is 100–299 below score 20 and 200–399 from 20 on.
								if(CLOCK.GetComponent<Clock>().Score<20)
									speed = Random.Range(100,300);
								else
									speed = Random.Range(200,400);
								select = Random.Range (0, 100);
		}
						if (select < 25) {
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * -speed);
								_base.transform.Rotate (0, 0, Time.smoothDeltaTime * -0.5f * speed);
								_hand2.transform.Rotate (0, 0, Time.smoothDeltaTime * -speed);
								_base2.transform.Rotate (0, 0, Time.smoothDeltaTime * -0.5f * speed);
						} else if (select >= 25 && select < 50) {
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * -1.5f * speed);
								_base.transform.Rotate (0, 0, Time.smoothDeltaTime * 0.5f * speed);
								_hand2.transform.Rotate (0, 0, Time.smoothDeltaTime * -1.5f * speed);
								_base2.transform.Rotate (0, 0, Time.smoothDeltaTime * 0.5f * speed);
						} else if (select >= 50 && select < 75) {
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * speed);
								_base.transform.Rotate (0, 0,Time.smoothDeltaTime * 0.5f * speed);
								_hand2.transform.Rotate (0, 0, Time.smoothDeltaTime * speed);
								_base2.transform.Rotate (0, 0,Time.smoothDeltaTime * 0.5f * speed);
						} else {
								_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * 1.5f * speed);
								_base.transform.Rotate (0, 0, Time.smoothDeltaTime * -0.5f * speed);
								_hand2.transform.Rotate (0, 0, Time.smoothDeltaTime * 1.5f * speed);
								_base2.transform.Rotate (0, 0, Time.smoothDeltaTime * -0.5f * speed);
						}
	}
	void ClockSize(){
		// Each hit clears SizeCounter, so the size mode is rolled on the first frame that
		// ClockSize runs in a round. modeselect 0–19 keeps scale 1 (40%). 20–34 rescales every
		// fifth frame to 0.9–1.2 (30%). 35–49 picks one size from 0.9–1.6 for the round (30%).
		SizeCounter++;
		if (SizeCounter == 1)
			modeselect = Random.Range (0, 50);
		if (modeselect < 20) {
						_base.transform.localScale = new Vector2 (1, 1);
						_base2.transform.localScale = new Vector2 (1, 1);
				} else if (modeselect >= 20 && modeselect < 35) {
						M++;
						if (M == 5) {
							// Float Random.Range includes both ends.
							float RandomSize = Random.Range (0.9f, 1.2f);
							_base.transform.localScale = new Vector2 (RandomSize, RandomSize);
							_base2.transform.localScale = new Vector2 (RandomSize, RandomSize);
						M = 0;
						}
				} else {
						if (SizeCounter == 1) {
								float RandomSize = Random.Range (0.9f, 1.6f);
								_base.transform.localScale = new Vector2 (RandomSize, RandomSize);
								_base2.transform.localScale = new Vector2 (RandomSize, RandomSize);
						}
				}
		}
	void LASTLIFE(){
		// On the last life, every fourth frame gives life[0] a random scale from 0.8 to 1.2 and
		// one of COLOR[0..3], so COLOR needs at least four entries. Any other state restores scale
		// 1.
		if (lifecountdown == 0 && noon == false) {
			lastlifecount++;
			if(lastlifecount == 4)
			{
				float RandomSize = Random.Range (0.8f,1.2f);
				life[0].transform.localScale = new Vector2(RandomSize,RandomSize);
				life[0].GetComponent<SpriteRenderer>().color = COLOR[Random.Range(0,4)];
				lastlifecount = 0;
			}
		}else
					life[0].transform.localScale = new Vector2(1,1);
		}
}

/*
 * Runs one clock round after another on the third band. Each frame, Update first waits for the
 * base's particles to finish gathering and for the TapInside prompt to be blank, then shows the
 * clock and turns the hand. The turn is a fixed spin at first and later one of four random
 * patterns. A press judges the hand: a hit scores, explodes the particles and starts PROCESS,
 * which waits for them to gather again and then resets the round, while a miss loses the game.
 * LIFE and LASTLIFE take and animate lives. All of these share the PlayerPrefs keys "Lose" and
 * "Audio" and the Clock component on the object named "Clock".
 */
using UnityEngine;

/// <summary>
/// The clock on the third band, the one that runs on the start screen. Its first hit ends the
/// first play and unlocks SecondClock; lives are taken only once LIFE3.first is cleared.
/// </summary>
public class ThirdClock : MonoBehaviour {

	/// <summary>
	/// The four bands from the top; this script sits on BG[2] in the scene builder.
	/// </summary>
	public GameObject[]BG;
	public GameObject[]clock;
	public GameObject[]life;
	public GameObject[]quarter;
	/// <summary>
	/// The particle fields behind the bands. The first press of a round sets their Speed to 20.
	/// </summary>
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
	/// Only x is used: a round ends once the first particle's local x is back at or below 1.2.
	/// </summary>
	private Vector3 POS = new Vector3(1.2f,0,0);
	/// <summary>
	/// Counts the frames since a hit, while PROCESS runs.
	/// </summary>
	private int counter;
	/// <summary>
	/// Counts the frames the hand has been in the trigger. A life is taken only when it reaches 1,
	/// so one pass costs one life however many frames it lasts.
	/// </summary>
	private int n;
	/// <summary>
	/// Frames in the current pattern. Speed and direction are drawn only when it is 1, and PROCESS
	/// zeroes it after a hit so the next round draws anew.
	/// </summary>
	private int counterrandom;
	private int speed;
	private int select;
	private int modeselect;
	/// <summary>
	/// Only the first OnMouseDown before an OnMouseUp is acted on.
	/// </summary>
	private int count;
	private int SizeCounter;
	/// <summary>
	/// The index of the next life to lose. Passes hide life[4], then 3, 2 and 1; the fifth pass, at
	/// 0, is the loss.
	/// </summary>
	private int lifecountdown = 4;
	private int lastlifecount;
	private int M;
	/// <summary>
	/// Reset from 0 to 99 on each first press. At -1 no pattern range matches, so PatternSelector
	/// keeps the plain spin.
	/// </summary>
	private int Selector = -1;

	void Start () {
		Input.multiTouchEnabled = true;
		CLOCK = GameObject.Find("Clock");
		// The clock stays blank until this gathering ends (isGathering false below).
		_base.GetComponent<ParticlesEffect>().GatherObject();
	}

	void Update(){
		if (PlayerPrefs.GetInt("Lose") == 1)
			return;

		if (!_base.GetComponent<ParticlesEffect>().isGathering) {
			if (GameObject.Find("TapInside").GetComponent<SpriteRenderer>().sprite == none) {
				_base.GetComponent<SpriteRenderer>().sprite = clockbase;
				gameObject.GetComponent<BoxCollider2D>().enabled = true;
				_hand.GetComponent<SpriteRenderer>().sprite = clockhand;
				if (!noon && CLOCK.GetComponent<Clock>().Score > 5)
					ClockSize();
				// Up to score 10 the hand spins at a fixed 300 degrees a second clockwise, about 5
				// degrees a frame at 60 fps, or one turn in 1.2 s.
				if (CLOCK.GetComponent<Clock>().Score <= 10)
					_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-300);
				else
					PatternSelector();
			}
		}
		PROCESS();
		LIFE();
		LASTLIFE();
	}

	void OnMouseDown(){
		count++;
		if (count == 1) {
			for (int k=0;k<4;k++)
				BACK[k].GetComponent<BackgroundController>().Speed = 20;
			Selector = Random.Range(0,100);
			click = true;
			// The hand is a child of the base, so its angle is measured from the base's twelve,
			// even when the base is turned. localEulerAngles.z runs from 0 to 360, so the window
			// is 20 degrees either side: 350 hits, 25 misses.
			if (_hand.transform.localEulerAngles.z >= 340 || _hand.transform.localEulerAngles.z <= 20) {
				if (PlayerPrefs.GetInt("Audio") == 1) {
					gameObject.audio.clip = success;
					audio.Play();
				}
				gameObject.GetComponent<BoxCollider2D>().enabled = false;
				_base.GetComponent<ParticlesEffect>().Explode();
				noon = true;
				SizeCounter = 0;
				// Undoes any scale ClockSize set; SizeCounter is cleared above so the next round
				// picks a new size mode.
				_base.transform.localScale = new Vector2(1,1);
				_base.GetComponent<SpriteRenderer>().color = Color.white;
				_base2.GetComponent<SpriteRenderer>().color = Color.white;
				plus.GetComponent<SpriteRenderer>().sprite = _plus;
				CLOCK.GetComponent<Clock>().Score++;
				if (CLOCK.GetComponent<Clock>().Score == 13)
					bg.SetBackGround1();
				if (CLOCK.GetComponent<Clock>().Score == 24)
					bg.SetBackGround2();
				clockscript.SetScore();
				UNLOCK();
			} else {
				if (PlayerPrefs.GetInt("Audio") == 1) {
					gameObject.audio.clip = miss;
					audio.Play();
				}
				_base.GetComponent<SpriteRenderer>().color = Color.red;
				_base.transform.localPosition = new Vector3(0,0,0);
				_hand.GetComponent<SpriteRenderer>().color = Color.red;
				_hand.transform.localPosition = new Vector3(0,0,0);
				noon = false;
				// "Lose" set to 1 makes the next Update return at once, freezing this clock.
				PlayerPrefs.SetInt("Lose",1);
			}
		}
	}

	void OnMouseUp(){
		count = 0;
		if (noon) {
			_base.GetComponent<SpriteRenderer>().color = Color.white;
			_base2.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}

	void PROCESS(){
		// click comes with any first press and noon only with a hit, so this runs only for the
		// round after a hit.
		if (noon && click) {
			_hand.SetActive(false);
			_hand2.SetActive(false);
			// The plus fades by 1.5 alpha a second.
			plus.GetComponent<SpriteRenderer>().color -= new Color(0,0,0,Time.smoothDeltaTime*1.5f);
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			counter++;
			for (int k=0;k<5;k++) {
				life[k].SetActive(true);
				quarter[k].SetActive(false);
			}
			life[0].GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);
			// At exactly frame 100 after a hit there is a 19 in 100 chance (draws 81 to 99) to
			// gather the particles again, with the spawn sound.
			if (counter == 100) {
				int sel = Random.Range(0,100);
				if (sel > 80) {
					_base.GetComponent<ParticlesEffect>().GatherObject();
					if (PlayerPrefs.GetInt("Audio") == 1) {
						gameObject.audio.clip = spawn;
						audio.Play();
					}
				}
			}
			// Once the particles are back, the round resets: hands shown, every turn zeroed, plus
			// blanked, collider on and the lives refilled.
			if (_base.GetComponent<ParticlesEffect>().particles[0].transform.localPosition.x <= POS.x) {
				_hand.SetActive(true);
				_hand2.SetActive(true);
				_hand.transform.localRotation = Quaternion.identity;
				_hand2.transform.localRotation = Quaternion.identity;
				_base.transform.localRotation = Quaternion.identity;
				_base2.transform.localRotation = Quaternion.identity;
				if (PlayerPrefs.GetInt("Lose") == 0) {
					_base.GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);
					_base2.GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);
				}
				plus.GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);
				plus.GetComponent<SpriteRenderer>().sprite = none;
				gameObject.GetComponent<BoxCollider2D>().enabled = true;
				lifecountdown = 4;
				counterrandom = 0;
				noon = false;
				click = false;
				counter = 0;
			}
		}
	}

	void LIFE(){
		// Before the first hit nobody is playing, so passes through the trigger cost nothing.
		if (_base.GetComponent<LIFE3>().sub) {
			n++;
			// Passes while the round after a hit is running do not count.
			if (n == 1 && !noon && !_base.GetComponent<LIFE3>().first) {
				if (lifecountdown > 0) {
					life[lifecountdown].SetActive(false);
					quarter[lifecountdown].SetActive(true);
					lifecountdown--;
				} else {
					quarter[0].SetActive(true);
					if (!noon || PlayerPrefs.GetInt("Lose") == 0) {
						_hand.GetComponent<SpriteRenderer>().color = Color.red;
						// BG[2] is this band, so no more presses register after the loss.
						BG[2].GetComponent<BoxCollider2D>().enabled = false;
						life[0].SetActive(false);
						outoflive.SetActive(true);
						PlayerPrefs.SetInt("Lose",1);
						_base.GetComponent<SpriteRenderer>().color = Color.red;
						if (PlayerPrefs.GetInt("Audio") == 1) {
							gameObject.audio.clip = outofturn;
							audio.Play();
						}
					}
				}
			}
		} else
			n = 0;
	}

	void UNLOCK(){
		// On the first hit of the game, the start screen gives way to play and the second clock is
		// unlocked.
		if (CLOCK.GetComponent<Clock>().firstplay) {
			CLOCK.GetComponent<Clock>().firstplay = false;
			CLOCK.GetComponent<Clock>().secondplay = true;
			_base.GetComponent<LIFE3>().first = false;
			bg.Menu = false;
			bg.StartScreen.SetActive(false);
			clock[1].SetActive(true);
			BG[1].GetComponent<SecondClock>().enabled = true;
		}
		// Only on non-square screens does score 6 bring in the first clock and score 13 the
		// fourth.
		if (Screen.height != Screen.width) {
			if (CLOCK.GetComponent<Clock>().Score == 6) {
				clock[0].SetActive(true);
				BG[0].GetComponent<FirstClock>().enabled = true;
			} else if (CLOCK.GetComponent<Clock>().Score == 13) {
				clock[3].SetActive(true);
				BG[3].GetComponent<FourthClock>().enabled = true;
			}
		}
	}

	void PatternSelector(){
		if (!noon) {
			// Selector 0 to 59 gives Pattern1 (60%), and 60 to 74, 75 to 89 and 90 to 99 give
			// Patterns 2, 3 and 4 (15% each). Patterns 2 to 4 wait until firstplay is over; until
			// then the plain spin runs.
			if (Selector >= 0 && Selector < 60)
				Pattern1();
			else if (Selector >= 60 && Selector < 75 && !CLOCK.GetComponent<Clock>().firstplay)
				Pattern2();
			else if (Selector >= 75 && Selector < 90 && !CLOCK.GetComponent<Clock>().firstplay)
				Pattern3();
			else if (Selector >= 90 && Selector <= 100 && !CLOCK.GetComponent<Clock>().firstplay)
				Pattern4();
			else
				_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-300);
		}
	}

	void Pattern1(){
		if (PlayerPrefs.GetInt("Lose") == 1)
			return;
		_base2.SetActive(false);
		_base.transform.localPosition = new Vector3(0,0,0);
		counterrandom++;
		if (!click && counterrandom == 1) {
			// Random.Range's integer upper bound is excluded: 50 to 299 degrees a second below
			// score 20, else 100 to 399. With speed 200, select below 50 gives 200 clockwise,
			// otherwise 180 counter-clockwise.
			if (CLOCK.GetComponent<Clock>().Score < 20)
				speed = Random.Range(50,300);
			else
				speed = Random.Range(100,400);
			select = Random.Range(0,100);
			_base.transform.Rotate(0,0,0);
		}
		if (select < 50)
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);
		else
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*0.9f*speed);
	}

	void Pattern2(){
		if (PlayerPrefs.GetInt("Lose") == 1)
			return;
		_base2.SetActive(false);
		_base.transform.localPosition = new Vector3(0,0,0);
		counterrandom++;
		if (!click && counterrandom == 1) {
			int selectRotate = Random.Range(0,100);
			if (CLOCK.GetComponent<Clock>().Score < 20)
				speed = Random.Range(50,300);
			else
				speed = Random.Range(100,400);
			select = Random.Range(0,100);
			// The quarter turn is added to the base's current rotation, moving where twelve is on
			// screen; PROCESS zeroes the rotation after a hit.
			if (selectRotate < 25)
				_base.transform.Rotate(0,0,0);
			else if (selectRotate >= 25 && selectRotate < 50)
				_base.transform.Rotate(0,0,90);
			else if (selectRotate >= 50 && selectRotate < 75)
				_base.transform.Rotate(0,0,180);
			else
				_base.transform.Rotate(0,0,-90);
		}
		if (select < 50)
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);
		else
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*speed*0.9f);
	}

	void Pattern3(){
		if (PlayerPrefs.GetInt("Lose") == 1)
			return;
		_base2.SetActive(false);
		_base.transform.localPosition = new Vector3(0,0,0);
		counterrandom++;
		if (!click && counterrandom == 1) {
			if (CLOCK.GetComponent<Clock>().Score < 20)
				speed = Random.Range(50,200);
			else
				speed = Random.Range(100,300);
			select = Random.Range(0,100);
		}
		// The base turns at half the hand's speed. Since the hand is its child, only the hand's
		// own turn moves it through the hit window; the base's turn changes only how it looks.
		if (select < 25) {
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
		} else if (select >= 25 && select < 50) {
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-1.5f*speed);
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
		} else if (select >= 50 && select < 75) {
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*speed);
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
		} else {
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*1.5f*speed);
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
		}
	}

	void Pattern4(){
		if (PlayerPrefs.GetInt("Lose") == 1)
			return;
		counterrandom++;
		if (!click && counterrandom == 1) {
			// Shows the twin beside the clock, moves the base left and the twin right, and zeroes
			// all four turns. The twin copies the motion, but only _hand is judged.
			_base2.SetActive(true);
			_base.transform.localPosition = new Vector3(-1,0,0);
			_base2.transform.localPosition = new Vector3(1,0,0);
			_base.transform.localRotation = Quaternion.identity;
			_base2.transform.localRotation = Quaternion.identity;
			_hand.transform.localRotation = Quaternion.identity;
			_hand2.transform.localRotation = Quaternion.identity;
			if (CLOCK.GetComponent<Clock>().Score < 20)
				speed = Random.Range(100,300);
			else
				speed = Random.Range(200,400);
			select = Random.Range(0,100);
		}
		if (select < 25) {
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
			_hand2.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);
			_base2.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
		} else if (select >= 25 && select < 50) {
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-1.5f*speed);
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
			_hand2.transform.Rotate(0,0,Time.smoothDeltaTime*-1.5f*speed);
			_base2.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
		} else if (select >= 50 && select < 75) {
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*speed);
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
			_hand2.transform.Rotate(0,0,Time.smoothDeltaTime*speed);
			_base2.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
		} else {
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*1.5f*speed);
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
			_hand2.transform.Rotate(0,0,Time.smoothDeltaTime*1.5f*speed);
			_base2.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
		}
	}

	void ClockSize(){
		SizeCounter++;
		// modeselect is 0 to 49. Below 20 (40%) the scale stays 1. From 20 to 34 (30%) a new size
		// from 0.9 to 1.2 is drawn every fifth frame. From 35 to 49 (30%) one size from 0.9 to 1.6
		// is drawn on the first frame.
		if (SizeCounter == 1)
			modeselect = Random.Range(0,50);
		if (modeselect < 20) {
			_base.transform.localScale = new Vector2(1,1);
			_base2.transform.localScale = new Vector2(1,1);
		} else if (modeselect >= 20 && modeselect < 35) {
			M++;
			if (M == 5) {
				float RandomSize = Random.Range(0.9f,1.2f);
				_base.transform.localScale = new Vector2(RandomSize,RandomSize);
				_base2.transform.localScale = new Vector2(RandomSize,RandomSize);
				M = 0;
			}
		} else if (SizeCounter == 1) {
			float RandomSize = Random.Range(0.9f,1.6f);
			_base.transform.localScale = new Vector2(RandomSize,RandomSize);
			_base2.transform.localScale = new Vector2(RandomSize,RandomSize);
		}
	}

	void LASTLIFE(){
		// On the last life, every fourth frame life[0] gets a random scale from 0.8 to 1.2 and one
		// of the four COLOR entries. Otherwise it goes back to scale 1.
		if (lifecountdown == 0 && !noon) {
			lastlifecount++;
			if (lastlifecount == 4) {
				float RandomSize = Random.Range(0.8f,1.2f);
				life[0].transform.localScale = new Vector2(RandomSize,RandomSize);
				life[0].GetComponent<SpriteRenderer>().color = COLOR[Random.Range(0,4)];
				lastlifecount = 0;
			}
		} else
			life[0].transform.localScale = new Vector2(1,1);
	}
}

/*
 * Runs one tap-timing clock: each frame Update spins the hand, at a fixed speed up to a score of
 * 10 and then in one of four random patterns, and OnMouseDown checks whether the hand is within 20
 * degrees of zero. A hit raises the shared Clock score, bursts the base's particles and sets noon,
 * which makes PROCESS fade the popups until the particles gather back and the round resets. A miss
 * either shows a short popup or sets the "Lose" preference, which stops Update. LIFE takes one
 * life each time LIFE2.sub turns on. Random choices for a round are drawn once and kept until the
 * round resets.
 */
using UnityEngine;

public class SecondClock : MonoBehaviour {
	
	public GameObject[]BG;
	public GameObject[]clock;
	public GameObject[]life;
	public GameObject[]quarter;
	public GameObject[]BACK;
	public GameObject _base;
	public GameObject _hand;
	public GameObject popup;
	public GameObject popup1;
	public GameObject plus;
	public GameObject _base2;
	public GameObject _hand2;
	public GameObject outoflive;
	public Sprite _tap;
	public Sprite _great;
	public Sprite _late;
	public Sprite _plus;
	public Sprite clockbase;
	public Sprite clockhand;
	public Sprite none;
	public Sprite _soon;
	/// <summary>
	/// Frames since LIFE2.sub turned on; LIFE acts only when this equals 1, so each signal costs
	/// one life.
	/// </summary>
	private int n;
	public bool click;
	public bool noon;
	public Color[]COLOR;
	public AudioClip success;
	public AudioClip miss;
	public AudioClip outofturn;
	public AudioClip spawn;
	public AudioClip reject;
	public Background bg;

	private GameObject CLOCK;
	public Clock clockscript;
	/// <summary>
	/// Index of the highest life icon still shown: LIFE hides life[4] down to life[1], and a signal
	/// at 0 ends the game. PROCESS sets it back to 4.
	/// </summary>
	private int lifecountdown = 4;
	/// <summary>
	/// Frames spent in the post-hit phase; the regather roll happens only when this is exactly 100.
	/// </summary>
	private int counter;
	/// <summary>
	/// Frames since the round began; the patterns draw speed and direction only when this is 1.
	/// </summary>
	private int counterrandom;
	/// <summary>
	/// Starts at -1 so PatternSelector uses the plain spin until the first tap draws a value from 0
	/// to 99.
	/// </summary>
	private int Selector = -1;
	private int speed;
	private int select;
	private int modeselect;
	private int count;
	/// <summary>
	/// ClockSize draws modeselect only when this is 1; OnMouseDown sets it back to zero on a hit.
	/// </summary>
	private int SizeCounter;
	private int lastlifecount;
	private int M;
	private bool toolate;
	/// <summary>
	/// Only x is used: once the first particle's local x is at or below 1.2, PROCESS ends the
	/// post-hit phase.
	/// </summary>
	private Vector3 POS = new Vector3 (1.2f, 0, 0);

	
	void Start () {
		Input.multiTouchEnabled = true;
		CLOCK = GameObject.Find ("Clock");
		_base.GetComponent<ParticlesEffect> ().GatherObject ();
	}
	
	void Update () {
		// Once "Lose" is 1 nothing below runs, so the hand, the lives and the popups all freeze.
		if (PlayerPrefs.GetInt ("Lose") == 1) {
			return;			
		}

		// The clock is live only while the particles are not gathering and the TapInside2 prompt
		// is cleared. PROCESS, LIFE and LASTLIFE still run on every frame.
		if (!_base.GetComponent<ParticlesEffect> ().isGathering) {
			if (GameObject.Find ("TapInside2").GetComponent<SpriteRenderer>().sprite == none) {
				_base.GetComponent<SpriteRenderer>().sprite = clockbase;
				GetComponent<BoxCollider2D>().enabled = true;
				_hand.GetComponent<SpriteRenderer>().sprite = clockhand;
				if (!noon && CLOCK.GetComponent<Clock>().Score > 5) {
					ClockSize();
				}

				if (CLOCK.GetComponent<Clock>().Score <= 10) {
					// -300 degrees per second turns the hand clockwise; at 60 frames per second
					// that is about 5 degrees per frame.
					_hand.transform.Rotate (0, 0, Time.smoothDeltaTime * -300.0f, Space.Self);
				} else {
					PatternSelector();
				}	
			}
		}
		PROCESS ();
		LIFE ();
		LASTLIFE ();
	}

	void OnMouseDown() {
		count++;

		// OnMouseUp sets count back to zero, so a press that is held down is judged only once.
		if (count == 1) {

			for (int i = 0; i < 4; i++) {
				BACK [i].GetComponent<BackgroundController> ().Speed = 20.0f;	
			}

			Selector = Random.Range (0, 100);
			click = true;
			// localEulerAngles.z lies between 0 and 360, so the hit window is 340 to 360 plus 0 to
			// 20, which is 40 degrees around zero.
			if (_hand.transform.localEulerAngles.z >= 340.0f || _hand.transform.localEulerAngles.z <= 20.0f) {
				
				if (PlayerPrefs.GetInt ("Audio") == 1) {
					gameObject.audio.clip = success;
					audio.Play ();
				}

				GetComponent<BoxCollider2D>().enabled = false;
				_base.GetComponent<ParticlesEffect>().Explode();
				noon = true;
				SizeCounter = 0;
				_base.transform.localScale = new Vector2(1, 1);
				_base.GetComponent<SpriteRenderer>().color = Color.white;
				_base2.GetComponent<SpriteRenderer>().color = Color.white;
				plus.GetComponent<SpriteRenderer>().sprite = _plus;
				popup.GetComponent<SpriteRenderer>().sprite = _great;
				CLOCK.GetComponent<Clock>().secondplay = false;
				// Score is raised before the position, background and unlock checks, so they all
				// see the new value. For example, the hit that reaches 13 both calls
				// SetBackGround1 and unlocks clock 3.
				CLOCK.GetComponent<Clock>().Score++;

				// A width-height gap of 50 pixels or less counts as a near-square screen and moves
				// the popups to x 2.15 and 2.2 instead of 2.8.
				if (System.Math.Abs(Screen.width - Screen.height) <= 50) {
					if (clockscript.Score == 2) {
						popup.transform.localPosition = new Vector3(2.15f, 0.3f, 0);
						plus.transform.localPosition = new Vector3(2.2f, -0.3f, 0);
					} else {
						plus.transform.localPosition = new Vector3(2.2f, 0.0f, 0);
					}
				} else {
					if (clockscript.Score == 2) {
						popup.transform.localPosition = new Vector3(2.8f, 0.3f, 0);
						plus.transform.localPosition = new Vector3(2.8f, -0.3f, 0);
					} else {
						plus.transform.localPosition = new Vector3(2.8f, 0.0f, 0);
					}
				}

				if (CLOCK.GetComponent<Clock>().Score == 13) {
					bg.SetBackGround1();
				}

				if (CLOCK.GetComponent<Clock>().Score == 24) {
					bg.SetBackGround2();
				}

				clockscript.SetScore();
				UNLOCK();
			} else {		
				// Misses are split by angle: 20 to 90 shows _soon, 270 to 340 shows _late, and 90
				// to 270 shows none.
				if (_hand.transform.localEulerAngles.z > 20.0f && _hand.transform.localEulerAngles.z <= 90.0f) {
					ShowPopup(_soon);
				} else if(_hand.transform.localEulerAngles.z < 340.0f && _hand.transform.localEulerAngles.z >= 270.0f) {
					ShowPopup(_late);
				} else {
					ShowPopup(none);
				}
			}
		}
	}

	void OnMouseUp() {
		if (CLOCK.GetComponent<Clock>().secondplay) {
			// In secondplay, releasing the press gives the clock back the (48, 87, 91) tint that
			// PROCESS also uses at the start of each round.
			_base.GetComponent<SpriteRenderer> ().color = new Color32 (48, 87, 91, 255);
			_hand.GetComponent<SpriteRenderer> ().color = new Color32 (48, 87, 91, 255);
		}
		if (noon) {
			_base.GetComponent<SpriteRenderer>().color = Color.white;
			_base2.GetComponent<SpriteRenderer>().color = Color.white;
		}
		count = 0;
	}

	void PROCESS() {

		if (CLOCK.GetComponent<Clock>().secondplay) {
			// localRotation.z is a quaternion component, sin(angle/2), so ±0.2 means about ±23
			// degrees. _tap shows only in that range and only while no other popup or gather is
			// active.
			if (_hand.transform.localRotation.z >= -0.2f && _hand.transform.localRotation.z <= 0.2f && popup1.GetComponent<SpriteRenderer>().sprite != _late && !_base.GetComponent<ParticlesEffect>().isGathering && GameObject.Find ("TapInside").GetComponent<SpriteRenderer>().sprite == none && popup1.GetComponent<SpriteRenderer>().sprite == none) {
   				popup.GetComponent<SpriteRenderer>().sprite = _tap;
			} else {
				popup.GetComponent<SpriteRenderer>().sprite = none;
			}
		}

		if (noon && click) {
			_hand.SetActive (false);
			_hand2.SetActive(false);
			// Alpha falls by 1.5 per second, so at a steady frame rate the plus and the popup fade
			// out in about two thirds of a second.
			plus.GetComponent<SpriteRenderer>().color -= new Color(0.0f, 0.0f, 0.0f, Time.smoothDeltaTime * 1.5f);
			popup.GetComponent<SpriteRenderer>().color -= new Color(0.0f, 0.0f, 0.0f, Time.smoothDeltaTime * 1.5f);
			GetComponent<BoxCollider2D>().enabled = false;
			counter++;
			// Refills all five lives for the next round and gives life[0] back its normal tint
			// after LASTLIFE's flashing colors.
			for (int i = 0; i < 5; i++) {
				life[i].SetActive(true);		
				quarter[i].SetActive(false);
			}
			life [0].GetComponent<SpriteRenderer>().color = new Color32(48, 87, 91, 255);


			// Random.Range excludes 100, so only 81 to 99, 19 values in 100, start the regather
			// and play the spawn sound.
			if (counter == 100) {
				int sel = Random.Range(0, 100);
				if (sel > 80) {
					_base.GetComponent<ParticlesEffect>().GatherObject();
					if (PlayerPrefs.GetInt ("Audio") == 1) {
						gameObject.audio.clip = spawn;
						audio.Play ();
					}
				}
			}

			// Ends the post-hit phase: hands and bases go back to zero rotation, the collider
			// comes back, and the round counters and flags are cleared so the next round draws
			// fresh values.
			if (_base.GetComponent<ParticlesEffect>().particles[0].transform.localPosition.x <= POS.x) {
				_hand.SetActive(true);
				_hand2.SetActive(true);
				_hand.transform.localRotation = Quaternion.identity;
				_hand2.transform.localRotation = Quaternion.identity;
				_base.transform.localRotation = Quaternion.identity;
				_base2.transform.localRotation = Quaternion.identity;
				// After a loss the bases keep their red tint.
				if (PlayerPrefs.GetInt ("Lose") == 0) {
					_base.GetComponent<SpriteRenderer> ().color = new Color32 (48, 87, 91, 255);
					_base2.GetComponent<SpriteRenderer> ().color = new Color32 (48, 87, 91, 255);						
				}
				plus.GetComponent<SpriteRenderer>().color = new Color32(48, 87, 91, 255);
				plus.GetComponent<SpriteRenderer>().sprite = none;
				popup.GetComponent<SpriteRenderer>().sprite = none;
				GetComponent<BoxCollider2D>().enabled = true;
				lifecountdown = 4;
				counterrandom = 0;
				noon = false;
				click = false;
				counter = 0;
			}
		}
	}

	void LIFE() {

		// Acts on the rising edge of LIFE2.sub: n keeps climbing while sub stays on and goes back
		// to zero when it turns off.
		if (_base.GetComponent<LIFE2> ().sub) {
			n++;
			if (n == 1) {
				// No life is taken during the post-hit phase.
				if (!noon) {
					if (lifecountdown > 0) {
						life[lifecountdown].SetActive(false);
						quarter[lifecountdown].SetActive(true);
						lifecountdown--;
					} else {
						// With no spare lives left, the last icon is hidden, the out-of-lives
						// object appears and "Lose" is set, which stops Update on the next frame.
						quarter[0].SetActive(true);
						if (!noon || PlayerPrefs.GetInt("Lose") == 0) {
							_hand.GetComponent<SpriteRenderer>().color = Color.red;
							BG[1].GetComponent<BoxCollider2D>().enabled = false;
							life[0].SetActive(false);
							outoflive.SetActive(true);
							PlayerPrefs.SetInt("Lose", 1);
							_base.GetComponent<SpriteRenderer>().color = Color.red;
							if (PlayerPrefs.GetInt ("Audio") == 1) {
								gameObject.audio.clip = outofturn;
								audio.Play ();
							}
						}
					}
				}
			}
		} else {
			n = 0;
		}
	}

	void UNLOCK() {
		// On a square screen nothing is unlocked. Otherwise a score of 6 enables the first clock
		// and a score of 13 the fourth.
		if (Screen.height != Screen.width) {
			if (CLOCK.GetComponent<Clock>().Score == 6) {
				clock [0].SetActive (true);
				BG [0].GetComponent<FirstClock>().enabled = true;
			} else if (CLOCK.GetComponent<Clock>().Score == 13) {
				clock [3].SetActive (true);
				BG [3].GetComponent<FourthClock>().enabled = true;
			}
		} else {
			return;
		}
	}

	/// <summary>
	/// Invoked by name from ShowPopup 0.2 seconds after a secondplay miss, so popup1 is cleared
	/// shortly after it appears.
	/// </summary>
	void Delay() {
		popup1.GetComponent<SpriteRenderer>().sprite = none;
	}

	void PatternSelector() {

		if (!noon) {
			// Selector splits 60/15/15/10 percent across patterns 1 to 4. Patterns 2 to 4 also
			// need firstplay off; otherwise the plain spin runs.
			if (Selector >= 0 && Selector < 60)	{
				Pattern1();
			} else if (Selector >= 60 && Selector < 75 && !CLOCK.GetComponent<Clock>().firstplay) {
				Pattern2();
			} else if (Selector >= 75 && Selector < 90 && !CLOCK.GetComponent<Clock>().firstplay) {
				Pattern3();	
			} else if (Selector >= 90 && Selector <= 100 && !CLOCK.GetComponent<Clock>().firstplay) {
				Pattern4();
			} else {
				_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * -300.0f, Space.Self);
			}
		}
	}

	void Pattern1() {
		if (PlayerPrefs.GetInt ("Lose") == 1) {
			return;
		}

		_base2.SetActive (false);
		_base.transform.localPosition = new Vector3 (0, 0, 0);
		// Values are drawn only on the first frame of a round and only before a tap, so speed and
		// direction hold until PROCESS sets counterrandom back to zero.
		counterrandom++;
		if (!click && counterrandom == 1) {
			if (CLOCK.GetComponent<Clock>().Score < 20) {
				// The integer Range excludes its upper bound, so speed is 50 to 299 degrees per
				// second below a score of 20 and 100 to 399 from 20 on.
				speed = Random.Range(50, 300);
			} else {
				speed = Random.Range(100, 400);
			}
			select = Random.Range (0, 100);
			_base.transform.Rotate (0, 0, 0, Space.Self);
		}
		// Below 50 the hand turns clockwise at speed; otherwise it turns counterclockwise at 0.9
		// times speed, so a speed of 200 gives 180 degrees per second.
		if (select < 50) {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * -speed, Space.Self);
		} else {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * 0.9f * speed, Space.Self);
		}
	}

	void Pattern2() {
		if (PlayerPrefs.GetInt ("Lose") == 1) {
			return;
		}
		
		_base2.SetActive (false);
		_base.transform.localPosition = new Vector3 (0, 0, 0);
		counterrandom++;
		if (!click && counterrandom == 1) {
			int selectRotate = Random.Range(0, 100);
			if (CLOCK.GetComponent<Clock>().Score < 20) {
				speed = Random.Range(50, 300);
			} else {
				speed = Random.Range(100, 400);
			}
			select = Random.Range (0, 100);
			// Gives the base a one-off turn of 0, 90, 180 or -90 degrees, each picked for a
			// quarter of the draws.
			if (selectRotate < 25) {
				_base.transform.Rotate(0, 0, 0, Space.Self);
			} else if (selectRotate >= 25 && selectRotate < 50){
				_base.transform.Rotate(0, 0, 90.0f, Space.Self);
			} else if (selectRotate >= 50 && selectRotate < 75){
				_base.transform.Rotate(0, 0, 180.0f, Space.Self);
			} else {
				_base.transform.Rotate(0, 0, -90.0f, Space.Self);
			}
		}
		if (select < 50) {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * -speed, Space.Self);
		} else {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * speed * 0.9f, Space.Self);
		}
	}

	void Pattern3() {
		if (PlayerPrefs.GetInt ("Lose") == 1) {
			return;
		}
		
		_base2.SetActive (false);
		_base.transform.localPosition = new Vector3 (0, 0, 0);
		counterrandom++;
		if (!click && counterrandom == 1) {
			if (CLOCK.GetComponent<Clock>().Score < 20) {
				speed = Random.Range(50, 200);
			} else {
				speed = Random.Range(100, 300);
			}
			select = Random.Range (0, 100);
		}
		// The hand and the base both turn. In two cases they turn the same way (hand 1×, base
		// 0.5×); in the other two they turn opposite ways (hand 1.5×, base 0.5×). For example, a
		// speed of 100 with select 30 gives the hand -150 and the base +50 degrees per second.
		if (select < 25) {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * -speed, Space.Self);
			_base.transform.Rotate(0, 0, Time.smoothDeltaTime * -0.5f * speed, Space.Self);
		} else if (select >= 25 && select < 50) {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * -1.5f * speed, Space.Self);
			_base.transform.Rotate(0, 0, Time.smoothDeltaTime * 0.5f * speed, Space.Self);
		} else if (select >= 50 && select < 75) {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * speed, Space.Self);
			_base.transform.Rotate(0, 0, Time.smoothDeltaTime * 0.5f * speed, Space.Self);		
		} else {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * 1.5f * speed, Space.Self);
			_base.transform.Rotate(0, 0, Time.smoothDeltaTime * -0.5f * speed, Space.Self);		
		}
	}

	void Pattern4() {
		if (PlayerPrefs.GetInt ("Lose") == 1) {
			return;
		}

		counterrandom++;
		if (!click && counterrandom == 1) {
			// Once per round, shows the second clock, places the two bases at x -1 and x 1, and
			// sets all rotations to zero.
			_base2.SetActive(true);
			_base.transform.localPosition = new Vector3(-1, 0, 0);
			_base2.transform.localPosition = new Vector3(1, 0, 0);
			_base.transform.localRotation = Quaternion.identity;
			_base2.transform.localRotation = Quaternion.identity;
			_hand.transform.localRotation = Quaternion.identity;
			_hand2.transform.localRotation = Quaternion.identity;
			if (CLOCK.GetComponent<Clock>().Score < 20) {
				speed = Random.Range(100, 300);
			} else {
				speed = Random.Range(200, 400);
			}
			select = Random.Range (0, 100);
		}

		// Both clocks get the same rates, using the same four cases as Pattern3.
		if (select < 25) {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * -speed, Space.Self);
			_base.transform.Rotate(0, 0, Time.smoothDeltaTime * -0.5f * speed, Space.Self);
			_hand2.transform.Rotate(0, 0, Time.smoothDeltaTime * -speed, Space.Self);
			_base2.transform.Rotate(0, 0, Time.smoothDeltaTime * -0.5f * speed, Space.Self);
		} else if (select >= 25 && select < 50) {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * -1.5f * speed, Space.Self);
			_base.transform.Rotate(0, 0, Time.smoothDeltaTime * 0.5f * speed, Space.Self);
			_hand2.transform.Rotate(0, 0, Time.smoothDeltaTime * -1.5f * speed, Space.Self);
			_base2.transform.Rotate(0, 0, Time.smoothDeltaTime * 0.5f * speed, Space.Self);
		} else if (select >= 50 && select < 75) {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * speed, Space.Self);
			_base.transform.Rotate(0, 0, Time.smoothDeltaTime * 0.5f * speed, Space.Self);
			_hand2.transform.Rotate(0, 0, Time.smoothDeltaTime * speed, Space.Self);
			_base2.transform.Rotate(0, 0, Time.smoothDeltaTime * 0.5f * speed, Space.Self);
		} else {
			_hand.transform.Rotate(0, 0, Time.smoothDeltaTime * 1.5f * speed, Space.Self);
			_base.transform.Rotate(0, 0, Time.smoothDeltaTime * -0.5f * speed, Space.Self);
			_hand2.transform.Rotate(0, 0, Time.smoothDeltaTime * 1.5f * speed, Space.Self);
			_base2.transform.Rotate(0, 0, Time.smoothDeltaTime * -0.5f * speed, Space.Self);
		}
	}

	void ClockSize() {

		// Runs every frame while the score is above 5 and the round is live; modeselect, from 0 to
		// 49, picks the mode once per round.
		SizeCounter++;
		if (SizeCounter == 1) {
			modeselect = Random.Range(0, 50);
		}
		// Below 20 (40%) the scale stays at 1; 20 to 34 (30%) draws a new scale between 0.9 and
		// 1.2 on every fifth frame through M; 35 to 49 (30%) sets one scale between 0.9 and 1.6 on
		// the first frame.
		if (modeselect < 20) {
			_base.transform.localScale = new Vector2(1, 1);
			_base2.transform.localScale = new Vector2(1, 1);
		} else if (modeselect >= 20 && modeselect < 35) {
			M++;
			if (M == 5) {
				float RandomSize = Random.Range(0.9f, 1.2f);
				_base.transform.localScale = new Vector2(RandomSize, RandomSize);
				_base2.transform.localScale = new Vector2(RandomSize, RandomSize);
				M = 0;
			}
		} else if (SizeCounter == 1) {
			float RandomSize = Random.Range(0.9f, 1.6f);
			_base.transform.localScale = new Vector2(RandomSize, RandomSize);
			_base2.transform.localScale = new Vector2(RandomSize, RandomSize);
		}
	}

	void LASTLIFE() {
		// On the last life, outside the post-hit phase, life[0] gets a new size between 0.8 and
		// 1.2 and a new COLOR entry every fourth frame. Range(0, 4) needs at least four colors.
		if (lifecountdown == 0 && !noon) {
			lastlifecount++;
			if (lastlifecount == 4) {
				float RandomSize = Random.Range(0.8f, 1.2f);
				life[0].transform.localScale = new Vector2(RandomSize, RandomSize);
				life[0].GetComponent<SpriteRenderer>().color = COLOR[Random.Range(0, 4)];
				lastlifecount = 0;
			}
		} else {
			life[0].transform.localScale = new Vector2(1, 1);
		}
	}

	void ShowPopup(Sprite sp) {
		// Any miss tints the clock red, moves the base and the hand back to the center, and clears
		// noon.
		_base.GetComponent<SpriteRenderer>().color = Color.red;
		_base.transform.localPosition = new Vector3 (0, 0, 0);
		_hand.GetComponent<SpriteRenderer>().color = Color.red;
		_hand.transform.localPosition = new Vector3(0, 0, 0);
		noon = false;

		// OnMouseDown sets click just before calling this, so secondplay decides the outcome. In
		// secondplay the miss only shows popup1 and plays the reject sound; otherwise the miss
		// sound plays and "Lose" ends the game.
		if (CLOCK.GetComponent<Clock>().secondplay && click) {
			popup1.GetComponent<SpriteRenderer>().sprite = sp;
			toolate = true;
			if (toolate) {
				if (PlayerPrefs.GetInt("Audio") == 1) {
					gameObject.audio.clip = reject;
					audio.Play();
				}
				Invoke("Delay", 0.2f);
				toolate = false;
			}
		} else {
			if (PlayerPrefs.GetInt ("Audio") == 1) {
				gameObject.audio.clip = miss;
				audio.Play ();
			}
			noon = false;
			PlayerPrefs.SetInt("Lose", 1);
		}
	}
}

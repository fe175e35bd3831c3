/*
 * Runs a timing game in which a clock hand spins and a press scores only when the hand is within
 * 20 degrees of zero rotation. Update spins the hand each frame. It uses a fixed turn up to a
 * score of 14, then one of four patterns chosen by the roll made at each press. PROCESS runs the
 * post-hit state until the base's first particle returns to x 1.2 or less. LIFE removes a life on
 * each new contact of the base's LIFE4 trigger, and LASTLIFE animates the final life icon. Once
 * the shared "Lose" preference is 1, every per-frame step stops.
 */
using UnityEngine;

public class FourthClock : MonoBehaviour {
	
	public GameObject[] BG;
	private GameObject CLOCK;
	public GameObject[] clock;
	public GameObject[] life;
	/// <summary>
	/// Index of the next life icon to remove, counting 4 down to 0; at 0 the next loss ends the
	/// game, and PROCESS puts it back to 4 after a hit.
	/// </summary>
	int lifecountdown = 4;
	public GameObject[] quarter;
	public GameObject[] BACK;
	public GameObject _base;
	public GameObject _hand;
	public GameObject plus;
	public GameObject _base2;
	public GameObject _hand2;
	public GameObject outoflive;
	public Sprite _plus,none;
	public Sprite clockbase,clockhand;
	public bool click = false;
	public bool noon = false;
	/// <summary>
	/// Frames spent in the post-hit state, compared with 100 in PROCESS and reset there.
	/// </summary>
	int counter;
	/// <summary>
	/// Frames the LIFE4 trigger has been held; only frame 1 of each contact costs a life.
	/// </summary>
	int n;
	/// <summary>
	/// Only its x, 1.2, is used: the particle position that ends the post-hit state.
	/// </summary>
	Vector3 POS = new Vector3(1.2f, 0,0);
	public Color[] COLOR;
	/// <summary>
	/// Frames since the last reset, shared by all patterns; they roll speed and direction only when
	/// it is 1, so one roll holds until PROCESS sets it back to 0.
	/// </summary>
	int counterrandom = 0;
	/// <summary>
	/// Rolled by the patterns: speed in degrees per second, and select from 0 to 99 picking a
	/// direction case.
	/// </summary>
	int speed;
	int select;
	public AudioClip success;
	public AudioClip miss;
	public AudioClip outofturn;
	public AudioClip spawn;
	public Background bg;
	public Clock clockscript;
	/// <summary>
	/// Pattern roll taken on each press; -1 before the first press, which sends PatternSelector to
	/// the plain spin.
	/// </summary>
	int Selector = -1;
	int modeselect;
	/// <summary>
	/// Presses since the last release; only the first is handled, so a held press cannot score
	/// twice.
	/// </summary>
	int count;
	/// <summary>
	/// Counts ClockSize calls since the last hit; the call where it reaches 1 rolls a new size
	/// mode.
	/// </summary>
	int SizeCounter;
	/// <summary>
	/// Frame count for the last-life animation, acting on every fourth frame.
	/// </summary>
	int lastlifecount;
	/// <summary>
	/// Frame count between random resizes in the middle size mode.
	/// </summary>
	int M;
	
	void Start () {
		Input.multiTouchEnabled = true;
		CLOCK = GameObject.Find("Clock");
		// Starts the entry animation; Update restores the sprites, enables the collider and spins
		// only once isGathering is false.
		_base.GetComponent<ParticlesEffect>().GatherObject();
	}
	
	void Update () {
		// Once Lose is 1 the whole frame is skipped, freezing the hand and lives.
		if(PlayerPrefs.GetInt("Lose") == 1){
			return;
		}
		
		// Re-applied every frame after gathering; PROCESS runs later in the same frame and
		// disables the collider again while a hit is shown.
		if(!_base.GetComponent<ParticlesEffect>().isGathering){
			_base.GetComponent<SpriteRenderer>().sprite = clockbase;
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
			_hand.GetComponent<SpriteRenderer>().sprite= clockhand;
			
			// Size changes start at score 14, one point before the patterns, so at 14 the clock
			// resizes while still on the fixed spin.
			if(!noon && CLOCK.GetComponent<Clock>().Score > 13){ClockSize();}
			
			if(CLOCK.GetComponent<Clock>().Score <= 14){
				// Fixed spin of 300 degrees per second in the negative z direction.
				_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-300);
			}else{
				PatternSelector();
		   }
		  
		}
		
		PROCESS();
		LIFE();
		LASTLIFE();
	}
	
	void OnMouseDown () {
		count++;
		// Only the first press since the last OnMouseUp is handled.
		if(count == 1){
			
			// Sets speed 20 on the first four BACK entries at every press, hit or miss, so BACK
			// needs at least four entries.
			for (int i=0;i<4;i++){
				BACK[i].GetComponent<BackgroundController>().Speed = 20;
			}
			
			// Rerolled on every press; the int form of Random.Range excludes 100, giving 0 to 99.
			Selector = Random.Range(0,100);
		
			click = true;
			// The hit window is 40 degrees wide around zero: a local z of 350 or 15 hits, while 25
			// or 335 misses.
			if((_hand.transform.localEulerAngles.z >= 340) || (_hand.transform.localEulerAngles.z <= 20)){
				if(PlayerPrefs.GetInt("Audio")==1){
					gameObject.audio.clip = success;
					audio.Play();
				}
				gameObject.GetComponent<BoxCollider2D>().enabled = false;
				_base.GetComponent<ParticlesEffect>().Explode();
				noon = true;
				// Makes the next ClockSize call roll a new size mode.
				SizeCounter = 0;
				_base.transform.localScale = new Vector2(1f,1f);
				_base.GetComponent<SpriteRenderer>().color = Color.white;
				_base2.GetComponent<SpriteRenderer>().color = Color.white;
				plus.GetComponent<SpriteRenderer>().sprite = _plus;
				CLOCK.GetComponent<Clock>().Score++;
				if(CLOCK.GetComponent<Clock>().Score == 13){bg.SetBackGround1();}
				if(CLOCK.GetComponent<Clock>().Score == 24){bg.SetBackGround2();}
				clockscript.SetScore();
			}else{
				_base.GetComponent<SpriteRenderer>().color = Color.red;
				_base.transform.localPosition = new Vector3(0,0,0);
				_hand.GetComponent<SpriteRenderer>().color = Color.red;
				_hand.transform.localPosition = new Vector3(0,0,0);
				noon = false;
				// A miss sets Lose, which stops Update from the next frame and leaves the clock
				// red and centred.
				PlayerPrefs.SetInt("Lose",1);
					if(PlayerPrefs.GetInt("Audio")==1){
						gameObject.audio.clip = miss;
						audio.Play();
					}
			}
		}
	}
	
	void OnMouseUp(){
		// Re-arms OnMouseDown for the next press.
		count = 0;
		if(noon){
			_base.GetComponent<SpriteRenderer>().color = Color.white;
			_base2.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}
	
	void PROCESS(){
		// Runs only after a hit, while noon and click are both true, each frame until the reset
		// block below.
		if((noon)&&(click)){
			_hand.SetActive(false);
			_hand2.SetActive(false);
			// Alpha drops by 1.5 per second, so an opaque plus is fully faded after about 0.67
			// seconds.
			plus.GetComponent<SpriteRenderer>().color -= new Color(0,0,0,Time.smoothDeltaTime*1.5f);
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			counter+=1;
			// Every post-hit frame refills all five life icons and hides the quarters, undoing
			// this round's losses.
			for (int i=0;i<5;i++){
				life[i].SetActive(true);
				quarter[i].SetActive(false);
			}
			
			life[0].GetComponent<SpriteRenderer>().color = new Color(48/255f,87/255f,91/255f,255/255f);
			
			// Only on exactly the 100th frame after a hit, with a 19 in 100 chance (sel 81..99),
			// is a regather started here.
			if(counter == 100){
				// A failed roll is not retried: counter moves past 100, and only the reset below
				// brings it back to 0.
				int sel = Random.Range(0,100);
				if(sel > 80){
					_base.GetComponent<ParticlesEffect>().GatherObject();
					if(PlayerPrefs.GetInt("Audio") == 1){
						gameObject.audio.clip = spawn;
						audio.Play();
					}
				}
			}
			// Ends the post-hit state once the base's first particle is at or left of local x 1.2;
			// particles needs at least one entry.
			if(_base.GetComponent<ParticlesEffect>().particles[0].transform.localPosition.x <= POS.x){
				_hand.SetActive(true);
				_hand2.SetActive(true);
				// The reset rotation is the identity, no turn at all.
				_hand.transform.localRotation = Quaternion.identity;
				_hand2.transform.localRotation = Quaternion.identity;
				_base.transform.localRotation = Quaternion.identity;
				_base2.transform.localRotation = Quaternion.identity;
				// After a loss the base keeps its own colours; otherwise they return to the
				// resting colour (48,87,91).
				if(PlayerPrefs.GetInt("Lose")==0){
				_base.GetComponent<SpriteRenderer>().color = new Color(48/255f,87/255f,91/255f,255/255f);
				_base2.GetComponent<SpriteRenderer>().color = new Color(48/255f,87/255f,91/255f,255/255f);
				}
				plus.GetComponent<SpriteRenderer>().color = new Color(48/255f,87/255f,91/255f,255/255f);
				plus.GetComponent<SpriteRenderer>().sprite = none;
				gameObject.GetComponent<BoxCollider2D>().enabled = true;
				// Resetting counterrandom lets the next pattern call roll afresh; clearing noon
				// and click ends PROCESS and lets LIFE and the patterns act again.
				lifecountdown = 4;
				counterrandom = 0;
				noon = false;
				click = false;
				counter = 0;
			}
		}
	}
	
	void LIFE(){
		// sub stays true while the LIFE4 trigger overlaps; n counts those frames so that only the
		// first costs a life.
		if(_base.GetComponent<LIFE4>().sub==true){
			n+=1;
			if(n==1){
				// No lives are lost during the post-hit state.
				if(noon == false){
					if(lifecountdown>0){
						// Example: starting from 4, contacts remove life[4], life[3], life[2] and
						// life[1]; the fifth contact, at 0, ends the game.
						life[lifecountdown].SetActive(false);
						quarter[lifecountdown].SetActive(true);
						lifecountdown-=1;
					}else{
						_hand.GetComponent<SpriteRenderer>().color = Color.red;
						BG[3].GetComponent<BoxCollider2D>().enabled = false;
						quarter[0].SetActive(true);
							// Reached only with noon false, so this block always runs; it sets
							// Lose, which stops Update on the next frame.
							if((noon==false)||(PlayerPrefs.GetInt("Lose")==0)){
								life[0].SetActive(false);
								outoflive.SetActive(true);
								PlayerPrefs.SetInt("Lose",1);
								_base.GetComponent<SpriteRenderer>().color = Color.red;
								if(PlayerPrefs.GetInt("Audio") == 1){
									gameObject.audio.clip = outofturn;
									audio.Play();
								}
							}
					}
				}
				
			}
		}else{
			n = 0; 
		}
	}
	
	void PatternSelector(){
		if(noon == false){
			// Bands of the press roll: 0 to 59 gives Pattern1 (60 in 100), 60 to 74 Pattern2, 75
			// to 89 Pattern3 and 90 to 99 Pattern4. While Clock.firstplay is true the last three
			// bands fall back to the plain spin.
			if((Selector >= 0) && (Selector < 60)){
				Pattern1();
			}else if((Selector >= 60) && (Selector < 75) && !CLOCK.GetComponent<Clock>().firstplay){
				Pattern2();
			}else if((Selector >= 75) && (Selector < 90) && !CLOCK.GetComponent<Clock>().firstplay){
				Pattern3();
			}else if((Selector >= 90) && (Selector <= 100) && !CLOCK.GetComponent<Clock>().firstplay){
				Pattern4();
			}else{
				// Also taken while Selector is still -1, before the first press.
				_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-300);
			}
		}
	}
	
	void Pattern1(){
		if(PlayerPrefs.GetInt("Lose") == 1){
			return;
		}
		// Patterns 1 to 3 hide the second clock and centre the base on each call, undoing
		// Pattern4's layout.
		_base2.SetActive(false);
		_base.transform.localPosition = new Vector3(0,0,0);
		counterrandom++;
		// Rolls once per round: counterrandom is 1 only on the first call after a reset, and never
		// while a hit is shown.
		if((!click)&&(counterrandom == 1)){
			if(CLOCK.GetComponent<Clock>().Score <20){
				// The upper bound is excluded: 50 to 299 degrees per second below score 20, and
				// 100 to 399 from 20 on.
				speed = Random.Range(50,300);
			}else{
				speed = Random.Range(100,400);
			}
			select = Random.Range(0,100);
			_base.transform.Rotate(0,0,0); 
		}
		if(select < 50){
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);
		}else{
			// Example: with speed 200 the hand turns 200 degrees per second in the negative
			// direction when select is below 50, otherwise 180 the other way.
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*0.9f*speed); 
		}
		
	}
	
	void Pattern2(){
		if(PlayerPrefs.GetInt("Lose") == 1){
			return;
		}
		_base2.SetActive(false);
		_base.transform.localPosition = new Vector3(0,0,0);
		counterrandom++;
		if((!click)&&(counterrandom == 1)){
			int selectRotate = Random.Range(0,100);
			if(CLOCK.GetComponent<Clock>().Score <20){
				speed = Random.Range(50,300);
			}else{
				speed = Random.Range(100,400);
			}
			select = Random.Range(0,100);
			// Turns the base once per roll by a quarter step. Rotate is relative and adds to the
			// current rotation, which PROCESS clears to identity after each hit.
			if(selectRotate < 25){
				_base.transform.Rotate(0,0,0);
			}else if((selectRotate >= 25) && (selectRotate < 50)){
				_base.transform.Rotate(0,0,90); 
			}else if((selectRotate >= 50) && (selectRotate < 75)){
				_base.transform.Rotate(0,0,180); 
			}else{
				_base.transform.Rotate(0,0,-90);  
			}
		}
		if(select < 50){
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);
		}else{
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*speed*0.9f);
		}
		
	}
	void Pattern3(){
		if(PlayerPrefs.GetInt("Lose") == 1){
			return;
		}
		_base2.SetActive(false);
		_base.transform.localPosition = new Vector3(0,0,0);
		counterrandom++;
		if((!click)&&(counterrandom == 1)){
			if(CLOCK.GetComponent<Clock>().Score <20){
				speed = Random.Range(50,200);
			}else{
				speed = Random.Range(100,300);
			}
			select = Random.Range(0,100);
		}
		// The base always turns at half the roll speed; the four quarters of select pair it with a
		// hand at 1x in the same direction or 1.5x in the opposite one.
		if(select < 25){
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);  
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
		}else if((select >= 25)&&(select < 50)){		
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-1.5f*speed); 
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
		}else if((select >= 50)&&(select < 75)){		
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*speed); 
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);		
		}else{
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*1.5f*speed); 
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
		}
	}
	
	void Pattern4(){
		if(PlayerPrefs.GetInt("Lose") == 1){
			return;
		}
		counterrandom++;
		if((!click)&&(counterrandom == 1)){
			// On the roll frame the second clock is shown, the pair is placed at x -1 and 1, and
			// all four rotations are cleared, so both clocks start in step.
			_base2.SetActive(true);
			_base.transform.localPosition = new Vector3(-1f,0,0);
			_base2.transform.localPosition = new Vector3(1f,0,0);
			_base.transform.localRotation = Quaternion.identity;
			_base2.transform.localRotation = Quaternion.identity;
			_hand.transform.localRotation = Quaternion.identity;
			_hand2.transform.localRotation = Quaternion.identity;
			if(CLOCK.GetComponent<Clock>().Score <20){
				speed = Random.Range(100,300);
			}else{
				speed = Random.Range(200,400);
			}
			select = Random.Range(0,100);
		}
		// Both clocks receive identical turns every frame, so their hands stay aligned.
		if(select < 25){
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);  
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
			_hand2.transform.Rotate(0,0,Time.smoothDeltaTime*-speed);  
			_base2.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
		}else if((select >= 25)&&(select < 50)){		
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*-1.5f*speed); 
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
			_hand2.transform.Rotate(0,0,Time.smoothDeltaTime*-1.5f*speed); 
			_base2.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
		}else if((select >= 50)&&(select < 75)){		
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*speed); 
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);
			_hand2.transform.Rotate(0,0,Time.smoothDeltaTime*speed); 
			_base2.transform.Rotate(0,0,Time.smoothDeltaTime*0.5f*speed);			
		}else{
			_hand.transform.Rotate(0,0,Time.smoothDeltaTime*1.5f*speed); 
			_base.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
			_hand2.transform.Rotate(0,0,Time.smoothDeltaTime*1.5f*speed); 
			_base2.transform.Rotate(0,0,Time.smoothDeltaTime*-0.5f*speed);
		}
	}
	
	void ClockSize(){
		SizeCounter++;
		// modeselect runs 0 to 49: below 20 keeps scale 1, 20 to 34 resizes to 0.9 to 1.2 every
		// fifth call, and 35 to 49 picks one size in 0.9 to 1.6 for the whole round.
		if(SizeCounter == 1){
			modeselect = Random.Range(0,50);
		}
		if(modeselect < 20){
			_base.transform.localScale = new Vector2(1f,1f);
			_base2.transform.localScale = new Vector2(1f,1f);
		}else if((modeselect >= 20) && (modeselect < 35)){
			M++;
			// M is not reset on a hit, so the first resize of a round can come sooner than five
			// calls.
			if(M==5){
				float RandomSize = Random.Range(0.9f,1.2f);
				_base.transform.localScale = new Vector2(RandomSize,RandomSize);
				_base2.transform.localScale = new Vector2(RandomSize,RandomSize);
				M=0;
			}
		}else{
			if(SizeCounter == 1){
				float RandomSize = Random.Range(0.9f,1.6f);
				_base.transform.localScale = new Vector2(RandomSize,RandomSize);
				_base2.transform.localScale = new Vector2(RandomSize,RandomSize);
			}
		}
	}

	void LASTLIFE(){
		// On the last life, every fourth frame gives life[0] a random scale of 0.8 to 1.2 and one
		// of COLOR[0..3], so COLOR needs four entries; otherwise the scale is held at 1.
		if((lifecountdown == 0) && (noon==false)){
			lastlifecount++;
			if(lastlifecount == 4){
				float RandomSize = Random.Range(0.8f,1.2f);
				life[0].transform.localScale = new Vector2 (RandomSize,RandomSize);
				life[0].GetComponent<SpriteRenderer>().color = COLOR[Random.Range(0,4)];
				lastlifecount = 0;
			}
		}else{
			life[0].transform.localScale = new Vector2(1f,1f);
		}
	}
}

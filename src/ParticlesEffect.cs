/*
 * Builds 130 sprite particles shaped as a clock (ring, center, needle, and a hand under HandClock)
 * and animates them with three effects. Each effect is begun by a public method that fills Speed
 * and sets a flag, and Update then drives that flag frame by frame. Explode flings the particles
 * outward and fades them, Falling drops them in a given color, and GatherObject places them from
 * the PosSpeed text and pulls them inward. Explode and gathering both end by hiding the particles
 * and calling SetPosition to restore the clock layout.
 */
using UnityEngine;
using System.Globalization;
using System;

public class ParticlesEffect : MonoBehaviour {
	public Transform HandClock;
	public Sprite[] sprites;
	public TextAsset PosSpeed;
	public bool isExplode;
	public bool isFalling;
	public bool isGathering;
	public GameObject[] particles;
	/// <summary>
	/// Per-particle speed, rebuilt by Explode, Falling and GatherObject; Update reads it, so one of
	/// these must run before any flag is set.
	/// </summary>
	private float[] Speed;
	private float radius = 1.2f;
	private int ClockSize = 100;
	private int CenterSize = 4;
	private int NeedleSize = 6;
	private int HandClockSize = 20;
	/// <summary>
	/// Frame countdown shared by the explode and fall effects; fading starts once it drops below
	/// 30.
	/// </summary>
	private int TimerCount=50;
	/// <summary>
	/// Rest x of particle 0, which sits at angle 0 on the ring; gathering ends when particle 0 gets
	/// back to it.
	/// </summary>
	private Vector3 POS = new Vector3(1.2f,0,0);

	public void Explode() {
		TimerCount = 35;
		isExplode = true;
		Speed = new float[particles.Length];
		// Ring particles 0–99 and hand particles 110–129 get 0.1–5 units per second, while center
		// and needle particles 100–109 get a faster 2–5.
		for(int i=0;i<ClockSize;i++) {
			particles[i].SetActive(true);
			Speed[i] = UnityEngine.Random.Range(0.1f,5f);
		}
		for(int i=0;i<CenterSize+NeedleSize;i++) {
			particles[i+ClockSize].SetActive(true);
			Speed[i+ClockSize] = UnityEngine.Random.Range(2f,5f);
		}
		for(int i = ClockSize+CenterSize+NeedleSize;i<particles.Length;i++) {
			particles[i].SetActive(true);
			Speed[i] = UnityEngine.Random.Range(0.1f,5f);
		}
	}
	// Update is called once per frame
	void Update () {
		if(isExplode) {
			TimerCount--;
			for(int i=0;i<particles.Length;i++) {
				// A negative max distance makes MoveTowards push away from the origin, so the
				// particles fly outward while spinning at speed×500 degrees per second.
				particles[i].transform.localPosition = Vector3.MoveTowards(particles[i].transform.localPosition,Vector3.zero,Time.smoothDeltaTime*-Speed[i]);
				particles[i].transform.Rotate(0,0,Time.smoothDeltaTime*Speed[i]*500);
				if(TimerCount<30) {
					Color a = particles[i].GetComponent<SpriteRenderer>().color;
					// Integer product, then float division: TimerCount 29 gives 145/250 = 0.58
					// alpha, 10 gives 0.2, and 0 gives full transparency.
					particles[i].GetComponent<SpriteRenderer>().color = new Color(a.r,a.g,a.b,TimerCount*5/250f);
				}
			}
			if(TimerCount<=0) {
					SetPosition();
					isExplode = false;
					TimerCount = 30;
					for(int i=0;i<particles.Length;i++) {
						Color a = particles[i].GetComponent<SpriteRenderer>().color;
						particles[i].GetComponent<SpriteRenderer>().color = new Color(a.r,a.g,a.b,1);
						particles[i].SetActive(false);
					}					
				}
		}
		// Falling waits while an explosion runs. When its count reaches 0 the flag clears, but the
		// particles stay active at alpha 0.
		if(isFalling && !isExplode) {
			TimerCount--;
			for(int i=0;i<particles.Length;i++) {
				particles[i].SetActive(true);
				Vector2 a = new Vector2(particles[i].transform.localPosition.x,particles[i].transform.localPosition.y-(Time.smoothDeltaTime*Speed[i]));
				particles[i].transform.localPosition = a;
				if(TimerCount<30) {
					Color b = particles[i].GetComponent<SpriteRenderer>().color;
					particles[i].GetComponent<SpriteRenderer>().color = new Color(b.r,b.g,b.b,TimerCount*5/250f);
				}
			}
			if(TimerCount<=0) {
				isFalling = false;
			}
		}
		if(isGathering) {
			for(int i=0;i<particles.Length;i++) {
				particles[i].transform.localPosition = Vector3.MoveTowards(particles[i].transform.localPosition,Vector3.zero,Time.smoothDeltaTime*Speed[i]);
				particles[i].transform.Rotate(0,0,Time.smoothDeltaTime*-Speed[i]*500);
			}
			
			// Only particle 0 is tested, so its PosSpeed start must lie right of x 1.2 for the
			// pull toward zero to last more than one frame.
			if(particles[0].transform.localPosition.x <= POS.x) {
				isGathering = false;
				for(int i=0;i<particles.Length;i++) {
					Color a = particles[i].GetComponent<SpriteRenderer>().color;
					particles[i].GetComponent<SpriteRenderer>().color = new Color(a.r,a.g,a.b,1);
					particles[i].SetActive(false);
				}
				SetPosition();
			}
		}
	}
	void Awake() {
		particles = new GameObject[ClockSize+CenterSize+NeedleSize+HandClockSize];
		for(int i=0;i<particles.Length;i++) {
			particles[i] = new GameObject();
			particles[i].AddComponent<SpriteRenderer>();
			// Integer Random.Range excludes its upper bound, so sprites 0–3 are picked and the
			// array needs at least four entries.
			particles[i].GetComponent<SpriteRenderer>().sprite = sprites[UnityEngine.Random.Range(0,4)];
			particles[i].GetComponent<SpriteRenderer>().color = new Color32(48,87,91,255);
			particles[i].name = "Particle"+i;
			particles[i].transform.localScale = new Vector2(0.6f,0.6f);
			particles[i].GetComponent<SpriteRenderer>().sortingOrder = 0;
			particles[i].SetActive(false);
			// The first 110 particles follow this object; the last 20 follow HandClock, so their
			// positions are local to the hand.
			if(i<ClockSize+CenterSize+NeedleSize) {
				particles[i].transform.parent = transform;
			} else {
				particles[i].transform.parent = HandClock;
			} 
		} 
		SetPosition();
	}
	void SetPosition() {
		float a = -radius;
		//clock particles stetting
		for(int i=0;i<ClockSize/10;i++) {
			// Ten steps of π/10 cover the upper half circle from 0 to 162 degrees, and b is the
			// non-negative height; for i = 0, a = 1.2 and b = 0.
			a = radius*Mathf.Cos(i*(Mathf.PI/(ClockSize/10)));
			float b = Mathf.Sqrt(radius*radius-a*a);
			
			particles[i].transform.localPosition = new Vector2(a,b);
			// Copies offset by 0.1 right, up, left and down fill blocks 20, 40, 60 and 80,
			// thickening the ring.
			particles[i+(ClockSize/5)].transform.localPosition = new Vector2(a + 0.1f,b);
			particles[i+(ClockSize/5)*2].transform.localPosition = new Vector2(a,b + 0.1f);
			particles[i+(ClockSize/5)*3].transform.localPosition = new Vector2(a - 0.1f,b);
			particles[i+(ClockSize/5)*4].transform.localPosition = new Vector2(a,b - 0.1f);
			
			// The point mirrored through the center fills the rest of each 20-block in reverse
			// order; i = 0 puts particle 19 at (-1.2, 0).
			particles[(ClockSize/5)-i-1].transform.localPosition = new Vector2(-a,-b);
			particles[(ClockSize/5)*2-i-1].transform.localPosition = new Vector2(-a + 0.1f,-b);
			particles[(ClockSize/5)*3-i-1].transform.localPosition = new Vector2(-a,-b + 0.1f);
			particles[(ClockSize/5)*4-i-1].transform.localPosition = new Vector2(-a - 0.1f,-b);
			particles[(ClockSize/5)*5-i-1].transform.localPosition = new Vector2(-a,-b - 0.1f);
		}
		// 가운데 중앙 파티클 스태팅
		for(int i=ClockSize;i<ClockSize+CenterSize;i++) {
			particles[i].transform.localPosition = new Vector2(UnityEngine.Random.Range(-0.1f,0.1f),
			                                                   UnityEngine.Random.Range(-0.1f, 0.1f));
		}
		// 가운데 니들 파티클 세팅
		for(int i=CenterSize+ClockSize;i<CenterSize+ClockSize+NeedleSize;i++) {
			// Indices 104–109 stack from y ≈ 0.97 down to 0.55 in steps of 1/12.
			particles[i].transform.localPosition = new Vector2(UnityEngine.Random.Range(-0.1f,0.1f),(particles.Length-i)*(0.5f/NeedleSize)-1.2f);
		}
		// 시계바늘 파티클 세팅
		for(int i=CenterSize+ClockSize+NeedleSize;i<particles.Length;i++) {
			// Hand particles 110–129 run from y = 1.2 down to 0.06 in steps of 0.06 along
			// HandClock.
			particles[i].transform.localPosition = new Vector2(UnityEngine.Random.Range(-0.1f,0.1f),(particles.Length-i)*(1.2f/HandClockSize));
		}
	}
	public void GatherObject() {
		// Each PosSpeed line reads x,y/speed in invariant culture, one line per particle by index;
		// fewer than 130 lines or a missing separator throws.
		string[] PositionPart = PosSpeed.text.Split('\n');
		Speed = new float[particles.Length];
		for(int i=0;i< particles.Length;i++) {
			string[] PosAndSpeed;
			PosAndSpeed = PositionPart[i].Split('/');
			Speed[i] = float.Parse(PosAndSpeed[1],CultureInfo.InvariantCulture.NumberFormat);
			string posX = PosAndSpeed[0].Split(',')[0];
			string posY = PosAndSpeed[0].Split(',')[1];
			particles[i].transform.localPosition = new Vector2(Convert.ToSingle(posX,CultureInfo.InvariantCulture.NumberFormat),
			                                                   Convert.ToSingle(posY,CultureInfo.InvariantCulture.NumberFormat));
			Color a = particles[i].GetComponent<SpriteRenderer>().color;
			particles[i].GetComponent<SpriteRenderer>().color = new Color(a.r,a.g,a.b,1);
			particles[i].SetActive(true);
		}
		isGathering = true;
	}
	public void Falling(Color color) {
		
		isFalling = true;
		Speed = new float[particles.Length];
		for(int i=0;i<particles.Length;i++) {
			particles[i].GetComponent<SpriteRenderer>().color = color;
			particles[i].SetActive(true);
			Speed[i] = UnityEngine.Random.Range(0.1f,1f);
		} 
		TimerCount = 60;
	}
}

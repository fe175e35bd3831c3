/*
 * Colours the background sprites and handles the Escape key. On the About screen it restores the
 * start screen like BackIcon, on the menu it quits, and on the lose screen it reloads "Noon".
 * Login results are forwarded to the FBConnectButton.
 */
using UnityEngine;
using System;

public class Background : MonoBehaviour {
	public GameObject StartScreen;
	public GameObject AboutScreen;
	public GameObject CLock3;
	public GameObject[] bg;
	GameObject CLOCK;
	
	public Color[] COLOR;
	
	public FBConnectButton fb;
	
	bool quit;
	
	public bool Menu = true;
	
	void Start () {
		CLOCK = GameObject.Find("Clock");
		// The near-square layout colours only bg[1] and bg[2], with COLOR[1] and COLOR[0] swapped
		// relative to the wide layout.
		if (Math.Abs(Screen.width - Screen.height) <= 50) {
			bg[1].GetComponent<SpriteRenderer>().color = COLOR[1];
			bg[2].GetComponent<SpriteRenderer>().color = COLOR[0];
		} else {
			bg[0].GetComponent<SpriteRenderer>().color = COLOR[0];
			bg[1].GetComponent<SpriteRenderer>().color = COLOR[1];
			bg[2].GetComponent<SpriteRenderer>().color = COLOR[2];
			bg[3].GetComponent<SpriteRenderer>().color = COLOR[3];
		}
	}
	
	void Update () {
		// GetKey is true on every frame the key is held, so these checks repeat for as long as
		// Escape stays down.
		if (GameObject.Find("AboutScreen") != null) {
			if (Input.GetKey(KeyCode.Escape)) {
				StartScreen.SetActive(true);
				AboutScreen.SetActive(false);
				CLOCK.SetActive(true);
				bg[2].GetComponent<BoxCollider2D>().enabled = true;
				bg[2].GetComponent<ThirdClock>().enabled = true;
				bg[4].SetActive(true);
				bg[4].GetComponent<BoxCollider2D>().enabled = true;
				bg[5].SetActive(true);
				bg[5].GetComponent<BoxCollider2D>().enabled = true;
				// Menu is only set true again after 0.2 seconds, through Delay.
				Invoke("Delay", 0.2f);
			}
		}
		if (Menu) {
			if (Input.GetKey(KeyCode.Escape)) {
				Application.Quit();
			}
		}
		if (GameObject.Find("LoseScreen") != null) {
			if (Input.GetKey(KeyCode.Escape)) {
				Application.LoadLevel("Noon");
			}
		}
	}
	
	/// <summary>
	/// SetBackGround1 and SetBackGround2 apply the same palette, COLOR[4..7]. SetBackGroundLose
	/// reapplies the start palette COLOR[0..3], so COLOR needs at least eight entries.
	/// </summary>
	public void SetBackGround1() {
		if (Math.Abs(Screen.width - Screen.height) <= 50) {
			bg[1].GetComponent<SpriteRenderer>().color = COLOR[5];
			bg[2].GetComponent<SpriteRenderer>().color = COLOR[4];
		} else {
			bg[0].GetComponent<SpriteRenderer>().color = COLOR[4];
			bg[1].GetComponent<SpriteRenderer>().color = COLOR[5];
			bg[2].GetComponent<SpriteRenderer>().color = COLOR[6];
			bg[3].GetComponent<SpriteRenderer>().color = COLOR[7];
		}
	}
	
	public void SetBackGround2() {
		if (Math.Abs(Screen.width - Screen.height) <= 50) {
			bg[1].GetComponent<SpriteRenderer>().color = COLOR[5];
			bg[2].GetComponent<SpriteRenderer>().color = COLOR[4];
		} else {
			bg[0].GetComponent<SpriteRenderer>().color = COLOR[4];
			bg[1].GetComponent<SpriteRenderer>().color = COLOR[5];
			bg[2].GetComponent<SpriteRenderer>().color = COLOR[6];
			bg[3].GetComponent<SpriteRenderer>().color = COLOR[7];
		}
	}
	
	public void SetBackGroundLose() {
		if (Math.Abs(Screen.width - Screen.height) <= 50) {
			bg[1].GetComponent<SpriteRenderer>().color = COLOR[1];
			bg[2].GetComponent<SpriteRenderer>().color = COLOR[0];
		} else {
			bg[0].GetComponent<SpriteRenderer>().color = COLOR[0];
			bg[1].GetComponent<SpriteRenderer>().color = COLOR[1];
			bg[2].GetComponent<SpriteRenderer>().color = COLOR[2];
			bg[3].GetComponent<SpriteRenderer>().color = COLOR[3];
		}
	}
	
	void Delay() {
		Menu = true;	
	}
	
	public void LoginFailed() {
		fb.LoginFailed();
	}
	
	public void LoginSuccess() {
		fb.LoginSuccess();
	}
}

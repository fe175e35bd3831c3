/*
 * On tap, returns from the about screen to the start screen, re-enabling the clock, colliders and
 * background objects. After 0.2 seconds it sets Menu true here and on the "Background" object.
 */
using UnityEngine;

public class BackIcon : MonoBehaviour {
	public GameObject StartScreen;
	public GameObject AboutScreen;
	public GameObject CLOCK;
	
	public GameObject[] bg;
	public bool Menu = true;
	
	void Start () {
	}
	
	void Update () {
	}
	void OnMouseDown() {
		StartScreen.SetActive(true);
		AboutScreen.SetActive(false);
		CLOCK.SetActive(true);
		bg[2].GetComponent<BoxCollider2D>().enabled = true;
		bg[2].GetComponent<ThirdClock>().enabled = true;
		bg[4].SetActive(true);
		bg[4].GetComponent<BoxCollider2D>().enabled = true;
		bg[5].SetActive(true);
		bg[5].GetComponent<BoxCollider2D>().enabled = true;
		Invoke("Delay", 0.2f);
	}
	
	void Delay() {
		Menu = true;	
		GameObject.Find("Background").GetComponent<Background>().Menu = true;
	}
}

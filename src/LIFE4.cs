/*
 * Sets sub on trigger entry and clears it on exit; FourthClock's LIFE reads it.
 */
using UnityEngine;

public class LIFE4 : MonoBehaviour {
	
	public bool sub;
	
	void Start () {
		
	}

	void Update () {
	}
	
	void OnTriggerEnter2D(Collider2D col){
		sub = true;
	}
	
	void OnTriggerExit2D(Collider2D col){
		sub = false;
	}
}

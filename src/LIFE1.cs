/*
 * Sets sub while a 2D trigger collider overlaps; any single exit clears it.
 */
using UnityEngine;

public class LIFE1 : MonoBehaviour {
	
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

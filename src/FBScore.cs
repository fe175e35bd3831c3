/*
 * Acts as the Facebook tab of a three-tab score view: a click shows its panel, hides the friend
 * and global panels and sets the other two tabs, found by name, to their off sprites.
 */
using UnityEngine;

public class FBScore : MonoBehaviour
{
	public GameObject Facebook;
	public GameObject Friend;
	public GameObject Global;
	public Sprite On;
	public Sprite FriendOff;
	public Sprite GlobalOff;

	void Start () 
	{
		Input.multiTouchEnabled = true;
	}
	
	void Update () 
	{
		
	}

	void OnMouseDown()
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = On;
		GameObject.Find("FriendScore").GetComponent<SpriteRenderer>().sprite = FriendOff;
		GameObject.Find("GlobalScore").GetComponent<SpriteRenderer>().sprite = GlobalOff;
		Facebook.SetActive(true);
		Friend.SetActive(false);
		Global.SetActive(false);
		if(PlayerPrefs.GetInt("Audio") == 1) audio.Play();
	}
}

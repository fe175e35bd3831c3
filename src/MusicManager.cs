using UnityEngine;

public class MusicManager : MonoBehaviour {

	public GameObject CLOCK;
	public AudioSource au1;
	public AudioSource au2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Runs every frame, so the crossfade advances by the frame's delta time.
		PlayInGame();
	}
	
	public void PlayInGame() {
		// lose == 0 is not losing game
		if(CLOCK.GetComponent<Clock>().Score > 0 && PlayerPrefs.GetInt("Lose") == 0 && 
		   PlayerPrefs.GetInt("Music") == 1) {
			//in game music on, main music off
			if(au1.volume>0) {
				// At 0.2 per second, a full-volume track (1.0) fades out in about 5 seconds.
				au1.volume -= Time.smoothDeltaTime*0.2f;
			} else {
				//music2 started
				au2.volume += Time.smoothDeltaTime*0.2f;
				// The switch fires once, on the first frame past 0.5, however large the frame step.
				if(au2.volume > 0.5f && !au2.isPlaying) {
					au2.Play();
					au1.Stop();
				}
			}
		}
	}
}

using UnityEngine;

public class BGRotation : MonoBehaviour {
	public float RotationSpeed;
	public int RotateTime = 0;
	// Use this for initialization
	void Start () {
		// Random.Range with ints leaves out 10, so the object spins for 250 to 450 frames at up to
		// 2 degrees per frame either way.
		RotateTime = Random.Range(5, 10) * 50;
		RotationSpeed = Random.Range(-2f, 2f);
	}
	
	void ResetRotation() {
		RotateTime = Random.Range(5, 10) * 50;
		RotationSpeed = Random.Range(-2f, 2f);
	}
	// Update is called once per frame
	void Update () {
		this.transform.Rotate(new Vector3(0, 0, 1) * RotationSpeed);
		// Counts frames, not seconds, so the spin time depends on the frame rate.
		RotateTime --;
		if (RotateTime == 0)
			ResetRotation();
	}
}

/*
 * Spawns NumberOfParticles sprites at random spots in a 20x20 square under a child "Rotator". It
 * spins the Rotator at Speed, which is brought down toward 3, and spins each particle at 50
 * degrees per second.
 */
using UnityEngine;
using System;

public class BackgroundController : MonoBehaviour
{
    public int NumberOfParticles;
    public float Speed;
    public Sprite[] sprites;
    public Color[] COLOR;
    GameObject[] particles;
    GameObject Rotator;
    // Use this for initialization
    void Start()
    {
        InitParticles();
    }
    void InitParticles()
    {
        Rotator = new GameObject();
        Rotator.transform.parent = transform;
        Rotator.transform.localPosition = Vector3.zero;
        Rotator.name = "Rotator";
        Rotator.transform.localScale = transform.localScale;
        particles = new GameObject[NumberOfParticles];
		
        for (int i = 0; i < particles.Length; i++)
        {
			// Uniform random scale between 0.1 and 1.
			float size =  UnityEngine.Random.Range(0.1f, 1f);
            particles[i] = new GameObject();
            particles[i].name = "Object" + i;
            particles[i].transform.localScale = new Vector2(size,size);
            particles[i].transform.position = new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f), Rotator.transform.position.z);
            particles[i].transform.parent = Rotator.transform;
            particles[i].AddComponent<SpriteRenderer>();
            // The integer Random.Range excludes its upper bound, giving indices 0..3, so sprites
            // and COLOR each need at least four entries.
            particles[i].GetComponent<SpriteRenderer>().sprite = sprites[UnityEngine.Random.Range(0, 4)];
            particles[i].GetComponent<SpriteRenderer>().color = COLOR[UnityEngine.Random.Range(0, 4)];
        }
    }
    // Update is called once per frame
    void Update()
    {
		// Drops 0.5 per frame while above 3. For example, 4.2 → 3.7 → 3.2 → 2.7, then it stops
		// changing. Values at or below 3 are left alone.
		if (Speed > 3) {
			Speed -= 0.5f; 
		}
        // smoothDeltaTime makes Speed a rate in degrees per second rather than per frame.
        Rotator.transform.Rotate(new Vector3(0, 0, 1) * Time.smoothDeltaTime * Speed);
        for (int i = 0; i < particles.Length; i++) {
            particles[i].transform.Rotate(new Vector3(0,0,1) * Time.smoothDeltaTime * 50);	
		}
		
    }
}

/*
 * While pressed, swaps the clocks in play to a tap sprite and blanks their base and hand, plus the
 * four life and quarter markers for the second clock. 0.4 seconds after release it restores them.
 */
using UnityEngine;

public class Button4 : MonoBehaviour {
    public GameObject inside;
    public GameObject inside1;
    public GameObject BASE;
    public GameObject HAND;
    public GameObject BASE1;
    public GameObject HAND1;
    public GameObject[] LIFE;
    public GameObject[] QUARTER;
    GameObject CLOCK;
    public Sprite clockbase;
    public Sprite clockhand;
    public Sprite Tapinside;
    public Sprite life;
    public Sprite quarter;
    public Sprite none;
    // Use this for initialization
    void Start () {
        Input.multiTouchEnabled = true;
        CLOCK = GameObject.Find("Clock");
    }
   
    // Update is called once per frame
    void Update () {
    }
    void OnMouseDown()
    {
        // firstplay and secondplay are read again in Delay, so the restore follows the flags at
        // that moment, not at press time.
        if (CLOCK.GetComponent<Clock>().firstplay)
        {
            inside.GetComponent<SpriteRenderer>().sprite = Tapinside;
            BASE.GetComponent<SpriteRenderer>().sprite = none;
            HAND.GetComponent<SpriteRenderer>().sprite = none;
        }
        if (CLOCK.GetComponent<Clock>().secondplay)
        {
            inside1.GetComponent<SpriteRenderer>().sprite = Tapinside;
            BASE1.GetComponent<SpriteRenderer>().sprite = none;
            HAND1.GetComponent<SpriteRenderer>().sprite = none;
            // LIFE and QUARTER must each hold at least four objects.
            for (int i = 0; i < 4; i++)
            {
                LIFE[i].GetComponent<SpriteRenderer>().sprite = none;
                QUARTER[i].GetComponent<SpriteRenderer>().sprite = none;
            }
        }
    }
    void OnMouseUp()
    {
        // Each release schedules its own Delay, so quick repeated taps restore the sprites several
        // times.
        Invoke("Delay", 0.4f);
    }
    void Delay()
    {
        if (CLOCK.GetComponent<Clock>().firstplay)
        {
            inside.GetComponent<SpriteRenderer>().sprite = none;
            BASE.GetComponent<SpriteRenderer>().sprite = clockbase;
            HAND.GetComponent<SpriteRenderer>().sprite = clockhand;
        }
        if (CLOCK.GetComponent<Clock>().secondplay)
        {
            inside1.GetComponent<SpriteRenderer>().sprite = none;
            BASE1.GetComponent<SpriteRenderer>().sprite = clockbase;
            HAND1.GetComponent<SpriteRenderer>().sprite = clockhand;
            for (int i = 0; i < 4; i++)
            {
                LIFE[i].GetComponent<SpriteRenderer>().sprite = life;
                QUARTER[i].GetComponent<SpriteRenderer>().sprite = quarter;
            }
        }
    }
}

/*
 * Lets a tap cycle one of four stacked clocks through gather, explode and red-fall particle
 * animations, keeping each clock's step in state.
 */
using UnityEngine;

public class ClockController : MonoBehaviour 
{
	private enum State{Explode, Gather, Fall};
	private State[] state;

	public Transform[] ClockParticles;
	int i;

	void Start()
	{
		state = new State[4];
		for(int i = 0; i < state.Length; i++) state[i] = State.Explode;
	}

	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			// The screen splits into four equal rows counted from the top; with height 800 each
			// row is 200 px, so y=650 gives 3-3=0 and y=100 gives 3.
			int i = 3 - (int)(Input.mousePosition.y/(Screen.height/4));

			// An index outside 0 to 3, such as -1 when y equals the full height, throws and the
			// empty catch ignores the tap.
			try
			{
				// Taps are ignored while that clock is still animating.
				if (ClockParticles[i].GetComponent<ParticlesEffect>().isExplode || ClockParticles[i].GetComponent<ParticlesEffect>().isGathering || ClockParticles[i].GetComponent<ParticlesEffect>().isFalling)
					return;
				
				switch(state[i])
				{  
				case State.Explode:
					ClockParticles[i].GetComponent<ParticlesEffect>().GatherObject();
					state[i] = State.Fall;
					break;
					
				case State.Gather:
					ClockParticles[i].GetComponent<ParticlesEffect>().Falling(Color.red);
					state[i] = State.Explode;
					break;
					
				case State.Fall:
					ClockParticles[i].GetComponent<ParticlesEffect>().Explode();
					state[i] = State.Gather;
					break;
					
				default:
					break;
				}
			}
			catch(System.Exception)
			{
				
			}
		}
	}
}

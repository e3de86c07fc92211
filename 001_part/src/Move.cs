using UnityEngine;

// Moves the effect from trigger to target after wait; ParticleScript2 and the part followers set it up.
public class Move : MonoBehaviour {
	public Vector3 trigger;
	public Vector3 target;
	public float wait;
	public int bothTagflg;
	public int drainFlg;
	public int worldFlg;
}

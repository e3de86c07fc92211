using UnityEngine;

// Holds an effect's move settings (start point, target, delay, flags) that ParticleScript2 and the part followers write.
public class Move : MonoBehaviour {
	public Vector3 trigger;
	public Vector3 target;
	public float wait;
	public int bothTagflg;
	public int drainFlg;
	public int worldFlg;
}

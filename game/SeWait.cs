using UnityEngine;

// Holds an effect's sound settings (volume, delay) that ParticleScript2 writes.
public class SeWait : MonoBehaviour {
	public float set_vol;
	public float pro_wait;
}

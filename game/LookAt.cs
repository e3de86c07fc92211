using UnityEngine;

// Holds the point an effect faces, which ParticleScript2 writes.
public class LookAt : MonoBehaviour {
	public Vector3 trigger;
}

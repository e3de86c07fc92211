using UnityEngine;

// Turns the effect toward trigger.
public class LookAt : MonoBehaviour {
	public Vector3 trigger;
}

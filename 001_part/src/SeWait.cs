using UnityEngine;

// Plays the effect's sound at set_vol after pro_wait.
public class SeWait : MonoBehaviour {
	public float set_vol;
	public float pro_wait;
}

using UnityEngine;

// Rotates the acting character while the effect plays.
public class chr_rot : MonoBehaviour {
}

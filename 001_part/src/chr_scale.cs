using UnityEngine;

// Scales the acting character while the effect plays.
public class chr_scale : MonoBehaviour {
}

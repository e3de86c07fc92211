using UnityEngine;

// Marks an effect that turns the acting character; ParticleScript2 disables it when the effect plays without motion.
public class chr_rot : MonoBehaviour {
}

using UnityEngine;

// Holds the object an effect follows, which ParticleScript2 writes.
public class ObjStalker : MonoBehaviour {
	public GameObject tag_obj;
}

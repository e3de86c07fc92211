using UnityEngine;

// Holds the second battle camera's settings (camera, actor and target points) that ParticleScript2 writes.
public class cam_set2 : MonoBehaviour {
	public Vector3 act_ver;
	public Vector3 tag_ver;
	public GameObject now_cam_obj;
}

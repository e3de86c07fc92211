using UnityEngine;

// Second battle camera move, from act_ver toward tag_ver.
public class cam_set2 : MonoBehaviour {
	public Vector3 act_ver;
	public Vector3 tag_ver;
	public GameObject now_cam_obj;
}

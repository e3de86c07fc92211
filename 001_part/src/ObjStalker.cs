using UnityEngine;

// Keeps the effect on tag_obj.
public class ObjStalker : MonoBehaviour {
	public GameObject tag_obj;
}

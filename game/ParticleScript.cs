using UnityEngine;

public class ParticleScript : MonoBehaviour {

	public GameObject particle;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Clones the particle prefab at (x, y) with z fixed at 200 and puts it on the end camera
	/// layer.
	/// </summary>
	public void make_particle( float  x, float  y ){

		Vector3 vec = new Vector3( x, y, 200.0f );
		GameObject ClonOBJ;

		ClonOBJ = Instantiate( particle, vec, Quaternion.identity );
		ClonOBJ.layer = Glb.Wk.game_system.end_cam_layer;

	}

	// Update is called once per frame
	void Update () {
	}
}

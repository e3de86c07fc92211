using UnityEngine;

//キャラ移動データ
[System.Serializable]
public class MovData {
	public int mode;
	public float x;
	public float y;
	public float z;
}

// Moves the acting character through mv_dat; ParticleScript2 offsets each entry by its mode.
public class chr_mov : MonoBehaviour {
	public MovData[] mv_dat;
}

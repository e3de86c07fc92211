using UnityEngine;

//キャラ移動データ
[System.Serializable]
public class MovData {
	public int mode;
	public float x;
	public float y;
	public float z;
}

// Holds the acting character's move entries, which ParticleScript2 offsets by each entry's mode.
public class chr_mov : MonoBehaviour {
	public MovData[] mv_dat;
}

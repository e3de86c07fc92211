//モーションデータ
[System.Serializable]
public class MotionData {
	/// <summary>
	/// EffectDemo's first entry uses mo_name attack, a clip its character has.
	/// </summary>
	public string mo_name;
	public float wait;
	public float fade_time;
	public float ply_spd;
}

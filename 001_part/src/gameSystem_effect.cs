using UnityEngine;

/// <summary>
/// What the battle effect components read from the game system.
/// </summary>
public partial class gameSystem
{
	public int cam_layer, end_cam_layer;
	public GameObject now_act_ply_obj, gcam_kp;
	public byte now_act_ply_obj_idx;
	public string now_ply_motion_name = string.Empty;
	public float req_efe_delay;
	public int req_efe_idx;

	// placeholder until issue 8
	public void btl_animation_obj_chg_sub(byte idx, string name)
	{
	}

	public bool isOkSeVol(string clip)
	{
		return false;
	}

	public void requestSeVol(string clip)
	{
	}
}

using System.Collections.Generic;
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

	// 戦闘キャラごとの再生中アニメーション名
	public string[] btl_animation_name = new string[16];

	// このフレームで音量を上げた効果音
	readonly HashSet<string> se_vol_req = new HashSet<string>();
	int se_vol_frame = -1;

	/// <summary>Records that battle character idx now plays the animation name.</summary>
	public void btl_animation_obj_chg_sub(byte idx, string name)
	{
		btl_animation_name[idx] = name;
	}

	/// <summary>True unless the clip was already raised to its volume in this frame.</summary>
	public bool isOkSeVol(string clip)
	{
		se_vol_frame_chk();
		return !se_vol_req.Contains(clip);
	}

	/// <summary>Marks the clip as played at its volume in this frame.</summary>
	public void requestSeVol(string clip)
	{
		se_vol_frame_chk();
		se_vol_req.Add(clip);
	}

	// フレームが変わったら記録を消す
	void se_vol_frame_chk()
	{
		if (se_vol_frame != Time.frameCount)
		{
			se_vol_frame = Time.frameCount;
			se_vol_req.Clear();
		}
	}
}

using UnityEngine;

/// <summary>
/// Global work: the running game system, for the components that effects spawn.
/// </summary>
public class Glb
{
	public class Wk
	{
		public static gameSystem game_system;
	}
}

/// <summary>
/// System settings.
/// </summary>
public class GSYS
{
	// フレームレート
	public static int fps = 60;
}

/// <summary>
/// Offset of the on-screen key display.
/// </summary>
public class KEY_DISP_OFS
{
	public int ofsX;
	public int ofsY;
}

/// <summary>
/// State shared across scenes: sound, the key display and the grid cursor.
/// </summary>
public class SHARED_DATA
{
	public int bgm_no = -1;
	public int _soundFlg;
	public int crack_flg;
	public int _selNum = -1;
	public KEY_DISP_OFS[] key_disp_ofs = { new KEY_DISP_OFS() };
}

using System;

//技エフェクト表示範囲用パラメータ
[Serializable]
public class class_Range{
	/// <summary>
	/// Flags for which screen range the skill effect covers.
	/// </summary>
	public bool Tate = false;	//縦
	public bool Yoko = false;	//横
	public bool Zentai = false;	//全体
}

//技エフェクト対象敵サイズ用パラメータ
[Serializable]
public class class_EmySize{
	/// <summary>
	/// Flags for the target enemy sizes an effect suits.
	/// </summary>
	public bool Small = false;	//小さい
	public bool Middle = false;	//中くらい
	public bool Wide = false;	//横に広い
	public bool Big = false;	//大きい
	public bool LBoss = false;	//特大ボス
}

//技エフェクト種類用パラメータ
[Serializable]
public class class_EffectDat{
	/// <summary>
	/// The number selects the effect type and the wait sets when it starts.
	/// </summary>
	public int EffectNo;		//技エフェクト種類No
	public int EffectWait;		//技エフェクト種類発動時間
}

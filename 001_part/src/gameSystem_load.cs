using System;
using UnityEngine;

/// <summary>
/// The load screen's set-up and control.
/// </summary>
public partial class gameSystem
{
	// placeholder until issue 5
	void menu_load_init(GameLib app) { }
	void save_item_draw(GameLib app, int idx, int x, int y, int csr) { }
	string get_str_large_num(GameLib app, int num, int keta) { return num.ToString(); }
}

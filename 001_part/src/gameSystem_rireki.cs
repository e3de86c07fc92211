using System;
using UnityEngine;

/// <summary>
/// The quest history screen's set-up, control and tables.
/// </summary>
public partial class gameSystem
{
	// placeholder until issue 6
	void menu_rireki_init(GameLib app) { }
	long rireki_hen_dat_get(GameLib app, int idx) { return 0; }
	void memori_gauge_draw(GameLib app, int x, int y, int w, long cnt, int tbl, int clear) { }
}

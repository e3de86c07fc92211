using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drawing: every call becomes a draw request (a pattern, text, a filled rectangle or a window)
/// that req_flush hands to the frame's output for the host. The art is missing, so every pattern
/// is a blank placeholder of one size.
/// </summary>
public partial class gameSystem
{
	public class DRAW_REQ
	{
		public string kind, str;
		public int x, y, w, h, scale = 100, alpha = 100, col;

		public override string ToString()
		{
			string s = kind == "text" ? "text \"" + str.Replace("\n", "\\n") + "\"" : kind + (str != null ? " " + str : "");
			s += " (" + x + "," + y + (w != 0 || h != 0 ? "," + w + "," + h : "") + ")";
			if (scale != 100)
				s += " scale " + scale;
			if (alpha != 100)
				s += " alpha " + alpha;
			return s + " col " + col.ToString("x6");
		}
	}

	const int PTN_WIDTH = 80, PTN_HEIGHT = 64;

	readonly List<DRAW_REQ> g2d_req = new List<DRAW_REQ>();

	/// <summary>What the current frame drew, for the host.</summary>
	public readonly List<DRAW_REQ> draw_out = new List<DRAW_REQ>();

	bool clip_enable_flg = true;
	float g2d_zoom = 1, g2d_ofs_x, g2d_ofs_y;
	int draw_col = 0xffffff, shadow_col, font_size = 24;

	void req(string kind, string str, int x, int y, int w, int h, int scale, int alpha, int col)
	{
		g2d_req.Add(new DRAW_REQ { kind = kind, str = str, x = x - (int)g2d_ofs_x, y = y + (int)g2d_ofs_y, w = w, h = h, scale = scale, alpha = alpha, col = col & 0xffffff });
	}

	/// <summary>Sets the zoom and offset of the requests that follow.</summary>
	void g2d_req_init(float zoom, float x = 0, float y = 0, float w = 960, float h = 640, float cx = 480, float cy = 320)
	{
		g2d_zoom = zoom;
		g2d_ofs_x = x;
		g2d_ofs_y = y;
	}

	/// <summary>Hands the queued requests to the frame's output.</summary>
	void req_flush(int mode)
	{
		draw_out.AddRange(g2d_req);
		g2d_req.Clear();
	}

	void draw_2d_req_draw_sub(GameLib app, int layer)
	{
		req_flush(layer);
	}

	//---- パターン
	int get_ptn_width(GameLib app, int ptn)
	{
		return PTN_WIDTH;
	}

	int get_ptn_height(GameLib app, int ptn)
	{
		return PTN_HEIGHT;
	}

	/// <summary>Size of system image img along axis (0 width, 1 height).</summary>
	int get_sys_image_size(int img, int axis)
	{
		return axis == 0 ? PTN_WIDTH : PTN_HEIGHT;
	}

	void draw_ptn(GameLib app, int ptn, int x, int y)
	{
		req("ptn", ptn.ToString(), x, y, 0, 0, 100, 100, 0xffffff);
	}

	void draw_ptn_center2(GameLib app, int ptn, int x, int y)
	{
		draw_ptn(app, ptn, x - PTN_WIDTH / 2, y - PTN_HEIGHT / 2);
	}

	/// <summary>Pattern stretched to sx and sy percent.</summary>
	void draw_ptn_sub(GameLib app, int ptn, int x, int y, int sx, int sy, int rot)
	{
		req("ptn", ptn.ToString(), x, y, PTN_WIDTH * sx / 100, PTN_HEIGHT * sy / 100, 100, 100, 0xffffff);
	}

	/// <summary>Pattern scaled to sx percent with alpha and a brightness percent col.</summary>
	void draw_ptn_sub2(GameLib app, int ptn, int x, int y, int sx, int sy, int rot, int alpha, int col,
		int a, int b, int c, int d, int e, int f)
	{
		int v = 255 * col / 100 & 0xff;
		req("ptn", ptn.ToString(), x, y, 0, 0, sx, alpha, v << 16 | v << 8 | v);
	}

	/// <summary>A selectable pattern: scaled, at brightness col, pulsing in size while selected.</summary>
	void drawSelectPtnScale(GameLib app, int ptn, int x, int y, int scale, int col, bool sel)
	{
		if (sel)
			scale = scale * icade_csr_zoom_get(0) / 100;
		draw_ptn_sub2(app, ptn, x, y, scale, scale, 0, 100, col, 0, 0, 0, 0, 0, 0);
	}

	void fillRectRGB(int x, int y, int w, int h, int argb, int a, int b)
	{
		req("rect", null, x, y, w, h, 100, (argb >> 24 & 0xff) * 100 / 255, argb);
	}

	/// <summary>A window frame; flag 0x4000 marks it selected, alpha is a percent.</summary>
	void window_draw(GameLib app, int x, int y, int w, int h, int flag, int type, int alpha)
	{
		req("window", (flag & 0x4000) != 0 ? "sel" : null, x, y, w, h, 100, alpha, 0xffffff);
	}

	/// <summary>The page dots: pages of them around x, the current one lit, slid by add_x.</summary>
	void page_window_draw(GameLib app, int x, int y, int w, int h, int pages, int page, int add_x, int width, bool flg)
	{
		for (int i = 0; i < pages; i++)
			req("ptn", i == page ? "page_on" : "page_off", page_dot_x(x, w, pages, i), y, 0, 0, 100, 100, 0xffffff);
	}

	//---- 文字
	void __setColor(GameLib app, int col)
	{
		draw_col = col;
	}

	void setShadowColor(GameLib app, int col)
	{
		shadow_col = col;
	}

	void setFont(int face, int size)
	{
		font_size = size;
	}

	/// <summary>Width at the current font size: full-width characters are one size wide, others half.</summary>
	int str_getWidth(string s)
	{
		int w = 0;
		foreach (char c in s)
			w += c < 0x100 ? font_size / 2 : font_size;
		return w;
	}

	void _drawString(string s, int x, int y)
	{
		req("text", s, x, y, 0, 0, 100, 100, draw_col);
	}

	/// <summary>Text anchored by align: 9 centres it on x, others start at x.</summary>
	void drawString_sub(GameLib app, string s, int x, int y, int align)
	{
		_drawString(s, align == 9 ? x - str_getWidth(s) / 2 : x, y);
	}

	/// <summary>Text over several lines split at "\n".</summary>
	void drawStrings(string s, int x, int y, int align)
	{
		foreach (string line in s.Split('\n'))
		{
			drawString_sub(gameLibWork, line, x, y, align);
			y += font_size + 8;
		}
	}

	/// <summary>
	/// A message window with num answers below; cur counts from the last answer, as the callers
	/// pass (selAsk+1)&amp;1 for two. Answer n is touch key 14+n.
	/// </summary>
	void sel_window_draw(GameLib app, int x, int y, string[] msgs, string[] answers, int num, int cur, int a, int b)
	{
		window_draw(app, x, y, 960 - x * 2, 230, KEY_DIR_2, 0, 100);
		__setColor(app, 0xffffff);
		for (int i = 0; i < msgs.Length; i++)
			drawString_sub(app, msgs[i], 480, y + 30 + i * 40, 9);
		for (int n = 0; n < num; n++)
		{
			int ax = 480 - num * 220 / 2 + n * 220;
			bool sel = n == num - 1 - cur;
			window_draw(app, ax + 10, y + 140, 200, 70, sel ? 0x4000 : 1, 1, 100);
			__setColor(app, sel ? 0xffff00 : 0xffffff);
			drawString_sub(app, answers[n], ax + 110, y + 162, 9);
			sys_key_req(14 + n, ax + 10, y + 140, 200, 70, 1, 2);
		}
	}
}

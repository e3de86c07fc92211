/*
 * Checks what the particle spawners make of a registered prefab. Prefab registers an object under
 * a path, and Chr builds a current actor with an Animation and a "hand" child. Spawn calls
 * ParticleScript2.make_particle2 with fixed arguments and finds the clone by name. Each test
 * starts from Host.Start, sets the game fields the spawner reads, spawns, and plays input lines
 * through game.Play. It then asserts on the clone's transform and on the values copied into its
 * components. Tests run one at a time, as Host's assembly attribute sets, and find clones through
 * the global GameObject.Find.
 */
using System;
using UnityEngine;
using Xunit;

public class EffectTests
{
	/// <summary>
	/// The three vectors Spawn passes in; each is nonzero on a different axis, so an assertion can
	/// tell which argument ended up in which component field.
	/// </summary>
	static readonly Vector3 tag = new Vector3(1, 0, 0), tag2 = new Vector3(0, 2, 0), mvec = new Vector3(0, 0, 3);

	static GameObject Prefab(string path)
	{
		// Named "efe" whatever the path, which is why clones of it are looked up as "efe(Clone)".
		var p = new GameObject("efe");
		Resources.Register(path, p);
		return p;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var c = new GameObject(name);
		// worldPositionStays false keeps the child at its parent's origin, so offsets set later
		// are relative to the parent.
		c.transform.SetParent(parent.transform, false);
		return c;
	}

	static AudioSource Sound(GameObject o, string clip)
	{
		AudioSource a = o.AddComponent<AudioSource>();
		a.clip = new AudioClip { name = clip };
		// 0.5 marks a volume the spawner left alone; the Sounds test tells it apart from the 0.8
		// passed by Spawn and from 0.
		a.volume = 0.5f;
		return a;
	}

	/// <summary>
	/// Puts an actor at (x, 0, 0) with its hand at local (0, 1, 0), turned 30° about y, so the hand
	/// sits at world (x, 1, 0); calling it again replaces the current actor, which the stalker
	/// tests use to switch actors after spawning.
	/// </summary>
	static GameObject Chr(gameSystem game, float x)
	{
		var chr = new GameObject("chr");
		chr.transform.position = new Vector3(x, 0, 0);
		Animation anim = chr.AddComponent<Animation>();
		foreach (string m in new[] { "wait", "attack" }) anim.AddClip(new AnimationClip(), m);
		Child(chr, "hand").transform.localPosition = new Vector3(0, 1, 0);
		chr.transform.GetChild(0).localRotation = Quaternion.Euler(0, 30, 0);
		game.now_act_ply_obj = chr;
		game.now_ply_motion_name = "wait";
		return chr;
	}

	static GameObject Spawn(string name = "", float z = 0, bool mo_flg = true, int mode = 0)
	{
		// Each call adds a fresh "battle" spawner; only z, name, mode and mo_flg vary, while 0.8
		// is the volume later seen in SeWait.set_vol and on audio sources, and 2, 2, 2 multiply
		// the prefab scale.
		new GameObject("battle").AddComponent<ParticleScript2>()
			.make_particle2("efe", 0.5f, 1, z, 2, 2, 2, 90, -1, tag, tag2, mvec, 0.8f, name, mode, mo_flg);
		// An empty name or "2D" leaves the clone with its default name; any other name is expected
		// to be given to the clone, which lets several spawns in one test be told apart.
		return GameObject.Find(name == "" || name == "2D" ? "efe(Clone)" : name);
	}

	[Fact]
	public void MakeParticle2_PlacesTheCopyAndSetsUpItsComponents()
	{
		gameSystem game = Host.Start();
		// cam_layer and req_efe_delay are read at spawn: the layer goes to the clone and all its
		// children, and the delay is added to Move.wait and stored as SeWait.pro_wait.
		game.cam_layer = 8;
		game.req_efe_delay = 0.25f;
		game.gcam_kp = new GameObject("cam");
		game.now_act_ply_obj = new GameObject("chr");
		GameObject p = Prefab("efe");
		p.transform.position = new Vector3(1, 2, 3);
		p.transform.localScale = new Vector3(1, 3, 1);
		Move mv = Child(p, "m").AddComponent<Move>();
		mv.wait = 1;
		Child(p, "l").AddComponent<LookAt>();
		foreach (Type t in new[] { typeof(cam_set), typeof(cam_set2), typeof(ObjStalker), typeof(SeWait) }) p.AddComponent(t);

		GameObject e = Spawn("efe_a");
		game.Play("");
		// x mirrored, 90° about y, then (0.5, 1, 0) along its own axes (x now points to -z), then back 5
		Assert.Equal(new Vector3(-1, 3, 7.5f), e.transform.position);
		Assert.Equal(new Vector3(0, 90, 0), e.transform.rotation.eulerAngles);
		// Prefab scale (1, 3, 1) times the 2, 2, 2 passed by Spawn.
		Assert.Equal(new Vector3(2, 6, 2), e.transform.localScale);
		foreach (Transform t in e.GetComponentsInChildren<Transform>()) Assert.Equal(8, t.gameObject.layer);
		Move m = e.transform.GetChild(0).GetComponent<Move>();
		// wait is the prefab's 1 plus req_efe_delay 0.25.
		Assert.Equal((tag, mvec, 1.25f), (m.trigger, m.target, m.wait));
		Assert.Equal(tag2, e.transform.GetChild(1).GetComponent<LookAt>().trigger);
		cam_set c = e.GetComponent<cam_set>();
		Assert.Equal((tag, tag2, game.gcam_kp), (c.act_ver, c.tag_ver, c.now_cam_obj));
		Assert.Equal(tag2, e.GetComponent<cam_set2>().tag_ver);
		Assert.Same(game.now_act_ply_obj, e.GetComponent<ObjStalker>().tag_obj);
		Assert.Equal((0.8f, 0.25f), (e.GetComponent<SeWait>().set_vol, e.GetComponent<SeWait>().pro_wait));
	}

	[Fact]
	public void AsyncStarter_SameObjectOnItsLayerAFrameLater()
	{
		gameSystem game = Host.Start();
		Prefab("efe").transform.position = new Vector3(1, 2, 3);
		var ps = new GameObject("battle").AddComponent<ParticleScript2>();
		ps.make_particle2_async("efe", 0.5f, 1, 0, 2, 2, 2, 90, -1, tag, tag2, mvec, 1, "efe_b", 0, true, 5);
		// Before any play the async starter has made nothing; after one input line the clone has
		// the same placement as in the synchronous test and the layer from the last argument, 5.
		Assert.Null(GameObject.Find("efe_b"));
		game.Play("");
		Transform t = GameObject.Find("efe_b").transform;
		Assert.Equal((new Vector3(-1, 3, 7.5f), 5), (t.position, t.gameObject.layer));
	}

	[Fact]
	public void MakeParticle_ClonesAtXYAnd200OnTheEndLayer()
	{
		gameSystem game = Host.Start();
		game.end_cam_layer = 9;
		var ps = new GameObject("battle").AddComponent<ParticleScript>();
		ps.particle = Prefab("efe");
		// Expected at the given x and y with z fixed at 200, and on end_cam_layer rather than
		// cam_layer.
		ps.make_particle(3, 4);
		game.Play("");
		GameObject e = GameObject.Find("efe(Clone)");
		Assert.Equal((new Vector3(3, 4, 200), 9), (e.transform.position, e.layer));
	}

	[Fact]
	public void Motion_PlaysSpeedsAndStopsAtTheDelayedWaits_EndReplaysTheStoredMotion()
	{
		gameSystem game = Host.Start();
		Animation anim = Chr(game, 0).GetComponent<Animation>();
		// The recorded animation name is expected at this index of btl_animation_name.
		game.now_act_ply_obj_idx = 2;
		game.req_efe_delay = 0.1f;
		// An attack entry with a negative play speed, expected to run at speed 2, and an end entry
		// that should bring back the motion set when the actor was made, "wait".
		Prefab("efe").AddComponent<motion>().mo_dat = new[] {
			new MotionData { mo_name = "attack", fade_time = 0.1f, ply_spd = -2 },
			new MotionData { mo_name = "end", wait = 0.3f, fade_time = 1 } };
		Spawn();
		game.Play("wait 4");
		Assert.False(anim.IsPlaying("attack"));
		game.Play("wait 6");
		Assert.True(anim.IsPlaying("attack"));
		Assert.Equal((2f, "attack"), (anim["attack"].speed, game.btl_animation_name[2]));
		game.Play("wait 8");
		Assert.Equal((false, 1f), (anim.IsPlaying("attack"), anim["attack"].speed));
		game.Play("wait 12");
		Assert.Equal((true, "wait"), (anim.IsPlaying("wait"), game.btl_animation_name[2]));
	}

	[Fact]
	public void PartsPosMov_StandsOnThePartOnlyAtStart()
	{
		gameSystem game = Host.Start();
		GameObject chr = Chr(game, 4);
		GameObject p = Prefab("efe");
		p.AddComponent<parts_pos_mov>().parts_name = "hand";
		p.AddComponent<Move>();
		GameObject e = Spawn();
		game.Play("");
		// Moving the actor after the first frame must not move the effect: it is placed on the
		// hand, at (4, 1, 0), only at start.
		chr.transform.position = Vector3.zero;
		game.Play("");
		Assert.Equal((new Vector3(4, 1, 0), new Vector3(4, 1, 0)), (e.transform.position, e.GetComponent<Move>().trigger));
	}

	[Fact]
	public void PartsStalker_FollowsWhoeverActsNow()
	{
		gameSystem game = Host.Start();
		Chr(game, 4);
		GameObject p = Prefab("efe");
		p.AddComponent<parts_stalker>().parts_name = "hand";
		p.AddComponent<Move>();
		GameObject e = Spawn();
		// A second actor at x -2 replaces the current one after spawning; the effect and
		// Move.trigger are expected at that actor's hand, (-2, 1, 0).
		Chr(game, -2);
		game.Play("");
		Assert.Equal((new Vector3(-2, 1, 0), new Vector3(-2, 1, 0)), (e.transform.position, e.GetComponent<Move>().trigger));
	}

	[Fact]
	public void PartsStalker2_TakesThePartsPositionAndRotation_OfTheActorAtSpawn()
	{
		gameSystem game = Host.Start();
		GameObject chr = Chr(game, 4);
		Prefab("efe").AddComponent<parts_stalker2>().parts_name = "hand";
		GameObject e = Spawn();
		Chr(game, -2);
		// The actor present at spawn is moved to x 5 and a new actor takes over; the effect still
		// follows the first actor's hand, (5, 1, 0), and its 30° turn.
		chr.transform.position = new Vector3(5, 0, 0);
		game.Play("");
		Assert.Equal((new Vector3(5, 1, 0), new Vector3(0, 30, 0)), (e.transform.position, e.transform.rotation.eulerAngles));
	}

	[Fact]
	public void PartsStalkerMov_StandsOffsetFromThePart_AndHandsThatToMove()
	{
		gameSystem game = Host.Start();
		Chr(game, 4);
		GameObject p = Prefab("efe");
		parts_stalkerMov s = p.AddComponent<parts_stalkerMov>();
		(s.parts_name, s.mov_pos) = ("hand", new Vector3(0, 0, 1));
		p.AddComponent<Move>();
		GameObject e = Spawn();
		game.Play("");
		// Hand (4, 1, 0) plus mov_pos (0, 0, 1).
		Assert.Equal((new Vector3(4, 1, 1), new Vector3(4, 1, 1)), (e.transform.position, e.GetComponent<Move>().trigger));
	}

	[Fact]
	public void CharacterMoves_OffsetByMode_TableRowByArea_YClampedAtMinus1_8()
	{
		gameSystem game = Host.Start();
		// The first area, 10, picks the table rows traced in the comments below.
		game.App().btl_chr_area[0] = 10;
		game.App().btl_chr_area[1] = 4;
		Prefab("efe").AddComponent<chr_mov>().mv_dat = new[] {
			new MovData { mode = 0, y = -4 }, new MovData { mode = 1, y = 1 },
			new MovData { mode = 2, y = 1 }, new MovData { mode = 3, y = 1 } };
		MovData[] d = Spawn(mode: 1).GetComponent<chr_mov>().mv_dat;
		// Row 0's y of -4 is clamped up to -1.8.
		Assert.Equal((0f, -1.8f, 0f), (d[0].x, d[0].y, d[0].z));
		Assert.Equal((-4.5f, -0.5f, 6.9f), (d[1].x, d[1].y, d[1].z));	// (10 - 6) % 3 = row 1
		Assert.Equal((-2.2f, 1f, -6.9f), (d[2].x, d[2].y, d[2].z));		// (10 - 6) / 3 * 3 = row 3
		Assert.Equal((1f, 1f, 0f), (d[3].x, d[3].y, d[3].z));
		// Named "b" so Find returns this clone and not the first one, which is still called
		// "efe(Clone)".
		d = Spawn("b", mode: 2).GetComponent<chr_mov>().mv_dat;
		Assert.Equal((0f, 1f, 0f, 0f), (d[1].x, d[1].y, d[2].x, d[3].x - 1));	// area below 6: no row
	}

	[Fact]
	public void Moves_BothTargetsAndWorldModeTakeTheirOffsets()
	{
		Host.Start();
		GameObject p = Prefab("efe");
		Move both = Child(p, "a").AddComponent<Move>(), drain = Child(p, "b").AddComponent<Move>();
		// bothTagflg makes trigger and target equal: mvec for a plain Move, tag when drainFlg is
		// also set.
		both.bothTagflg = drain.bothTagflg = drain.drainFlg = 1;
		Move wx = Child(p, "c").AddComponent<Move>(), wy = Child(p, "d").AddComponent<Move>();
		wx.worldFlg = wy.worldFlg = 1;
		(wx.trigger.x, wy.target.y) = (1, 1);
		// z 2 appears as the z of every world-mode trigger and target below.
		Transform e = Spawn(z: 2).transform;
		Move M(int i) => e.GetChild(i).GetComponent<Move>();
		Assert.Equal((mvec, mvec), (M(0).trigger, M(0).target));
		Assert.Equal((tag, tag), (M(1).trigger, M(1).target));
		Assert.Equal((new Vector3(1, 1, 2), new Vector3(0, 1, 2)), (M(2).trigger, M(2).target));
		Assert.Equal((new Vector3(0.5f, 0, 2), new Vector3(0.5f, 1, 2)), (M(3).trigger, M(3).target));
	}

	[Fact]
	public void PushBack_StopsAt20_And2DStaysWithItsName()
	{
		Host.Start();
		Prefab("efe").transform.position = new Vector3(0, 0, 18);
		// Prefab z 18: the placement traced in the first test would add 4.5, giving 22.5, which is
		// cut to 20; the 2D clone gets no push back and ends at 18 - 0.5. The last argument is the
		// precision in decimal places.
		Assert.Equal(20, Spawn("a").transform.position.z, 4);
		Assert.Equal(17.5f, Spawn("2D").transform.position.z, 4);	// x = 0.5 along its own axis points to -z
	}

	[Fact]
	public void Sounds_OneClipRaisedPerFrame_ChildrenNeverMuted_NoMotionIsSilentWithDriversOff()
	{
		gameSystem game = Host.Start();
		GameObject p = Prefab("efe");
		// Root and child c share clip se1, while child d uses se2.
		Sound(p, "se1");
		Sound(Child(p, "c"), "se1");
		Sound(Child(p, "d"), "se2");
		Type[] drivers = { typeof(chr_mov), typeof(motion), typeof(chr_rot), typeof(cam_set), typeof(cam_set2), typeof(chr_scale) };
		foreach (Type t in drivers) p.AddComponent(t);
		p.AddComponent<ObjStalker>();
		GameObject a = Spawn("a"), b = Spawn("b");
		float V(GameObject o, int i) { return (i < 0 ? o : o.transform.GetChild(i).gameObject).GetComponent<AudioSource>().volume; }
		// In the first clone the root and d are raised to 0.8, while c, whose clip the root
		// already plays, stays at 0.5; the second clone in the same frame gets 0 on the root and
		// leaves d at 0.5.
		Assert.Equal((0.8f, 0.5f, 0.8f), (V(a, -1), V(a, 0), V(a, 1)));
		Assert.Equal((0f, 0.5f), (V(b, -1), V(b, 1)));
		// One input line passes before the last spawn, and a new actor is set, so a null tag_obj
		// shows that ObjStalker was not given the actor.
		game.Play("");
		game.now_act_ply_obj = new GameObject("chr");
		// With mo_flg false, every driver component is expected to be disabled and both sampled
		// volumes to be 0.
		GameObject c = Spawn("x", mo_flg: false);
		Assert.Equal((0f, 0f), (V(c, -1), V(c, 1)));
		foreach (Type t in drivers) Assert.False(((Behaviour)c.GetComponent(t)).enabled);
		Assert.Null(c.GetComponent<ObjStalker>().tag_obj);
	}
}

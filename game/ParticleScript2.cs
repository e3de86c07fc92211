/*
 * Spawns an effect prefab from Resources, either synchronously or through a coroutine. It then
 * places, scales and layers the instance and adjusts the behaviour scripts on it and its children.
 * Both load paths follow one sequence: transform the instance, set sound volume, walk every child
 * Transform to fix layers, audio and Move/LookAt offsets, then either disable the root's motion
 * scripts or shift their data by the target vectors. The private fields are scratch references:
 * each load stores the component it just found, and the *_set helpers read that field, so a helper
 * must only run right after the matching GetComponent call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleScript2 : MonoBehaviour {

	/// <summary>
	/// Scratch component references, overwritten on every load; each helper below works on
	/// whichever instance the loading code last stored here.
	/// </summary>
	Move jsScript;
	SeWait jsScript3;
	chr_mov jsScript2;
	LookAt js_LookAt;
	motion m_cmp;
	chr_rot r_cmp;
	chr_scale s_cmp;
	cam_set c_cmp;
	cam_set2 c_cmp2;
	ObjStalker obj_sta;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Offsets every chr_mov waypoint by its mode: 0 adds tag2 and 3 adds tag. Modes 1 and 2 add a
	/// table row chosen from the battle area of character mode-1, but only when mode is positive
	/// and that area value is 6 or more.
	/// </summary>
	void obj_mov_set( Vector3 tag, Vector3 tag2, int mode ){

		// Each row is an x, y, z offset; mode 2 only reads rows whose index is a multiple of 3,
		// and mode 1 only reads rows 0 to 2.
		float[,] table = new float[,]{
			{ -4.6f, 0,   -6.9f },
			{ -4.5f, -1.5f, 6.9f },
			{ -4.5f, -1.3f, 6.9f },
			{ -2.2f, 0,   -6.9f },
			{ -2.1f, -1.5f, 6.9f },
			{ -2.1f, -1.3f, 6.9f },
			{ -2.1f, 0,   -6.9f },
			{ -2.1f, -1.5f, 6.9f },
			{ -2.1f, -1.3f, 6.9f },
			{ -3.72f,  0.1f, -6.9f },
			{ -3.12f, -1.3f, 6.9f },
			{ -3.12f, -1.3f, 6.9f },
			{ -3.72f,  0.0f, -6.9f },
			{ -3.12f, -1.3f, 6.9f },
			{ -3.12f, -1.3f, 6.9f },
			{ -3.72f,  0.0f, -6.9f },
			{ -3.12f, -1.3f, 6.9f },
			{ -3.12f, -1.3f, 6.9f },
			{ -2.3f,  -2.6f,   0 },
			{ -2.3f,  -2.6f,   0 },
			{ -2.3f,  -2.6f,   0 },
			{ -2.3f,  -2.6f,   0 },
			{ -2.3f,  -2.6f,   0 },
			{ -2.3f,  -2.6f,   0 },
			{ -2.3f,  -2.6f,   0 },
			{ -2.3f,  -2.6f,   0 },
			{ -2.3f,  -2.6f,   0 },
			{ -4.6f, -0.8f, -6.9f },
			{ -2.8f, -2.0f, -6.9f },
			{ -2.8f, -2.0f, -6.9f },
			{ -3.4f, -2.3f, -6.9f },
			{ -2.8f, -1.75f, -6.9f },
			{ -2.8f, -1.75f, -6.9f },
			{ -2.4f, -2.0f, -6.9f },
			{ -2.4f, -2.0f, -6.9f },
			{ -2.4f, -2.0f, -6.9f },
		};
        int len;

		len = jsScript2.mv_dat.Length;
		for( int i=0; i<len; i++){
			if( jsScript2.mv_dat[i].mode == 0 ){
				jsScript2.mv_dat[i].x += tag2.x;
				jsScript2.mv_dat[i].y += tag2.y;
				jsScript2.mv_dat[i].z += tag2.z;
			}else if( jsScript2.mv_dat[i].mode == 2 ){		//敵キャラ最大位置
				if( mode > 0 ){
					if( Glb.Wk.game_system.gameLibWork.btl_chr_area[mode-1] >= 6 ){
						// Example: area 10 gives (10-6)/3 = 1, which times 3 is row 3; the integer
						// division drops the remainder that mode 1 uses.
						int idx = ( Glb.Wk.game_system.gameLibWork.btl_chr_area[mode-1] - 6 ) / 3;
						idx *= 3;
						jsScript2.mv_dat[i].x += table[idx,0];
						jsScript2.mv_dat[i].y += table[idx,1];
						jsScript2.mv_dat[i].z += table[idx,2];
					}
				}
			}else if( jsScript2.mv_dat[i].mode == 1 ){		//敵キャラ近位置
				if( mode > 0 ){
					if( Glb.Wk.game_system.gameLibWork.btl_chr_area[mode-1] >= 6 ){
						// Example: area 10 gives (10-6)%3 = 1, so row 1; areas 6, 9 and 12 all map
						// to row 0.
						int idx = ( Glb.Wk.game_system.gameLibWork.btl_chr_area[mode-1] - 6 ) % 3;
						jsScript2.mv_dat[i].x += table[idx,0];
						jsScript2.mv_dat[i].y += table[idx,1];
						jsScript2.mv_dat[i].z += table[idx,2];
					}
				}
			}else if( jsScript2.mv_dat[i].mode == 3 ){
				jsScript2.mv_dat[i].x += tag.x;
				jsScript2.mv_dat[i].y += tag.y;
				jsScript2.mv_dat[i].z += tag.z;
			}
			// Runs for every waypoint after its offset, whatever the mode, so no point ends below
			// y = -1.8; for example, -2.4 becomes -1.8.
			if( jsScript2.mv_dat[i].y < -1.8f ){
				jsScript2.mv_dat[i].y = -1.8f;
			}
		}
	}

	/// <summary>
	/// Reads jsScript3, so it must follow the SeWait lookup on the root; the sound gets the same
	/// pending effect delay that mov_set adds to Move.wait.
	/// </summary>
	void se_wait_set( float vol ){
		jsScript3.set_vol = vol;
		jsScript3.pro_wait = Glb.Wk.game_system.req_efe_delay;
	}

	/// <summary>
	/// Shifts the Move held in jsScript; the child loop passes mvec as tag2. With bothTagflg set,
	/// both points take one vector: tag2 when drainFlg is 0, tag otherwise. Without it, trigger
	/// takes tag and target takes tag2.
	/// </summary>
	void mov_set( Vector3 tag, Vector3 tag2 ){

		if( jsScript.bothTagflg != 0 ){
			if( jsScript.drainFlg == 0 ){
				jsScript.trigger += tag2;
				jsScript.target  += tag2;
			}else{
				jsScript.trigger += tag;
				jsScript.target  += tag;
			}
		}else{
			jsScript.trigger += tag;
			jsScript.target  += tag2;
		}

		// Delays the move by the pending effect delay, the same value that the SeWait and motion
		// scripts receive.
		jsScript.wait += Glb.Wk.game_system.req_efe_delay;
	}

	/// <summary>
	/// Reads js_LookAt, so it must run right after that child's LookAt lookup.
	/// </summary>
	void look_at_set( Vector3 tag2 ){
		js_LookAt.trigger += tag2;
	}

	/// <summary>
	/// Shifts the cam_set start and aim points by tag and tag2 and gives it the game system's
	/// current camera object.
	/// </summary>
	void obj_cam_set( Vector3 tag, Vector3 tag2 ){

		c_cmp.act_ver   += tag;
		c_cmp.tag_ver   += tag2;
		c_cmp.now_cam_obj = Glb.Wk.game_system.gcam_kp;
	}

	/// <summary>
	/// Same steps as obj_cam_set, applied to the cam_set2 component.
	/// </summary>
	void obj_cam_set2( Vector3 tag, Vector3 tag2 ){

		c_cmp2.act_ver   += tag;
		c_cmp2.tag_ver   += tag2;
		c_cmp2.now_cam_obj = Glb.Wk.game_system.gcam_kp;
	}

	/// <summary>
	/// Coroutine form of make_particle2: the same steps run once Resources.LoadAsync finishes,
	/// except that every layer comes from cam_layer instead of the game system.
	/// </summary>
	IEnumerator LoadParticleSync( string fname, float x, float y, float z, float sx, float sy, float sz,
			                      float rot_y, float x_vector, Vector3 tag, Vector3 tag2, Vector3 mvec,
			                      float vol, string par_name, int mode, bool mo_flg, int cam_layer ) {
		ResourceRequest request = Resources.LoadAsync( fname );
		yield return request;
		// A missing asset, or one that is not a GameObject, leaves par null and takes the failure
		// branch at the end.
		GameObject par = ( request.asset != null ) ? Instantiate( request.asset ) as GameObject : null;
		// Without motion the effect is silent, because every volume set below uses this zeroed
		// value.
		if( mo_flg == false ){
			vol = 0;
		}
		if( par != null ){
			// Order matters here. x is scaled first, so an x_vector of -1 mirrors the prefab's own
			// x. Then comes the rotation about y, then Translate, which moves along the rotated
			// local axes: with rot_y 180, an x of 1 moves the effect toward world -x.
			par.transform.position  = new Vector3( par.transform.position.x * x_vector, par.transform.position.y, par.transform.position.z );
			par.transform.Rotate(new Vector3(0, rot_y, 0));
			par.transform.Translate( new Vector3( x, y, z ) );
			par.transform.localScale = new Vector3( par.transform.localScale.x * sx, par.transform.localScale.y * sy, par.transform.localScale.z * sz );
			par.layer = cam_layer;

			// Every effect not named "2D" is pushed 5 units further along z, capped at 20: z 3
			// becomes 8 and z 17 becomes 20.
			if( par_name != "2D" ){
				float z_tmp = par.transform.position.z + 5.0f;
				if( z_tmp > 20.0f ){
					z_tmp = 20.0f;
				}
				par.transform.position  = new Vector3( par.transform.position.x, par.transform.position.y, z_tmp );
				// An empty par_name keeps the instance's default name.
				if( par_name != string.Empty ){
					par.name = par_name;
				}
			}

			// When the root has SeWait, that script takes the volume, and the AudioSources on the
			// root and children are left as they are.
			jsScript3 = (SeWait) par.GetComponent( "SeWait" );
			if( jsScript3 != null ){
				se_wait_set( vol );
			}else{
				AudioSource au_se = par.GetComponent<AudioSource>();
				if( au_se != null && jsScript3 == null ){
					// isOkSeVol gates each clip name. A clip that passes gets vol and is reported
					// through requestSeVol. A failing clip is muted on the root, but keeps its
					// volume on a child.
					if( Glb.Wk.game_system.isOkSeVol( au_se.clip.name ) == true ){
						au_se.volume = vol;
						Glb.Wk.game_system.requestSeVol( au_se.clip.name );
					}else{
						au_se.volume = 0;
					}
				}
			}

			// GetComponentsInChildren includes the root itself, so the root's layer, audio and
			// Move are handled in this loop too.
			Transform[] trans = par.GetComponentsInChildren<Transform>();
			int len = trans.Length;
			for( int i=0; i<len; i++ ){

				trans[i].gameObject.layer = cam_layer;

				AudioSource au_se = trans[i].gameObject.GetComponent<AudioSource>();
				if( au_se != null && jsScript3 == null && Glb.Wk.game_system.isOkSeVol( au_se.clip.name ) == true ){
					au_se.volume = vol;
					Glb.Wk.game_system.requestSeVol( au_se.clip.name );
				}

				jsScript = (Move) trans[i].gameObject.GetComponent( "Move" );
				if( jsScript != null ){
					// A local Move takes the target offsets through mov_set. A world Move instead
					// takes the spawn offset on one axis: y if either x coordinate is nonzero,
					// otherwise x if either y coordinate is nonzero, and z in every case. Example:
					// trigger (2,0,0) with y 1 raises y by 1 on both points.
					if( jsScript.worldFlg == 0 ){
						mov_set( tag, mvec );
					}else{
						if( ( jsScript.trigger.x != 0.0f ) || ( jsScript.target.x != 0.0f ) ){
							jsScript.trigger.y += y;
							jsScript.target.y += y;
						}else if( ( jsScript.trigger.y != 0.0f ) || ( jsScript.target.y != 0.0f ) ){
							jsScript.trigger.x += x;
							jsScript.target.x += x;
						}
						jsScript.trigger.z += z;
						jsScript.target.z += z;
					}
				}
				js_LookAt = (LookAt) trans[i].gameObject.GetComponent( "LookAt" );
				if( js_LookAt != null ){
					look_at_set( tag2 );
				}

			}
			// These four lookups check the root only, unlike Move and LookAt, which are checked on
			// every child.
			jsScript2 = (chr_mov) par.GetComponent( "chr_mov" );
			c_cmp = (cam_set) par.GetComponent( "cam_set" );
			c_cmp2 = (cam_set2) par.GetComponent( "cam_set2" );
			obj_sta = (ObjStalker) par.GetComponent( "ObjStalker" );
			// Without motion, each motion-related script found on the root is disabled.
			if( mo_flg == false ){
				if( jsScript2 != null ){
					jsScript2.enabled = false;
				}
				m_cmp = (motion) par.GetComponent( "motion" );
				if( m_cmp != null ){
					m_cmp.enabled = false;
				}
				r_cmp = (chr_rot) par.GetComponent( "chr_rot" );
				if( r_cmp != null ){
					r_cmp.enabled = false;
				}
				if( c_cmp != null ){
					c_cmp.enabled = false;
				}
				if( c_cmp2 != null ){
					c_cmp2.enabled = false;
				}
				s_cmp = (chr_scale) par.GetComponent( "chr_scale" );
				if( s_cmp != null ){
					s_cmp.enabled = false;
				}

			}else{
				// With motion, the root scripts receive the target offsets, and ObjStalker is
				// pointed at the game system's current acting object.
				if( jsScript2 != null ){
					obj_mov_set( tag, tag2, mode );
				}
				if( c_cmp != null ){
					obj_cam_set( tag, tag2 );
				}
				if( c_cmp2 != null ){
					obj_cam_set2( tag, tag2 );
				}
				if( obj_sta != null ){
					obj_sta.tag_obj = Glb.Wk.game_system.now_act_ply_obj;
				}

			}
		}else{
			// Only a failed load changes req_efe_idx; a successful one leaves it alone.
			Glb.Wk.game_system.req_efe_idx--;
		}
	}

	/// <summary>
	/// Starts LoadParticleSync: the effect appears on the given layer once the load is done.
	/// </summary>
	public void make_particle2_async( string fname, float  x, float  y, float  z, float  sx, float  sy, float  sz,
								float  rot_y, float  x_vec, Vector3 tag, Vector3 tag2, Vector3 mvec,
								float  vol, string par_name, int mode, bool mo_flg, int cam_layer ){
		// Returns at once; the effect exists only after the load completes, so the scratch fields
		// do not yet refer to it when this returns.
		StartCoroutine( LoadParticleSync( fname, x, y, z, sx, sy, sz, rot_y, x_vec, tag, tag2, mvec, vol, par_name, mode, mo_flg, cam_layer ) );
	}

	/// <summary>
	/// Blocking version: Resources.Load finishes inside this call, and every layer is read from the
	/// game system's cam_layer at spawn time.
	/// </summary>
	public void make_particle2( string fname, float  x, float  y, float  z, float  sx, float  sy, float  sz,
								float  rot_y, float  x_vec, Vector3 tag, Vector3 tag2, Vector3 mvec,
								float  vol, string par_name, int mode, bool mo_flg ){

		Object res = Resources.Load( fname );
		GameObject par = ( res != null ) ? (GameObject) Instantiate( res ) : null;
		if( mo_flg == false ){
			vol = 0;
		}
		if( par != null ){
			par.transform.position  = new Vector3( par.transform.position.x * x_vec, par.transform.position.y, par.transform.position.z );
			par.transform.Rotate(new Vector3(0, rot_y, 0));
			par.transform.Translate( new Vector3( x, y, z ) );
			par.transform.localScale = new Vector3( par.transform.localScale.x * sx, par.transform.localScale.y * sy, par.transform.localScale.z * sz );
			par.layer = Glb.Wk.game_system.cam_layer;

			if( par_name != "2D" ){
				float z_tmp = par.transform.position.z + 5.0f;
				if( z_tmp > 20.0f ){
					z_tmp = 20.0f;
				}
				par.transform.position  = new Vector3( par.transform.position.x, par.transform.position.y, z_tmp );
				if( par_name != string.Empty ){
					par.name = par_name;
				}
			}

			// Same audio rule as the coroutine: a root SeWait takes the volume and suppresses
			// AudioSource changes on the root and children.
			jsScript3 = (SeWait) par.GetComponent( "SeWait" );
			if( jsScript3 != null ){
				se_wait_set( vol );
			}else{
				AudioSource au_se = par.GetComponent<AudioSource>();
				if( au_se != null && jsScript3 == null ){
					if( Glb.Wk.game_system.isOkSeVol( au_se.clip.name ) == true ){
						au_se.volume = vol;
						Glb.Wk.game_system.requestSeVol( au_se.clip.name );
					}else{
						au_se.volume = 0;
					}
				}
			}

			Transform[] trans = par.GetComponentsInChildren<Transform>();
			int len = trans.Length;
			for( int i=0; i<len; i++ ){

				trans[i].gameObject.layer = Glb.Wk.game_system.cam_layer;

				AudioSource au_se = trans[i].gameObject.GetComponent<AudioSource>();
				// Child clips that fail isOkSeVol keep their own volume here, unlike the root's
				// clip.
				if( au_se != null && jsScript3 == null && Glb.Wk.game_system.isOkSeVol( au_se.clip.name ) == true ){
					au_se.volume = vol;
					Glb.Wk.game_system.requestSeVol( au_se.clip.name );
				}

				jsScript = (Move) trans[i].gameObject.GetComponent( "Move" );
				if( jsScript != null ){
					// Same world and local Move handling as the coroutine; mvec again arrives in
					// mov_set as tag2.
					if( jsScript.worldFlg == 0 ){
						mov_set( tag, mvec );
					}else{
						if( ( jsScript.trigger.x != 0.0f ) || ( jsScript.target.x != 0.0f ) ){
							jsScript.trigger.y += y;
							jsScript.target.y += y;
						}else if( ( jsScript.trigger.y != 0.0f ) || ( jsScript.target.y != 0.0f ) ){
							jsScript.trigger.x += x;
							jsScript.target.x += x;
						}
						jsScript.trigger.z += z;
						jsScript.target.z += z;
					}
				}
				js_LookAt = (LookAt) trans[i].gameObject.GetComponent( "LookAt" );
				if( js_LookAt != null ){
					look_at_set( tag2 );
				}

			}
			jsScript2 = (chr_mov) par.GetComponent( "chr_mov" );
			c_cmp = (cam_set) par.GetComponent( "cam_set" );
			c_cmp2 = (cam_set2) par.GetComponent( "cam_set2" );
			obj_sta = (ObjStalker) par.GetComponent( "ObjStalker" );
			if( mo_flg == false ){
				if( jsScript2 != null ){
					jsScript2.enabled = false;
				}
				m_cmp = (motion) par.GetComponent( "motion" );
				if( m_cmp != null ){
					m_cmp.enabled = false;
				}
				r_cmp = (chr_rot) par.GetComponent( "chr_rot" );
				if( r_cmp != null ){
					r_cmp.enabled = false;
				}
				if( c_cmp != null ){
					c_cmp.enabled = false;
				}
				if( c_cmp2 != null ){
					c_cmp2.enabled = false;
				}
				s_cmp = (chr_scale) par.GetComponent( "chr_scale" );
				if( s_cmp != null ){
					s_cmp.enabled = false;
				}

			}else{
				if( jsScript2 != null ){
					obj_mov_set( tag, tag2, mode );
				}
				if( c_cmp != null ){
					obj_cam_set( tag, tag2 );
				}
				if( c_cmp2 != null ){
					obj_cam_set2( tag, tag2 );
				}
				if( obj_sta != null ){
					obj_sta.tag_obj = Glb.Wk.game_system.now_act_ply_obj;
				}

			}
		}else{
			// Only a failed load changes req_efe_idx.
			Glb.Wk.game_system.req_efe_idx--;
		}
	}

	// Update is called once per frame
	void Update () {
	}
}

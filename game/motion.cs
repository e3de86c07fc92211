/*
 * Plays a timed list of animations on the character that was acting when the effect spawned. Awake
 * captures that object, its index and its current motion name, and delays every entry by the
 * pending effect delay. Update then advances one shared clock, starts each entry once its wait is
 * reached, and once fade_time more has passed, stops the animation and retires the entry.
 */
using UnityEngine;


[System.Serializable]
public class motion : MonoBehaviour {

	public MotionData[] mo_dat;
	private GameObject kp_act_obj;
	private string kp_motion_name;
	private byte kp_act_obj_idx;

	private float act_time;
	private int tbl_len;
	private bool[] req_flg;
	private string del_motion_name;

	// Use this for initialization
	void Awake () {
		kp_act_obj_idx = Glb.Wk.game_system.now_act_ply_obj_idx;
		kp_act_obj = Glb.Wk.game_system.now_act_ply_obj;
		kp_motion_name = Glb.Wk.game_system.now_ply_motion_name;
		del_motion_name = string.Empty;

		tbl_len = mo_dat.Length;
		for( int i=0; i<tbl_len; i++ ){
			// Example: a wait of 0.5 with a delay of 0.2 becomes 0.7.
			mo_dat[i].wait += Glb.Wk.game_system.req_efe_delay;
		}
	}

	void Start () {
		act_time = 0;
		// One flag per entry, so each entry plays only once; Start runs after Awake, so tbl_len is
		// already set.
		req_flg = new bool[tbl_len];
	}
	
	// Update is called once per frame
	void Update () {
		for( int i=0; i<tbl_len; i++ ){
			if( mo_dat[i].mo_name != string.Empty ){
				if( mo_dat[i].wait <= act_time ){
					if( ( act_time - mo_dat[i].wait ) >= mo_dat[i].fade_time ){
						if( kp_act_obj != null ){
							// Stops the last non-"end" motion played, or the captured motion if
							// none has been played, resetting its speed to 1 first.
							if( del_motion_name == string.Empty ){
								kp_act_obj.GetComponent<Animation>()[kp_motion_name].speed = 1.0f;
								kp_act_obj.GetComponent<Animation>().Stop( kp_motion_name );
							}else{
								kp_act_obj.GetComponent<Animation>()[del_motion_name].speed = 1.0f;
								kp_act_obj.GetComponent<Animation>().Stop( del_motion_name );
							}
						}
					}

					if( req_flg[i] == false ){
						string p_name;
						// "end" replays the captured motion and is not recorded as the motion to
						// stop later.
						if( mo_dat[i].mo_name == "end" ){
							p_name = kp_motion_name;
						}else{
							p_name = mo_dat[i].mo_name;
							del_motion_name = mo_dat[i].mo_name;
						}
						if( kp_act_obj != null ){
							Glb.Wk.game_system.btl_animation_obj_chg_sub( kp_act_obj_idx, p_name );
							kp_act_obj.GetComponent<Animation>().Play( p_name );

							if( mo_dat[i].ply_spd != 0 ){
								// A negative speed plays at its magnitude, so -2 gives 2; a speed
								// of 0 leaves the current speed unchanged.
								if( mo_dat[i].ply_spd < 0 ){
									kp_act_obj.GetComponent<Animation>()[p_name].speed = mo_dat[i].ply_spd * -1;
								}else{
									kp_act_obj.GetComponent<Animation>()[p_name].speed = mo_dat[i].ply_spd;
								}
							}
						}
						req_flg[i] = true;
					}
					// Clearing the name retires the entry for every later frame; the stop check
					// above runs before this frame's play.
					if( ( act_time - mo_dat[i].wait ) >= mo_dat[i].fade_time ){
						mo_dat[i].mo_name = string.Empty;
					}
				}
			}
		}

		// The clock advances after the checks, so the first frame sees 0, and an entry whose
		// delayed wait is 0 fires on that frame.
		act_time += Time.deltaTime;
	}

}

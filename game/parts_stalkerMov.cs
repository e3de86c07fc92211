/*
 * Each frame places this object mov_pos away, in world axes, from the named part of the object
 * captured at Awake. A part at (1,2,3) with mov_pos (0,1,0) gives (1,3,3). Any Move trigger then
 * receives that offset position.
 */
using UnityEngine;

//オブジェクトの位置を指定パーツの位置からmov_posだけずらした位置にする
[System.Serializable]
public class parts_stalkerMov : MonoBehaviour {
	
	public string parts_name;
	public Vector3 mov_pos;

	Move ms;
	GameObject stalker_obj;

	void Awake(){
		stalker_obj = Glb.Wk.game_system.now_act_ply_obj;
	}

	void Update () {
		if( stalker_obj != null ){

			Transform[] trans = stalker_obj.GetComponentsInChildren<Transform>();

			int len = trans.Length;
			for( int i=0; i<len; i++ ){

				if( string.Compare( trans[i].gameObject.name, parts_name ) == 0 ){
					this.transform.position = trans[i].gameObject.transform.position + mov_pos;
					break;
				}
			
			}
		}

		ms = this.gameObject.GetComponent( "Move" ) as Move;
		if( ms != null ){
			ms.trigger = this.transform.position;
		}
	}
}

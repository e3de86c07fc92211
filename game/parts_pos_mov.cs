/*
 * Once at start, moves this object to the first transform under the current acting object whose
 * name equals parts_name; the acting object itself counts. It then copies the resulting position
 * into any Move trigger, even when nothing matched.
 */
using UnityEngine;

[System.Serializable]
public class parts_pos_mov : MonoBehaviour {
	
	public string parts_name;
	Move ms;

	void Start () {
		if( Glb.Wk.game_system.now_act_ply_obj != null ){
			Transform[] trans = Glb.Wk.game_system.now_act_ply_obj.GetComponentsInChildren<Transform>();

			int len = trans.Length;
			for( int i=0; i<len; i++ ){

				if( string.Compare( trans[i].gameObject.name, parts_name ) == 0 ){
					this.transform.position = trans[i].gameObject.transform.position;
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

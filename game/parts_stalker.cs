/*
 * Each frame, snaps this object to the named part of whichever object the game system currently
 * marks as acting, read afresh every frame. It then copies the position into any Move trigger;
 * with no match, the last position is kept.
 */
using UnityEngine;

[System.Serializable]
public class parts_stalker : MonoBehaviour {
	
	public string parts_name;
	Move ms;

	// Update is called once per frame
	void Update () {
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

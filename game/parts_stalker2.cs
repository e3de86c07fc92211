/*
 * Each frame copies both the position and the rotation of the first part named parts_name under
 * the object captured at Awake. It then writes that position into any Move trigger.
 */
using UnityEngine;

//オブジェクトの位置、向きを指定パーツと同じ位置にする
[System.Serializable]
public class parts_stalker2 : MonoBehaviour {
	
	public string parts_name;
	Move ms;
	GameObject stalker_obj;

	/// <summary>
	/// The followed object is fixed here, so later changes to the acting object are not followed.
	/// </summary>
	void Awake(){
		stalker_obj = Glb.Wk.game_system.now_act_ply_obj;
	}

	void Update () {
		if( stalker_obj != null ){

			Transform[] trans = stalker_obj.GetComponentsInChildren<Transform>();

			int len = trans.Length;
			for( int i=0; i<len; i++ ){

				if( string.Compare( trans[i].gameObject.name, parts_name ) == 0 ){
					this.transform.position = trans[i].gameObject.transform.position;
					this.transform.rotation = trans[i].gameObject.transform.rotation;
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

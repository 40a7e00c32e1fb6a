using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brick or item block that the player bumps from below; it gives one item a bump until numItem
/// runs out, a coin unless itemObj names a power-up.
/// </summary>
public class Brick_Item_Controller : MonoBehaviour {

	public GameObject enemyOnBrick;
	public GameObject namOnBrick;
	public bool het_item;

	public int numItem;
	public GameObject itemObj;

	private bool isMoving;
	private bool isLastItem;
	private float posY_Start;


	#region 1_TriggerHead

	public void TriggerHead(){

		if (het_item || isMoving) {
			return;
		}

		isMoving = true;
		posY_Start = this.transform.localPosition.y;
		StartCoroutine ("MoveUp");

		if (numItem > 0) {
			numItem--;
			isLastItem = numItem == 0;

			// The spawn position goes into Instantiate, so the item's Awake reads the brick's height.
			GameObject prefab = itemObj != null ? itemObj : MainScene.Instance.spriteCoinAdd_obj;
			GameObject item_ins = (GameObject)Instantiate (prefab, this.transform.position, Quaternion.identity);
			item_ins.transform.parent = MainScene.Instance.Ins_Obj_Parent.transform;

			if (itemObj == null) {
				MainScene.Instance.ChangeCoin (1);
			}
		}
	}

	#endregion


	#region 2_Move

	IEnumerator MoveUp(){
		float posAdd = 0.020f;
		while (true) {

			yield return new WaitForSeconds (0.010f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x ,
				this.transform.localPosition.y + posAdd, 0f);

			if (this.transform.localPosition.y >= posY_Start + 0.100f) {
				StartCoroutine ("MoveDown");
				break;
			}
		}
	}

	IEnumerator MoveDown(){
		float posAdd = 0.020f;
		while (true) {

			yield return new WaitForSeconds (0.010f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x ,
				this.transform.localPosition.y - posAdd, 0f);

			if (this.transform.localPosition.y <= posY_Start) {
				this.transform.localPosition = new Vector3 (this.transform.localPosition.x , posY_Start, 0f);
				isMoving = false;
				// The bump that gave the last item leaves the block empty.
				if (isLastItem) {
					het_item = true;
				}
				break;
			}
		}
	}

	#endregion

}

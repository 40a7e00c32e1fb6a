/*
 * Animates a spawned coin or score text that rises to a peak above its start, then falls and
 * destroys itself. ChangeOrderLayer raises its sorting order to 5 after 0.06 s. Any other typeItem
 * leaves the object still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item_Coin_Controller : MonoBehaviour {

	public TypeItem typeItem;

	private float   posY_CoinMax;
	private float   posY_ScoreTextMax;
	private Transform gameObj_trans;

	// Use this for initialization
	void Start () {

		gameObj_trans            = gameObject.transform;

		posY_CoinMax 			 = gameObj_trans.localPosition.y + 1.600f;
		posY_ScoreTextMax        = gameObj_trans.localPosition.y + 1.200f;


		if (typeItem == TypeItem.coin) {
			StartCoroutine ("CoinInsMove");
		} else if (typeItem == TypeItem.text) {
			StartCoroutine ("TextScoreInsMove");
		}


	}

	/// <summary>
	/// Rises 0.038 per step until it is at or past 1.2 above its start. It then falls 0.01 per step
	/// and is removed once 0.056 below that line. The posAdd &lt; 0 test blocks removal during the
	/// rise, when y also starts below the line.
	/// </summary>
	IEnumerator TextScoreInsMove(){

		float posAdd 	= 0.038f;
		StartCoroutine ("ChangeOrderLayer");

		while (true) {

			yield return new WaitForSeconds (0.010f);
			gameObj_trans.localPosition = new Vector3 (gameObj_trans.localPosition.x,
				gameObj_trans.localPosition.y + posAdd, 0f);

			if (gameObj_trans.localPosition.y >= posY_ScoreTextMax) {
				posAdd = -0.010f;
			}


			if (gameObj_trans.localPosition.y <= posY_ScoreTextMax - 0.056f && posAdd < 0.00000f) {
				Destroy (this.gameObject);
				break;
			}


		}

	}


	/// <summary>
	/// Follows the same pattern: up 0.08 per step to 1.6 above its start, then down 0.068 per step,
	/// removed at or below 0.94 above its start.
	/// </summary>
	IEnumerator CoinInsMove(){
		
		float posAdd 	= 0.080f;
		StartCoroutine ("ChangeOrderLayer");

		while (true) {

			yield return new WaitForSeconds (0.010f);
			gameObj_trans.localPosition = new Vector3 (gameObj_trans.localPosition.x,
				gameObj_trans.localPosition.y + posAdd, 0f);

			if (gameObj_trans.localPosition.y >= posY_CoinMax) {
				posAdd = -0.068f;
			}


			if (gameObj_trans.localPosition.y <= posY_CoinMax - 0.660f && posAdd < 0.00000f) {
				Destroy (this.gameObject);
				break;
			}


		}

	}

	IEnumerator ChangeOrderLayer(){
		yield return new WaitForSeconds (0.06f);
		if (typeItem == TypeItem.coin) {
			this.gameObject.GetComponent <tk2dSprite> ().SortingOrder = 5;
		} else if (typeItem == TypeItem.text) {
			this.gameObject.GetComponent <tk2dTextMesh> ().SortingOrder = 5;
		}
	}

}

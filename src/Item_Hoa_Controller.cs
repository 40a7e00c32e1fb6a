/*
 * Raises a flower item from its spawn point by 0.01 per resume until it is 0.338 higher, about 34
 * steps, then leaves it there. WaitForSeconds resumes at most once a frame, so the rise takes at
 * least 34 frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item_Hoa_Controller : MonoBehaviour {

	private float   posY_Idle ;

	#region 1_Controller



	//1_Controller--------------------------------------------------
	void Awake(){

	}


	#endregion

	// Use this for initialization
	void Start () {

		posY_Idle		 = this.transform.localPosition.y + 0.338f;

		StartCoroutine ("Hoa_MoveUp");

	}
	
	// Update is called once per frame
	void Update () {
		
	}







	IEnumerator Hoa_MoveUp(){

		float posAdd 	= 0.010f;
		while (true) {

			yield return new WaitForSeconds (0.005f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x ,
				this.transform.localPosition.y + posAdd, 0f);

			if (this.transform.localPosition.y >= posY_Idle) {
				break;
			}

		}

	}






}

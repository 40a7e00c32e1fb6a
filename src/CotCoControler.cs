/*
 * Slides the object down by 0.01 per resume once LaCo_MoveDown is called, stopping when its local
 * y is -1 or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CotCoControler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LaCo_MoveDown(){

		StartCoroutine ("MoveDown");
	}

	/// <summary>
	/// WaitForSeconds resumes at most once a frame, so the descent speed follows the frame rate
	/// rather than the 0.005 second interval.
	/// </summary>
	IEnumerator MoveDown(){
		float posAdd = 0.010f;
		while (true) {

			yield return new WaitForSeconds (0.005f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x ,
				this.transform.localPosition.y - posAdd, 0f);

			if (this.transform.localPosition.y <= -1.000f) {
				break;
			}
		}


	}

}

/*
 * Moves a plant enemy up and down without end. It climbs 0.98 above its start, waits 2 s, sinks
 * back, waits 2.68 s and repeats, each coroutine starting the next by name. EnemyHoa_Die, called
 * by a landing bullet, awards 300 and removes the plant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHoaController : MonoBehaviour {

	//1_Controller------------------
	bool isRun;
	float posDown;
	float posUp;







	// Use this for initialization
	void Start () {

		posDown = this.transform.localPosition.y;
		posUp  = posDown + 0.98f;

		// Random.Range with ints excludes the max, so randomStart runs from 0.1 to 1.5 and 10 of
		// its 15 values start the cycle. timeStart gives a first delay of 0.1 to 3.5 s. The
		// remaining plants stay still.
		float randomStart     = Random.Range(1,16) / 10f ;
		float timeStart       = Random.Range(1,36) / 10f ;
		if (randomStart <= 1.00f) {
			
			StartCoroutine (Start_MoveUp_First (timeStart));

		}



	}
	
	// Update is called once per frame
	void Update () {



	}




	IEnumerator Start_MoveUp_First(float time){
		yield return new WaitForSeconds(time);
		StartCoroutine ("Enemy_MoveUp");
	}


	IEnumerator Start_MoveUp(){
		yield return new WaitForSeconds (2.68f);
		StartCoroutine ("Enemy_MoveUp");
	}

	IEnumerator Enemy_MoveUp(){
		float posAdd = 0.008f;
		while (true) {

			yield return new WaitForSeconds (0.010f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x ,
				this.transform.localPosition.y + posAdd, 0f);

			if (this.transform.localPosition.y >= posUp) {
				StartCoroutine ("Start_MoveDown");
				break;
			}
		}

	}

	IEnumerator Start_MoveDown(){
		yield return new WaitForSeconds (2f);
		StartCoroutine ("Enemy_MoveDown");
	}

	IEnumerator Enemy_MoveDown(){
		float posAdd = 0.008f;
		while (true) {

			yield return new WaitForSeconds (0.010f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x ,
				this.transform.localPosition.y - posAdd, 0f);

			if (this.transform.localPosition.y <= posDown) {
				StartCoroutine ("Start_MoveUp");
				break;
			}
		}
	}




	public void EnemyHoa_Die(){

		MainScene.Instance.InstanceTextScore (300 , transform.position);

		Destroy (this.gameObject);

	}





}

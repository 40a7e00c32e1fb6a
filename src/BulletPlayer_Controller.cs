/*
 * Moves a bouncing projectile with a CharacterController2D. Each frame ItemStartRun relaunches it
 * upward when it is grounded and eases it toward positive x. Update then casts a short vertical
 * line through it to kill an enemy or plant it lands on. Trigger contacts destroy it on marker
 * tags or on repeated brick touches. The DestroyWhenOut coroutine, started in Awake, removes it
 * once it is both left of and below the camera's left marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class BulletPlayer_Controller : MonoBehaviour {

	//1_Controller-----------------------------------
	[HideInInspector]
	public float normalizedHorizontalSpeed  ;

	private CharacterController2D _controller;
	private RaycastHit2D _lastControllerColliderHit;

	private Vector3 _velocity ;
	public float gravity                    = -36f;
	public float runSpeed                   = 8.8f;
	public float groundDamping              = 20f; 
	public float inAirDamping               = 5f;


	//2_Other------------------------------
	private float postCamera_EnemyOutX;
	/// <summary>
	/// Computed once in Awake, so the vertical out-of-view limit does not follow later camera
	/// moves, unlike the X limit that DestroyWhenOut recomputes on each pass.
	/// </summary>
	private float postCamera_EnemyOutY;
	/// <summary>
	/// The height Nam_MoveUp climbs to, 0.2 above the spawn position.
	/// </summary>
	private float posY_StartRun;
	/// <summary>
	/// Layers the downward linecast in Update can hit; an enemy or plant must be on one of them to
	/// be killed.
	/// </summary>
	public LayerMask bulletMask;

	//3_List------------------------------
	private int numTrigger;
	/// <summary>
	/// Bricks are matched by name, so separate bricks that share a name count as one.
	/// </summary>
	private List<string> listNameBrickTrigger = new List<string>();


	#region 1_Controller


	//1_Controller--------------------------------------------------
	void Awake(){

		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;

		posY_StartRun 	                    = this.transform.localPosition.y + 0.200f;

		_controller                         = GetComponent<CharacterController2D>(); 
		  _controller.onControllerCollidedEvent               += onControllerCollider;

		_controller.onTriggerEnterEvent     += onTriggerEnterEvent;
		_controller.onTriggerExitEvent      += onTriggerExitEvent;

		normalizedHorizontalSpeed 		     = .45f;
		StartCoroutine ("DestroyWhenOut");

	}
	void start(){
	}

	void onControllerCollider( RaycastHit2D hit ){
		if( hit.normal.y == 1f ){
			return;
		}
	}
	void onTriggerEnterEvent( Collider2D col ){
	}

	void onTriggerExitEvent( Collider2D col ){
	}

	#endregion




	#region 2_Other


	/// <summary>
	/// Any of the three marker tags destroys the bullet at once. The first touch of a brick name
	/// only records it. Each later touch of a recorded name adds to one counter shared by all
	/// bricks, and the second such touch destroys the bullet. Example: enter A (recorded), re-enter
	/// A (numTrigger 1), enter any recorded brick again (2 &gt; 1, destroyed).
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag ("DoiHuong_Hide_Remove") || col.CompareTag("DoiHuong") || col.CompareTag("RemoveBullet")) {
			Destroy (this.gameObject);	

		} else if (col.CompareTag ("Brick")) {
			bool isBrickInList = false;
			for (int i = 0; i < listNameBrickTrigger.Count; i++) {
				if (listNameBrickTrigger [i] == col.gameObject.name) {
					isBrickInList = true;
				}
			}

			if (isBrickInList) {
				numTrigger += 1;

				if (numTrigger > 1) {
					Destroy (this.gameObject);
				}

			} else {
				listNameBrickTrigger.Add (col.gameObject.name);
			}


		} 

	}

	/// <summary>
	/// Movement runs before the hit test, so the linecast uses the position after this frame's
	/// move.
	/// </summary>
	void Update(){

		ItemStartRun ();

		// The segment runs from 0.1 above to 0.18 below the pivot, so only something at or just
		// under the bullet counts as landed on.
		RaycastHit2D raycastHit 	= Physics2D.Linecast ( 
			new Vector2( this.transform.position.x , this.transform.position.y + 0.1f ) , new Vector2( this.transform.position.x , this.transform.position.y - 0.18f), bulletMask ) ;

		if ( ( raycastHit ) && (raycastHit.collider != null)
			&& (raycastHit.transform.gameObject.tag == "Enemy" || raycastHit.transform.gameObject.tag == "Enemy2")) {	

			// An object with either tag must carry an EnemyController, otherwise GetComponent
			// returns null and the call throws.
			raycastHit.transform.GetComponent<EnemyController> ().EnemyDie_TriggerHead ();
			Destroy (this.gameObject);

		} else 	if ( ( raycastHit ) && (raycastHit.collider != null) 
			&& (raycastHit.transform.gameObject.tag == "HoaAnThit" )) {	
			
			// Objects tagged HoaAnThit must carry an EnemyHoaController, which awards the score
			// and removes the plant.
			raycastHit.transform.GetComponent<EnemyHoaController> ().EnemyHoa_Die ();
			Destroy (this.gameObject);
		}
	
	}

	/// <summary>
	/// Runs every 3.6 seconds rather than every frame. The X limit sits 3.98 left of the camera's
	/// left marker and is recomputed on each pass because the camera moves. Both X and Y must be
	/// past their limits, so a bullet left behind but still above the Y limit stays alive.
	/// </summary>
	IEnumerator DestroyWhenOut(){
		while (true) {


			yield return new WaitForSeconds (3.6f);
		

			postCamera_EnemyOutX  = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 3.980f;


			if (postCamera_EnemyOutX >= this.transform.localPosition.x && 
				postCamera_EnemyOutY >= this.transform.localPosition.y) {

				Destroy (this.gameObject);
				// Destroy takes effect at the end of the frame, so the loop is left explicitly.
				break;
			}



		}
	}


	#endregion


	#region 3_Start_Run

	/// <summary>
	/// On every grounded frame it relaunches with vy = sqrt(0.398 × 36) ≈ 3.78, which peaks near
	/// 3.78² / (2 × 36) ≈ 0.2 units. It then eases vx toward the target; on the ground at 60 fps
	/// the Lerp closes 20/60, about a third of the gap, each frame.
	/// </summary>
	void ItemStartRun(){



			if (_controller.isGrounded) {
				_velocity.y = Mathf.Sqrt (0.398f * -gravity);
			}

			var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
			_velocity.x = Mathf.Lerp (_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

			_velocity.y += gravity * Time.deltaTime;
			// The controller resolves collisions for this displacement, so reading its velocity
			// back keeps blocked motion from piling up in _velocity.
			_controller.move (_velocity * Time.deltaTime);

			_velocity = _controller.velocity;
		

	
	}


	/// <summary>
	/// Raises the object by 0.001 per resume until it reaches posY_StartRun. WaitForSeconds resumes
	/// at most once a frame, so the 0.2 climb takes at least 200 frames.
	/// </summary>
	IEnumerator Nam_MoveUp(){

		float posAdd 	= 0.001f;
		while (true) {

			yield return new WaitForSeconds (0.005f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x ,
				this.transform.localPosition.y + posAdd, 0f);

			if (this.transform.localPosition.y >= posY_StartRun) {
				break;
			}

		}

	}

	#endregion






}

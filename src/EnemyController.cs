/*
 * Drives one enemy whose kind is chosen by typeEnemy. It stays idle until the camera's right
 * marker comes near. From then on, each frame it moves through a CharacterController2D, and it
 * turns at ledges or bricks using two linecasts just ahead of its box. Hits arrive from outside
 * through EnemyDie_TriggerHead (knocked off with physics) or EnemyDie (per-type death, or the
 * Enemy2 shell cycle). All of these share the enemyDie flag: while it is set Update does nothing,
 * and DestroyWhenOut also sets it when the enemy falls behind the camera. Enemy4 instead hovers
 * and fires on coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class EnemyController : MonoBehaviour {

	/// <summary>
	/// EnemyStartRun moves only Enemy1, Enemy2 and Enemy3, so Enemy4 moves only through its hover
	/// coroutines.
	/// </summary>
	public TypeEnemy typeEnemy;
	/// <summary>
	/// Turns on the ledge probe in Update; the brick probe runs for every enemy that has started.
	/// </summary>
	public bool enemyCanDoiHuong;

	//1_Controller--------------------------------
	[HideInInspector]
	public float normalizedHorizontalSpeed      ;
	private CharacterController2D _controller;
	private tk2dSpriteAnimator _animator         ;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity                    ;

	public float gravity    = -25f                           ;
	public float runSpeed   = 6.8f                         ;
	public float groundDamping      = 20f; 			// how fast do we change direction? higher means faster
	public float inAirDamping       = 5f;


	//2_Other--------------------------------------
	private float postCamera_StartRun;
	private float postCamera_EnemyOutX;
	private float postCamera_EnemyOutY;

	/// <summary>
	/// Set once the camera first comes within reach and not cleared afterwards.
	/// </summary>
	private bool startRun;

	/// <summary>
	/// While true, Update skips all movement and probes. Enemy2 also uses it to mark a stopped
	/// shell.
	/// </summary>
	public bool enemyDie                     ;
	public float  numScoreEnemyDie           ;


	/// <summary>
	/// True only while an Enemy2 shell is kicked; it lets OnTriggerEnter2D kill other enemies the
	/// shell touches.
	/// </summary>
	private bool enemyRuaRunning             ;
	private bool enemyRuaIsVer2              ;


	//3_Enemy4---------------------------------
	public int posEnemy3FlyMax             ;
	/// <summary>
	/// The Enemy4 hover turns down at or above this local y, and up at or below posEnemy4Min.
	/// </summary>
	public float posEnemy4Max                  ;
	public float posEnemy4Min                  ;

	/// <summary>
	/// Enemy4 fires only while its local y lies between posEnemyShootMin and posEnemyShootMax,
	/// inclusive.
	/// </summary>
	public float posEnemyShootMin              ;
	public float posEnemyShootMax              ;

	//4_Doi Huong------------------------------------
	public LayerMask groundMask                    ;
	private BoxCollider2D box2d                 ;
	public LayerMask groundMaskBrick               ;

	//5_enemy Rua-------------------------------------
	public bool enemyRuaReady                = true;

	//9_enemy4 ,enemy2 new-------------------------------
	bool enemy4Up                            = true;




	// 10- Next time doi huong new
	float revert                             = 0.380f;
	float revertBrick                        = 0.560f;





	#region 1_Controller


	void Awake(){


		box2d                               = GetComponent<BoxCollider2D>();



		postCamera_StartRun   = MainScene.Instance.postRightCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x + 0.58f;


		_animator                           = GetComponent<tk2dSpriteAnimator>();

		_controller                         = GetComponent<CharacterController2D>();  
		_controller.onControllerCollidedEvent               += onControllerCollider;

		_controller.onTriggerEnterEvent     += onTriggerEnterEvent;
		_controller.onTriggerExitEvent      += onTriggerExitEvent;

		normalizedHorizontalSpeed =  -.12f;
		StartCoroutine ("DestroyWhenOut");

		// Enemy4 starts hovering and shooting from Awake, without waiting for the camera gate in
		// Update.
		if (typeEnemy == TypeEnemy.Enemy4) {
			StartCoroutine ("Enemy4_MoveUp");
			StartCoroutine ("Enemy4_StartShoot");
		} 



	}
	void start(){
	}

	void onControllerCollider( RaycastHit2D hit ){
		if( hit.normal.y == 1f ){
			return;
		}



	}

	void onTriggerEnterEvent( Collider2D col )
	{
	
	}

	void onTriggerExitEvent( Collider2D col )
	{
	
	}
		


	#endregion


	#region 2_Other



	/// <summary>
	/// A brick it enters records this enemy through its Brick_Item_Controller. Any enemy touched by
	/// a kicked Enemy2 shell is killed by a head hit, with the death sound.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag ("Brick")) {
			col.gameObject.GetComponent<Brick_Item_Controller> ().enemyOnBrick = this.gameObject;

		}
		else if (col.CompareTag ("Enemy") || col.CompareTag("Enemy2"))
		{
			if (typeEnemy == TypeEnemy.Enemy2 && enemyRuaRunning)
			{
				TCore.SoundManager.EnemyDie ();
				col.GetComponent<EnemyController> ().EnemyDie_TriggerHead ();

			}
		}



	}
	void OnTriggerExit2D(Collider2D col) {


		// Clears the entry only if the brick still points at this enemy, so leaving does not erase
		// a different enemy registered later.
		if (col.CompareTag ("Brick") && col.gameObject.GetComponent<Brick_Item_Controller> ().enemyOnBrick == this.gameObject) {

			col.gameObject.GetComponent<Brick_Item_Controller> ().enemyOnBrick = null;
		}



	}

	void Update(){

		if (!enemyDie) {


			// The wake line lies 1.88 past the camera's right marker. It is recomputed every frame
			// until the enemy is at or left of it.
			if (!startRun) {

				postCamera_StartRun   = MainScene.Instance.postRightCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x + 1.88f;

				if (postCamera_StartRun >= this.transform.localPosition.x) {

					EnemyStartRun ();
					startRun = true;
				}

			} else {

				// Movement runs before the probes, so turns use the position after this frame's
				// move.
				EnemyStartRun ();

				if (enemyCanDoiHuong) {
					
					// Casts 0.28 down from the pivot at the front probe. Finding no groundMask
					// collider means a drop ahead, so the enemy turns around.
					RaycastHit2D raycastHit 	= Physics2D.Linecast ( 
						new Vector3( this.transform.position.x - box2d.size.x*revert , this.transform.position.y ) , new Vector3( this.transform.position.x -  box2d.size.x*revert , this.transform.position.y - 0.280f), groundMask ) ;

					if (raycastHit.collider == null) {

						normalizedHorizontalSpeed = -normalizedHorizontalSpeed;

						this.transform.localScale =  
							new Vector3 ( -this.transform.localScale.x , this.transform.localScale.y , this.transform.localScale.z );

						revertBrick *= -1;
						revert *= -1;
					}
				}


				// Casts upward from 0.28 below to 0.1 above the pivot at the front, and any
				// groundMaskBrick hit counts as a wall. It uses revertBrick as already flipped by
				// the ledge test in the same frame.
				RaycastHit2D raycastHit2 	= Physics2D.Linecast ( 
					new Vector3( this.transform.position.x - box2d.size.x*revertBrick , this.transform.position.y - 0.280f ) , new Vector3( this.transform.position.x - box2d.size.x*revertBrick , this.transform.position.y + 0.1f), groundMaskBrick ) ;

				if ( raycastHit2.collider != null  )
					{

						normalizedHorizontalSpeed = -normalizedHorizontalSpeed;

						this.transform.localScale =  
							new Vector3 ( -this.transform.localScale.x , this.transform.localScale.y , this.transform.localScale.z );

						revertBrick *= -1;
						revert *= -1;
					}


			}



		}
	}

	IEnumerator DestroyWhenOut(){
		while (true) {


			yield return new WaitForSeconds (3.6f);
		

			postCamera_EnemyOutX  = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 4.380f;
			postCamera_EnemyOutY  = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;

			if (postCamera_EnemyOutX >= this.transform.localPosition.x || postCamera_EnemyOutY >=  this.transform.localPosition.y ) {

				enemyDie = true;
				break;
			}
		}

	}


	#endregion


	#region 3_Start_Run

	/// <summary>
	/// Enemy3 jumps again on every landing with vy = sqrt(h × 25), where h is a random whole number
	/// from 2 to posEnemy3FlyMax - 1. For example, h = 4 gives 10 and a rise of about 10² / 50 = 2
	/// units. Enemy1 and Enemy2 zero vy on the ground so gravity does not pile up while walking.
	/// Both branches ease vx toward normalizedHorizontalSpeed × runSpeed and read the controller's
	/// resolved velocity back.
	/// </summary>
	void EnemyStartRun(){



		if (typeEnemy == TypeEnemy.Enemy3) {
			if (_controller.isGrounded) {

				int randomPosHight      = Random.Range (2, posEnemy3FlyMax);
				_velocity.y = Mathf.Sqrt (randomPosHight * -gravity);
			}

			var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
			_velocity.x = Mathf.Lerp (_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

			_velocity.y += gravity * Time.deltaTime;
			_controller.move (_velocity * Time.deltaTime);

			_velocity = _controller.velocity;
		

		}
		else if (typeEnemy == TypeEnemy.Enemy1 || typeEnemy == TypeEnemy.Enemy2) {
			if (_controller.isGrounded) {
				_velocity.y = 0.00f;
			}

			var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
			_velocity.x = Mathf.Lerp (_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

			_velocity.y += gravity * Time.deltaTime;
			_controller.move (_velocity * Time.deltaTime);

			_velocity = _controller.velocity;
		
		}



	}

	/// <summary>
	/// The 1.1 s delay lets the die animation or knock-off fall play out before removal.
	/// </summary>
	IEnumerator EnemyStartDestroy(){
		yield return new WaitForSeconds (1.1f);

		Destroy (this.gameObject);
	}


	#endregion


	#region 4_Die


	/// <summary>
	/// Awards 100, 200 or 300 depending on type. It then turns the enemy into a falling prop: hit
	/// boxes off, drawn at sorting order 5, controller removed, and the Rigidbody2D made dynamic
	/// with an upward velocity, a push and a spin. The object is destroyed 1.1 s later. This path
	/// skips the Enemy2 shell cycle.
	/// </summary>
	public void EnemyDie_TriggerHead(){

		enemyDie = true;

		if (typeEnemy == TypeEnemy.Enemy1) {
			
			MainScene.Instance.InstanceTextScore (100 , transform.position);

		} else if (typeEnemy == TypeEnemy.Enemy2) {
			
			MainScene.Instance.InstanceTextScore (200 , transform.position);

		} else if (typeEnemy == TypeEnemy.Enemy3) {
			
			MainScene.Instance.InstanceTextScore (300 , transform.position);
			_animator.Play ("Enemy3_Die");


		} else if (typeEnemy == TypeEnemy.Enemy4) {
			
			MainScene.Instance.InstanceTextScore (300 , transform.position);
			_animator.Play ("Enemy4_Die");
			StopCoroutine ("Enemy4_MoveUp");
			StopCoroutine ("Enemy4_MoveDown");


		}


		_controller.platformMask = int.MinValue;

		this.transform.GetChild (0).gameObject.SetActive (false);
		this.GetComponent<BoxCollider2D>().enabled = false;

		this.GetComponent<tk2dSprite> ().SortingOrder = 5;

		Destroy (_controller);

		this.GetComponent<Rigidbody2D> ().isKinematic = false;
		this.GetComponent<Rigidbody2D> ().gravityScale = 1.000f;
		this.GetComponent<Rigidbody2D> ().AddForce(new Vector2 (15.000f, 26.000f ) , ForceMode2D.Force);
		// Velocity is set directly after AddForce; the force is still applied in the next physics
		// step on top of this velocity.
		this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0.000f, 1.000f );
		this.GetComponent<Rigidbody2D> ().AddTorque(-126.000f , ForceMode2D.Force);


		StartCoroutine ("EnemyStartDestroy");
	}



	/// <summary>
	/// Dispatches by type; enemy2Left only matters for Enemy2, where it picks the kick direction.
	/// </summary>
	public void EnemyDie(bool enemy2Left){
		if (typeEnemy == TypeEnemy.Enemy1) {
			
			Enemy1Die ();
		} else if (typeEnemy == TypeEnemy.Enemy2) {
			Enemy2Die ( enemy2Left );
		} else if (typeEnemy == TypeEnemy.Enemy3) {
			Enemy3Die ();
		} else if (typeEnemy == TypeEnemy.Enemy4) {
			Enemy4Die ();

		}

	}

	/// <summary>
	/// Turns off both hit boxes and sets enemyDie so Update stops moving the enemy before the
	/// animation and the delayed destroy.
	/// </summary>
	public void Enemy1Die(){
		TCore.SoundManager.EnemyDie ();
		this.GetComponent<BoxCollider2D> ().enabled = false;
		this.transform.GetChild (0).gameObject.SetActive (false);
		enemyDie = true;
		MainScene.Instance.InstanceTextScore (100 , transform.position);
		_animator.Play ( "enemy1_map1_die" );
		StartCoroutine ("EnemyStartDestroy");

	}


	public void Enemy3Die(){
		TCore.SoundManager.EnemyFly_Die ();
		this.GetComponent<BoxCollider2D> ().enabled = false;
		this.transform.GetChild (0).gameObject.SetActive (false);
		enemyDie = true;
		MainScene.Instance.InstanceTextScore (300 , transform.position);
		_animator.Play ( "Enemy3_Die" );
		StartCoroutine ("EnemyStartDestroy");

	}


	/// <summary>
	/// Each accepted hit moves the shell one step through a cycle. A live walker becomes a stopped
	/// shell: enemyDie is set, so Update leaves it still. A stopped shell is kicked: enemyDie is
	/// cleared so Update moves it again at runSpeed 32 (target 0.12 × 32 = 3.84), and
	/// enemyRuaRunning lets it kill enemies. A kicked shell has enemyDie false, so it stops again.
	/// The die animation replays on every call, including calls dropped by the enemyRuaReady gate.
	/// </summary>
	public void Enemy2Die(bool enemy2Left){


		_animator.Play ("enemy2_map1_die");

		if (enemyRuaReady) {
			enemyRuaReady = false;


			if (!enemyDie) {

				// Stopped shell: a bigger, lower hit box, which a pending kicked-shell change must not
				// shrink.
				StopCoroutine ("ChangeBoxCollider");
				this.transform.GetChild (0).GetComponent<BoxCollider2D> ().offset = new Vector2 (0, -0.100f );
				this.transform.GetChild (0).GetComponent<BoxCollider2D>().size   = new Vector2 ( 0.48f , 0.48f);

				enemyDie = true; 
				enemyRuaRunning = false;

				enemyRuaIsVer2 = true;


			} else if (enemyDie) {

				// After 0.31 s the child hit box shrinks to a thin strip on top.
				StartCoroutine ("ChangeBoxCollider");
		

				enemyDie = false;
				enemyRuaRunning = true;
				runSpeed = 32f;


				// enemy2Left true forces a negative speed and false a positive one. The sprite and
				// probes flip only when the sign is wrong, so an already correct direction is left
				// alone.
				if (enemy2Left) {
					if (normalizedHorizontalSpeed > 0f) {
						normalizedHorizontalSpeed = -normalizedHorizontalSpeed ;

						this.transform.localScale =  
							new Vector3 ( -this.transform.localScale.x , this.transform.localScale.y , this.transform.localScale.z );

						revertBrick *= -1;
						revert *= -1;
					}

				} else {

					if (normalizedHorizontalSpeed < 0f) {
						normalizedHorizontalSpeed = -normalizedHorizontalSpeed ;

						this.transform.localScale =  
							new Vector3 ( -this.transform.localScale.x , this.transform.localScale.y , this.transform.localScale.z );

						revertBrick *= -1;
						revert *= -1;
					}

				}


		
			}


			// Runs for every accepted hit and reopens the gate 0.18 s later.
			StartCoroutine ("EnemyRuaReady");

		}

	}

	IEnumerator EnemyRuaReady(){
		yield return new WaitForSeconds (0.180f);
		enemyRuaReady = true;

	}

	IEnumerator ChangeBoxCollider(){
		yield return new WaitForSeconds (0.310f);

		this.transform.GetChild (0).GetComponent<BoxCollider2D> ().offset = new Vector2 (0, 0.128f );
		this.transform.GetChild (0).GetComponent<BoxCollider2D>().size   = new Vector2 ( 0.4f , 0.1f);

	}

	#endregion

	#region 5_Enemy4_Flying

	/// <summary>
	/// Each leg starts the other at its limit and then ends, so one hover leg runs at a time. With
	/// steps of 0.012, at most once a frame, a range of 1.2 takes at least 100 frames. Death stops
	/// both legs by name.
	/// </summary>
	IEnumerator Enemy4_MoveUp(){
		float posAdd = 0.012f;
		enemy4Up    = true;
		while (true) {
			
			yield return new WaitForSeconds (0.008f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x , 
				this.transform.localPosition.y + posAdd , 0f);

			if (this.transform.localPosition.y >= posEnemy4Max) {
				StartCoroutine ("Enemy4_MoveDown");
				break;
			}
		}
	}


	IEnumerator Enemy4_MoveDown(){
		enemy4Up    = false;
		float posAdd = 0.012f;
		while (true) {

			yield return new WaitForSeconds (0.008f);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x ,
				this.transform.localPosition.y - posAdd, 0f);

			if (this.transform.localPosition.y <= posEnemy4Min) {
				StartCoroutine ("Enemy4_MoveUp");
				break;
			}
		}
	}

	public void Enemy4Die(){
		this.GetComponent<BoxCollider2D> ().enabled = false;
		StopCoroutine ("Enemy4_MoveUp");
		StopCoroutine ("Enemy4_MoveDown");
		this.transform.GetChild (0).gameObject.SetActive (false);
		enemyDie = true;
		TCore.SoundManager.EnemyFly_Die ();
		MainScene.Instance.InstanceTextScore (300 , transform.position);
		_animator.Play ( "Enemy4_Die" );
		StartCoroutine ("EnemyStartDestroy");

	}


	/// <summary>
	/// Loops for the object's lifetime. The x test reads postCamera_StartRun as Update last stored
	/// it, and Update stops refreshing it once startRun is set.
	/// </summary>
	IEnumerator Enemy4_StartShoot(){

		while (true) {


			yield return new WaitForSeconds (2.200f);


			// Fires only while alive and in view, within the vertical shoot range and after the
			// camera has reached it.
			if (!enemyDie && this.transform.localPosition.y >= this.posEnemyShootMin) {
				if (this.transform.localPosition.y <= this.posEnemyShootMax) {
					if (postCamera_StartRun >= this.transform.localPosition.x) {

						StartCoroutine ("Enemy4_Shoot");
						_animator.Play ( "Enemy4_Shoot" );


						StartCoroutine ("Enemy4_AnimationFly");
					}
				}

			}
		}

	}

	/// <summary>
	/// Spawns the bullet after 0.26 s at 0.6 left of and 0.18 below the enemy's local position. The
	/// position is set while the bullet has no parent, and assigning the parent afterwards keeps
	/// that world position.
	/// </summary>
	IEnumerator Enemy4_Shoot(){
		yield return new WaitForSeconds (0.26f);
		// A flyer that died or went out of view since the shot began fires nothing.
		if (enemyDie) yield break;
		TCore.SoundManager.EnemyShoot();
		GameObject bullet_ins		 = ( GameObject ) Instantiate ( MainScene.Instance.bulletEnemy4 , Vector3.zero , Quaternion.identity );
		Transform bullet_ins_trans  = bullet_ins.transform;
		if (enemy4Up == true) {
			bullet_ins_trans.localPosition  = new Vector3 (this.transform.localPosition.x - 0.6f,
				this.transform.localPosition.y - 0.18f, 0f);
		} else { 
			bullet_ins_trans.localPosition  = new Vector3 (this.transform.localPosition.x - 0.6f,
				this.transform.localPosition.y - 0.18f, 0f);
		}

		bullet_ins_trans.parent		 = MainScene.Instance.Ins_Obj_Parent.transform;

	}

	/// <summary>
	/// Switches back to the fly animation 0.526 s after the shot began.
	/// </summary>
	IEnumerator Enemy4_AnimationFly(){
		yield return new WaitForSeconds (0.526f);
		_animator.Play ("Enemy4_Fly");

	}


	#endregion


}

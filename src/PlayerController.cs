/*
 * Drives a platformer character from on-screen buttons or the arrow keys. Update reads the held
 * flags that the button handlers set, builds a velocity, moves it through CharacterController2D,
 * scrolls the camera forward and clamps the player at the camera's left edge. Each frame three
 * vertical linecasts around the feet test for enemies, and three above the head test for bricks.
 * OnTriggerEnter2D applies pickups and hazards by tag and changes the shared GameContex power
 * flags, and those flags pick the animations. Timed effects run as coroutines started by name, and
 * death or level end passes to PlayerDie or PlayerWin.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Signed run fraction: 0.66 right, -0.66 left, 0 idle. Update multiplies it by runSpeed for
	/// the target x velocity, e.g. 0.66 * 6 = 3.96 units per second.
	/// </summary>
	[HideInInspector]
	private float normalizedHorizontalSpeed;
	
	/// <summary>
	/// Must stay negative: jump speeds take the square root of a multiple of -gravity, and
	/// Mathf.Sqrt of a negative gives NaN. Update applies only 80% of it.
	/// </summary>
	public float gravity = -25f;
	public float runSpeed = 6f;
	/// <summary>
	/// Lerp rates toward the target x speed. At 60 fps, each grounded frame closes 2/60 ≈ 3.3% of
	/// the gap and each airborne frame closes 5/60 ≈ 8.3%.
	/// </summary>
	public float groundDamping = 2f;
	public float inAirDamping = 5f;
	/// <summary>
	/// Jump speed is sqrt(1.8 * jumpHeight * -gravity). With 2 and -25 that is sqrt(90) ≈ 9.49. The
	/// power-up and power-loss paths set it to 1.2, which gives sqrt(54) ≈ 7.35.
	/// </summary>
	public float jumpHeight = 2f;
	
	/// <summary>
	/// Awake replaces any Inspector value with the component on this GameObject. Death and both
	/// PlayerTrigger_Cong paths destroy it so the Rigidbody2D takes over.
	/// </summary>
	public CharacterController2D _controller;
	private tk2dSpriteAnimator _animator;
	private RaycastHit2D _lastControllerColliderHit;
	/// <summary>
	/// Carried between frames: Update builds it, moves, then overwrites it with the controller's
	/// resulting velocity, so a blocked axis reads zero next frame. Btn_PlayerJumpPress also writes
	/// y directly.
	/// </summary>
	public Vector3 _velocity;
	
	/// <summary>
	/// Smallest x the player may stand at: the marker's local x plus the camera's local x plus 0.1.
	/// It is recomputed whenever the camera advances.
	/// </summary>
	private float postLeftCamera_Cache;
	/// <summary>
	/// Fixed once in Awake. Falling below it sets playerDie unless isTriggerMatCong is set.
	/// </summary>
	private float postPlayer_DieY;
	/// <summary>
	/// True for one second after a hit that costs a power-up. While set, hazard triggers, enemy
	/// bodies and stomps have no effect.
	/// </summary>
	private bool baovePlayer;
	public bool playerDie;
	/// <summary>
	/// Fire cooldown: each shot clears it, and ReadyShootAgain sets it again 0.28 s later.
	/// </summary>
	private bool readyShootAgain = true;
	public GameObject bullet_Obj;
	
	/// <summary>
	/// Held-button flags that Update reads alongside the arrow keys. The onDown handlers set them
	/// and the matching onUp handlers clear them.
	/// </summary>
	private bool isLeft;
	private bool isRight;
	private bool isJump;
	private bool isShoot;
	/// <summary>
	/// isOkPressX2 arms the held-jump boost only for a press made on the ground. Release, hitting a
	/// brick from below or using the boost disarms it, and isJumpX2 stops a second boost in the
	/// same hold.
	/// </summary>
	private bool isJumpX2;
	public bool isOkPressX2;
	
	/// <summary>
	/// Counts onPressed callbacks during one hold. The boost can fire only on the twelfth, and
	/// release resets the count.
	/// </summary>
	private int timePressJump;
	
	/// <summary>
	/// Nothing in this class assigns it. When it is non-null, its MatCongController decides whether
	/// the right or down button starts a level exit.
	/// </summary>
	public GameObject matCongTrigger;
	/// <summary>
	/// Set by both PlayerTrigger_Cong paths so the fall-death check in Update stays off while the
	/// player moves out of view.
	/// </summary>
	private bool isTriggerMatCong;
	
	/// <summary>
	/// Shown only during the baovePlayer window.
	/// </summary>
	public GameObject shieldObj;
	
	/// <summary>
	/// Runs before Start, so the components are cached and the collision events are subscribed
	/// before any frame. MainScene.Instance must already exist.
	/// </summary>
	void Awake()
	{
		postPlayer_DieY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y - 0.5f ;
		_animator = gameObject.GetComponent<tk2dSpriteAnimator>();
		_controller = gameObject.GetComponent<CharacterController2D>();
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
	}
	
	// Use this for initialization
	void Start ()
	{
		postLeftCamera_Cache = MainScene.Instance.postLeftCamera.localPosition.x +
			MainScene.Instance.cameraObj.localPosition.x + 0.1f;
		// onDown handlers act or set flags and onUp handlers clear them. The jump button also
		// reports onPressed, which Btn_PlayerJumpPress counts toward the boost.
		MainScene.Instance.btn_PlayerLeft.onDown.AddListener(Btn_PlayerLeftDown);
		MainScene.Instance.btn_PlayerRight.onDown.AddListener(Btn_PlayerRightDown);
		MainScene.Instance.btn_PlayerJump.onDown.AddListener(Btn_PlayerJumpDown);
		MainScene.Instance.btn_PlayerDown.onDown.AddListener(Btn_PlayerDownDown);
		MainScene.Instance.btn_PlayerShoot.onDown.AddListener(Btn_PlayerShootDown);
		
		MainScene.Instance.btn_PlayerLeft.onUp.AddListener(Btn_PlayerLeftUp);
		MainScene.Instance.btn_PlayerRight.onUp.AddListener(Btn_PlayerRightUp);
		MainScene.Instance.btn_PlayerJump.onUp.AddListener(Btn_PlayerJumptUp);
		MainScene.Instance.btn_PlayerJump.onPressed.AddListener(Btn_PlayerJumpPress);
		MainScene.Instance.btn_PlayerDown.onUp.AddListener(Btn_PlayerDownUp);
		MainScene.Instance.btn_PlayerShoot.onUp.AddListener(Btn_PlayerShootUp);
	}
	
	void onControllerCollider( RaycastHit2D hit )
	{
		if (hit.normal.y == 1f)
		{
			return;
		}
	}
	
	void onTriggerEnterEvent( Collider2D col )
	{
	}
	
	void onTriggerExitEvent( Collider2D col )
	{
	}
	
	/// <summary>
	/// Branches on the other collider's tag. Each pickup branch plays a sound, shows 1000 score at
	/// the pickup, switches animation, destroys the pickup and parents a new effectAnItem to the
	/// player at zero local offset.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Nam_Phongto")
		{
			TCore.SoundManager.ToSupper();
			GameContex.isSupperMario = true;
			MainScene.Instance.InstanceTextScore (1000, col.transform.position);
			_animator.Play ("player_supper_idle");
			jumpHeight = 1.2f;
			Destroy(col.gameObject);
			
			GameObject _effect = (GameObject) Instantiate (MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
			var _pos_Effect = _effect.transform;
			_pos_Effect.parent = this.transform;
			_pos_Effect.localPosition = Vector3.zero;
		}
		else if(col.tag == "Hoa")
		{
			// A second power-up taken while already big grants shooting instead, and jumpHeight is
			// left unchanged.
			if(GameContex.isSupperMario)
			{
				TCore.SoundManager.Trigger_Item();
				GameContex.isShooting = true;
				MainScene.Instance.InstanceTextScore (1000, col.transform.position);
				_animator.Play ("bullet_idle");
			}
			else
			{
				TCore.SoundManager.ToSupper();
				GameContex.isSupperMario = true;
				MainScene.Instance.InstanceTextScore (1000, col.transform.position);
				_animator.Play ("player_supper_idle");
				jumpHeight = 1.2f;
			}
			
			Destroy(col.gameObject);
			
			GameObject _effect = (GameObject) Instantiate (MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
			var _pos_Effect = _effect.transform;
			_pos_Effect.parent = this.transform;
			_pos_Effect.localPosition = Vector3.zero;
		}
		else if(col.tag == "Sao")
		{
			TCore.SoundManager.Trigger_Item();
			GameContex.isShield = true;
			MainScene.Instance.InstanceTextScore (1000, col.transform.position);
			_animator.Play ("star_idle");
			Destroy(col.gameObject);
			// Coroutines here are started by name. Renaming a method breaks its StartCoroutine
			// string without a compile error. A second star restarts the shield's timers.
			StopCoroutine("RemoveShieldStar");
			StopCoroutine("ShieldStar_ToFalse");
			StartCoroutine("RemoveShieldStar");
			
			GameObject _effect = (GameObject) Instantiate (MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
			var _pos_Effect = _effect.transform;
			_pos_Effect.parent = this.transform;
			_pos_Effect.localPosition = Vector3.zero;
		}
		else if(col.tag == "CotCo")
		{
			// The flag object is looked up by a name built from the level, e.g. level 3 finds
			// "LaCoLevel3". The win sequence then locks input.
			GameObject _lacoObj = GameObject.Find("LaCoLevel" + GameContex.curLevel);
			var _cotCoController = _lacoObj.GetComponent<CotCoControler>();
			_cotCoController.LaCo_MoveDown();
			StartCoroutine("PlayerWin");
			GameContex.nextLevel = GameContex.curLevel + 1;
		}
		else if(col.tag == "HoaAnThit" || col.tag == "BulletEnemy")
		{
			// Ignored during the post-hit window. With the star shield active the player is
			// unharmed; otherwise the hit costs the power-up or the life.
			if(!baovePlayer)
			{
				if(GameContex.isShield)
				{
					// Only the plant dies; an enemy bullet has no EnemyHoaController.
					var controller = col.gameObject.GetComponent<EnemyHoaController>();
					if(controller != null) controller.EnemyHoa_Die();
				}
				else
				{
					// Any hit removes shooting first. A big player then shrinks and gets one
					// second of protection, and a small player dies.
					GameContex.isShooting = false;
					if(GameContex.isSupperMario)
					{
						_animator.Play ("player_mini_idle");
						GameContex.isSupperMario = false;
						TCore.SoundManager.ToSmall();
						jumpHeight = 1.2f;
						
						baovePlayer = true;
						shieldObj.SetActive(true);
						StartCoroutine("Finish_BaoVe");
					}
					else
					{
						// The body is handed to physics: the collider is disabled so it falls
						// through the level, the controller is destroyed, and the Rigidbody2D
						// becomes dynamic and is flung up and right with a spin. Update then takes
						// its playerDie branch.
						GetComponent<BoxCollider2D>().enabled = false;
						GetComponent<tk2dSprite>().SortingOrder = 5;
						
						playerDie = true;
						Destroy(_controller);
						GetComponent<Rigidbody2D>().isKinematic = false;
						GetComponent<Rigidbody2D>().gravityScale = 1;
						GetComponent<Rigidbody2D>().AddForce(new Vector2(5, 6));
						GetComponent<Rigidbody2D>().velocity = new Vector2(1, 3);
						GetComponent<Rigidbody2D>().AddTorque (-26);
					}
				}
			}
		}
	}

	/// <summary>
	/// Ends the protection window one second after the hit and hides shieldObj.
	/// </summary>
	private IEnumerator Finish_BaoVe()
	{
		yield return new WaitForSeconds (1);
		shieldObj.SetActive(false);
		baovePlayer = false;
	}
	
	void Update ()
	{
		if (!playerDie)
		{
			// Clears leftover downward speed on landing so gravity does not build up while
			// standing.
			if( _controller.isGrounded ) _velocity.y = 0;
			// Right wins when both directions are held. Facing follows the sign of localScale.x,
			// which flips only when it points the wrong way.
			if(Input.GetKey(KeyCode.RightArrow) || isRight)
			{
				normalizedHorizontalSpeed = 0.66f;
				if(transform.localScale.x < 0f)transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				if (_controller.isGrounded)
				{
					// Animation priority is star shield, then shooting, then big, then small. The
					// run animation only changes on the ground, so jump poses hold in the air.
					if(GameContex.isShield)
					{
						_animator.Play("star_run");
					}
					else if(GameContex.isShooting)
					{
						_animator.Play("bullet_run");
					}
					else if(GameContex.isSupperMario)
					{
						_animator.Play("player_supper_run");
					}
					else
					{
						_animator.Play("player_mini_run");
					}
					
				}
			}
			else if(Input.GetKey(KeyCode.LeftArrow) || isLeft)
			{
				normalizedHorizontalSpeed = -0.66f;
				
				if(transform.localScale.x > 0f)transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				if (_controller.isGrounded)
				{
					if(GameContex.isShield)
					{
						_animator.Play("star_run");
					}
					else if(GameContex.isShooting)
					{
						_animator.Play("bullet_run");
					}
					else if(GameContex.isSupperMario)
					{
						_animator.Play("player_supper_run");
					}
					else
					{
						_animator.Play("player_mini_run");
					}
				}
			}
			else
			{
				// Holding shoot with no direction leaves normalizedHorizontalSpeed at its last
				// value, so x velocity keeps easing toward the previous run speed.
				if(isShoot)
				{
					_animator.Play("bullet_shoot");
				}
				else
				{
					normalizedHorizontalSpeed = 0;
					if (_controller.isGrounded)
					{
						if(GameContex.isShield)
						{
							_animator.Play("star_idle");
						}
						else if(GameContex.isShooting)
						{
							_animator.Play("bullet_idle");
						}
						else if(GameContex.isSupperMario)
						{
							_animator.Play("player_supper_idle");
						}
						else
						{
							_animator.Play("player_mini_idle");
						}
					}
				}
			}
			
			// Both inputs need the ground. A button press made in the air stays pending in isJump
			// and fires on landing if the button is still held.
			if( _controller.isGrounded && Input.GetKeyDown( KeyCode.UpArrow ) ||  _controller.isGrounded && isJump)
			{
				_velocity.y = Mathf.Sqrt(1.8f * jumpHeight * -gravity );
				if(GameContex.isShield)
				{
					_animator.Play("star_jump");
				}
				else if(GameContex.isShooting)
				{
					_animator.Play("bullet_jump");
				}
				else if(GameContex.isSupperMario)
				{
					_animator.Play("player_supper_jump");
				}
				else
				{
					_animator.Play("player_mini_jump");
				}
				
				isJump = false;
			}
			var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; //  how fast do we change direction?
			// Frame-rate scaled lerp. Starting from rest on the ground at dt 1/60 toward 3.96, the
			// first frame adds 3.96 * 0.033 ≈ 0.13.
			_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );
			// Only 80% of gravity is applied: -20 units/s² with the default -25.
			_velocity.y += gravity*0.8f * Time.deltaTime;
			
			// On the ground y is just the small gravity step. Tripling it and setting
			// ignoreOneWayPlatformsThisFrame lets the player drop through one-way platforms.
			if( _controller.isGrounded && Input.GetKey( KeyCode.DownArrow ) )
			{
				_velocity.y *= 3f;
				_controller.ignoreOneWayPlatformsThisFrame = true;
			}
			_controller.move( _velocity * Time.deltaTime );

			// The camera only follows forward. Once the player passes camera x while not moving
			// left, camera x snaps to player x and the left limit moves with it, so the player
			// cannot walk back off screen.
			if(normalizedHorizontalSpeed >=0)
			{
				if(gameObject.transform.localPosition.x >= MainScene.Instance.cameraObj.localPosition.x)
				{
					MainScene.Instance.cameraObj.localPosition = new Vector3(gameObject.transform.localPosition.x,MainScene.Instance.cameraObj.localPosition.y,-10);
					postLeftCamera_Cache = MainScene.Instance.postLeftCamera.localPosition.x +
						MainScene.Instance.cameraObj.localPosition.x + 0.1f;
				}
			}
			if(gameObject.transform.localPosition.x < postLeftCamera_Cache)
			{
				gameObject.transform.localPosition = new Vector3(postLeftCamera_Cache, gameObject.transform.localPosition.y, 0);
			}
			_velocity = _controller.velocity;
			if(transform.localPosition.y < postPlayer_DieY && !isTriggerMatCong)
			{
				playerDie = true;
			}
			
			//Check trigger Player cham_enemy
			for(var j = -1; j<2; j++)
			{
				// Three rays at x offsets -0.138, 0 and +0.138 run from 0.11 above to 0.45 below
				// the pivot against the enemy mask. Each ray is handled on its own, so one frame
				// can act on several hits.
				RaycastHit2D _contactEnemy = Physics2D.Linecast(new Vector2(transform.position.x + (0.138f*j), transform.position.y + (0.11f)),
				                                                new Vector2(transform.position.x + (0.138f*j), transform.position.y + (-0.45f)), MainScene.Instance.layerEnemy);
				if(_contactEnemy && _contactEnemy.collider != null)
				{
					// A layer 14 "head_enemy" hit finds its EnemyController on the parent. It
					// counts only while the player is airborne or the enemy is already dead.
					if(_contactEnemy.collider.transform.gameObject.layer == 14 && _contactEnemy.collider.transform.gameObject.tag == "head_enemy")
					{
						var _enemyHead = _contactEnemy.collider.transform.parent.GetComponent<EnemyController>();
						if( (!_controller.isGrounded && !_enemyHead.enemyDie) ||
						   (_enemyHead.enemyDie == true))
						{
							if(!GameContex.isShield && !baovePlayer)
							{
								// Stomp bounce is sqrt(0.28 * jumpHeight * -gravity). With 1.2 and
								// -25 that is sqrt(8.4) ≈ 2.9, and the move is applied at once in
								// this frame.
								_velocity.y = Mathf.Sqrt(0.28f * jumpHeight * -gravity );
								_controller.move( _velocity * Time.deltaTime );
								if(!playerDie)
								{
									// Passes the facing to EnemyDie as a bool, true when the
									// player faces left.
									if(transform.localScale.x < 0f)
									{
										_enemyHead.EnemyDie(true);
									}
									else
									{
										_enemyHead.EnemyDie(false);
									}
								}
							}
						}
					}
					else if(_contactEnemy.collider.transform.gameObject.layer == 11)
					{
						// Body contact follows the same rules as the hazard trigger, except that
						// under the star shield the enemy dies through EnemyDie_TriggerHead.
						if(_contactEnemy.collider.transform.gameObject.tag == "Enemy" ||
						   _contactEnemy.collider.transform.gameObject.tag == "Enemy2")
						{
							var _enemyBody = _contactEnemy.collider.transform.gameObject.GetComponent<EnemyController>();
							if(!baovePlayer && !_enemyBody.enemyDie)
							{
								if(GameContex.isShield)
								{
									_enemyBody.EnemyDie_TriggerHead();
								}
								else
								{
									GameContex.isShooting = false;
									if(GameContex.isSupperMario)
									{
										_animator.Play ("player_mini_idle");
										TCore.SoundManager.ToSmall();
										GameContex.isSupperMario = false;
										jumpHeight = 1.2f;
										
										baovePlayer = true;
										shieldObj.SetActive(true);
										StartCoroutine("Finish_BaoVe");
									}
									else if(!_enemyBody.enemyDie)
									{
										playerDie = true;
										GetComponent<BoxCollider2D>().enabled = false;
										GetComponent<tk2dSprite>().SortingOrder = 5;
										Destroy(_controller);
										GetComponent<Rigidbody2D>().isKinematic = false;
										GetComponent<Rigidbody2D>().gravityScale = 1;
										GetComponent<Rigidbody2D>().AddForce(new Vector2(5, 6));
										GetComponent<Rigidbody2D>().velocity = new Vector2(1, 3);
										GetComponent<Rigidbody2D>().AddTorque (-26);
									}
								}
							}
						}
					}
				}
			}
			
			
			//Check trigger Player_Brick
			for(var j = -1; j<2; j++)
			{
				// The centre head ray starts 0.316 above the pivot and the side rays 0.256 above
				// it. All three end 0.1 above the pivot, at x offsets of ±0.1398, against
				// mask_HeadTrigger.
				float posY_RayStart = j == 0 ? 0.316f : 0.256f;
				RaycastHit2D _contactBrick = Physics2D.Linecast(new Vector3(transform.position.x + (0.1398f*j), transform.position.y + (posY_RayStart)),
				                                                new Vector3(transform.position.x + (0.1398f*j), transform.position.y + (0.1f)), MainScene.Instance.mask_HeadTrigger);
				if(_contactBrick.collider != null && _contactBrick.collider.transform.gameObject.tag == "Brick")
				{
					// Touching a brick from below cancels any pending boost.
					isOkPressX2 = false;
					// MainScene.readyHead is a shared lock that reopens after 0.38 s, so one bump
					// triggers a brick once even if several rays hit it or contact lasts several
					// frames.
					if(MainScene.Instance.readyHead)
					{
						_contactBrick.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().TriggerHead();
						// Checked after TriggerHead: while het_item is false, the enemyOnBrick and
						// namOnBrick objects resting on the brick are also affected.
						if(!_contactBrick.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().het_item)
						{
							if(_contactBrick.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick != null)
							{
								_contactBrick.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick.GetComponent<EnemyController>().EnemyDie_TriggerHead();
							}
							if(_contactBrick.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick != null)
							{
								_contactBrick.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick.GetComponent<Item_Nam_Controller>().Change_normalizedHorizontalSpeed();
							}
						}
						
						MainScene.Instance.readyHead = false;
						StartCoroutine("ReadyHead");
					}
				}
			}
		}
		else
		{
			// While dead, every frame replays the die animation and starts PlayerDie. Only the
			// first run passes PlayerDie's isStopClick check.
			_animator.Play ("player_mini_die");
			
			StartCoroutine("PlayerDie");
		}
	}
	
	private IEnumerator ReadyHead()
	{
		yield return new WaitForSeconds(0.38f);
		MainScene.Instance.readyHead = true;
	}
	
	private IEnumerator RemoveShieldStar()
	{
		// Star power lasts 15 s. The animation then falls back by priority, while
		// ShieldStar_ToFalse keeps isShield true one second longer.
		yield return new WaitForSeconds(15);
		StartCoroutine("ShieldStar_ToFalse");
		if(GameContex.isShooting)
		{
			_animator.Play("bullet_idle");
		}
		else if(GameContex.isSupperMario)
		{
			_animator.Play ("player_supper_idle");
		}
		else
		{
			_animator.Play ("player_mini_idle");
		}
	}
	
	private IEnumerator ShieldStar_ToFalse()
	{
		yield return new WaitForSeconds(1);
		GameContex.isShield = false;
	}
	
	//############################
	//Function UI Events
	public void Btn_PlayerLeftDown()
	{
		// Death, a win or a level exit sets isStopClick, which blocks new presses, but the release
		// handlers still clear their flags.
		if(!MainScene.Instance.isStopClick)
		{
			isLeft = true;
			TCore.SoundManager.PlayClickButton();
		}
	}
	public void Btn_PlayerLeftUp()
	{
		isLeft = false;
	}
	public void Btn_PlayerRightDown()
	{
		if(!MainScene.Instance.isStopClick)
		{
			TCore.SoundManager.PlayClickButton();
			isRight = true;
			// Pressing right while a horizontal exit is armed starts that exit, stores its
			// numLevelNext and locks input.
			if(matCongTrigger != null && matCongTrigger.GetComponent<MatCongController>().isNgang)
			{
				PlayerTrigger_CongNgang();
				GameContex.nextLevel = matCongTrigger.GetComponent<MatCongController>().numLevelNext;
				MainScene.Instance.isStopClick = true;
			}
			
		}
	}
	public void Btn_PlayerRightUp()
	{
		isRight = false;
	}
	public void Btn_PlayerDownDown()
	{
		if(!MainScene.Instance.isStopClick)
		{
			TCore.SoundManager.PlayClickButton();
			// Same as the right button, but for an exit whose isDoc is set.
			if(matCongTrigger != null && matCongTrigger.GetComponent<MatCongController>().isDoc)
			{
				PlayerTrigger_CongDoc();
				GameContex.nextLevel = matCongTrigger.GetComponent<MatCongController>().numLevelNext;
				MainScene.Instance.isStopClick = true;
			}
		}
	}
	public void Btn_PlayerDownUp()
	{
		// The down button holds no flag: only its press acts, in a vertical pipe.
	}
	public void Btn_PlayerJumpDown()
	{
		if(!MainScene.Instance.isStopClick)
		{
			// Only a press made on the ground arms the held-jump boost.
			if(_controller.isGrounded)
			{
				isOkPressX2 = true;
			}
			isJump = true;
			TCore.SoundManager.Jump();
		}
		
	}
	
	public void Btn_PlayerJumpPress()
	{
		// Counts even while input is locked.
		timePressJump++;
		if(!MainScene.Instance.isStopClick)
		{
			if(timePressJump == 12 && !isJumpX2)
			{
				if(isOkPressX2)
				{
					// Sets y speed to sqrt(2.1383998 * 25) ≈ 7.31 with the default gravity, minus
					// one frame of gravity. It replaces the current y speed rather than adding to
					// it.
					_velocity.y = Mathf.Sqrt(2.1383998f * -gravity );
					_velocity.y += gravity*0.8f * Time.deltaTime;
					isJumpX2 = true;
					isOkPressX2 = false;
					TCore.SoundManager.BigJump();
				}
			}
		}
	}
	public void Btn_PlayerJumptUp()
	{
		// Releasing the jump button resets all boost state so the next hold starts counting from
		// zero.
		isOkPressX2 = false;
		isJump = false;
		isJumpX2 = false;
		timePressJump = 0;
	}
	
	public void Btn_PlayerShootDown()
	{
		
		// Needs input unlocked, shooting power and an elapsed cooldown.
		if(!MainScene.Instance.isStopClick && GameContex.isShooting && readyShootAgain)
		{
			GameObject _bullet = (GameObject) Instantiate (bullet_Obj, Vector3.zero, Quaternion.identity);
			var _bulletPos = _bullet.transform;
			TCore.SoundManager.PlayerShoot();
			isShoot = true;
			// The bullet spawns 0.2 ahead in the facing direction and 0.16 below, moving at ±0.68.
			// localPosition is set before the bullet has a parent, so it acts as a world position
			// that reparenting keeps.
			if(transform.localScale.x < 0f)
			{
				_bullet.GetComponent<BulletPlayer_Controller>().normalizedHorizontalSpeed = -0.68f;
				_bulletPos.localPosition = 
					new Vector3 (this.transform.localPosition.x - 0.2f, this.transform.localPosition.y - 0.16f,0);
			}
			else
			{
				_bullet.GetComponent<BulletPlayer_Controller>().normalizedHorizontalSpeed = 0.68f;
				_bulletPos.localPosition = 
					new Vector3 (this.transform.localPosition.x + 0.2f, this.transform.localPosition.y - 0.16f,0);
			}
			
			_bulletPos.parent = MainScene.Instance.Ins_Obj_Parent.transform;
			readyShootAgain = false;
			StartCoroutine("ReadyShootAgain");
		}
	}
	
	private IEnumerator ReadyShootAgain()
	{
		yield return new WaitForSeconds(0.28f);
		readyShootAgain = true;
	}
	
	public void Btn_PlayerShootUp()
	{
		isShoot = false;
	}
	
	/// <summary>
	/// Repeat starts do nothing once isStopClick is set. The first run costs a life and clears the
	/// power flags. When lives drop below zero, e.g. 0 to -1, the run resets to level 1 with 8
	/// lives, and the Ready scene loads 1.6 s later.
	/// </summary>
	private IEnumerator PlayerDie()
	{
		if(!MainScene.Instance.isStopClick)
		{
			MainScene.Instance.isStopClick = true;
			StartCoroutine("ShowBigBannerAdmod");
			GameContex.numLifes --;
			GameContex.isSupperMario = false;
			GameContex.isShooting = false;
			GameContex.isShield = false;
			Debug.LogError ("GameContex.numLifes " + GameContex.numLifes);
			if(GameContex.numLifes < 0)
			{
				TCore.SoundManager.GameOver();
				GameContex.curLevel = 1;
				GameContex.numCoin = 0;
				GameContex.numScore = 0;
				GameContex.numLifes = 8;
			}
			else
			{
				TCore.SoundManager.PlayerDie();
			}
			yield return new WaitForSeconds(1.6f);
			Application.LoadLevel("Ready");
		}
	}
	
	
	/// <summary>
	/// Runs 0.6 s into the death sequence and shows the banner only when numTime is 180 or less.
	/// </summary>
	private IEnumerator ShowBigBannerAdmod()
	{
		yield return new WaitForSeconds(0.6f);
		if(MainScene.Instance.numTime <= 180)
		{
			ShowAdmob.Instance.ShowBigBanner();
		}
	}
	
	/// <summary>
	/// Locks input, shows the win effect, and opens popupWin 1.6 s later.
	/// </summary>
	private IEnumerator PlayerWin()
	{
		MainScene.Instance.isStopClick = true;
		MainScene.Instance.effectWinObj.SetActive(true);
		yield return new WaitForSeconds(1.6f);
		MainScene.Instance.popupWin.SetActive(true);
		
	}
	
	/// <summary>
	/// Disables the collider and controller, makes the Rigidbody2D dynamic with gravity, sets
	/// sorting order 0, then starts the slide and the win sequence together.
	/// </summary>
	public void PlayerTrigger_CongNgang()
	{
		isTriggerMatCong = true;
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<tk2dSprite>().SortingOrder = 0;
		Destroy(_controller);
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().gravityScale = 1;
		
		StartCoroutine("Player_MoveCongNgang");
		StartCoroutine("PlayerWin");
	}
	
	
	private IEnumerator Player_MoveCongNgang()
	{
		// Moves 0.022 per step until 1 unit right of the start, about 46 steps. At most one step
		// runs per frame, whatever the 0.008 s wait.
		float posAdd = 0.022f;
		float posAddMax = this.transform.localPosition.x + 1f;
		
		while(true)
		{
			yield return new WaitForSeconds(0.008f);
			transform.localPosition = 
				new Vector3(transform.localPosition.x + posAdd, transform.localPosition.y, 0);
			
			if(transform.localPosition.x >= posAddMax)
			{
				break;
			}
		}
		
	}
	
	public void PlayerTrigger_CongDoc()
	{
		isTriggerMatCong = true;
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<tk2dSprite>().SortingOrder = 0;
		Destroy(_controller);
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().gravityScale = 1;
		
		StartCoroutine("Player_MoveCongDoc");
		StartCoroutine("PlayerWin");
	}
	
	
	private IEnumerator Player_MoveCongDoc()
	{
		float posAdd = 0.022f;
		// Same stepping as Player_MoveCongNgang, but it sinks until 1 unit below the start.
		float posAddMax = this.transform.localPosition.y - 1f;
		
		while(true)
		{
			yield return new WaitForSeconds(0.008f);
			transform.localPosition = 
				new Vector3(transform.localPosition.x, transform.localPosition.y - posAdd, 0);
			if(transform.localPosition.y <= posAddMax)
			{
				break;
			}
		}
	}
}

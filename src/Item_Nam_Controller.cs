/*
 * A spawned item that first rises slowly in place and then moves sideways under gravity through a
 * CharacterController2D. Awake starts three coroutines: Nam_MoveUp climbs the object and sets
 * startRun, DestroyWhenOut polls against the camera, and ReadyTriggerHead sets readyTriggerHead
 * after a delay. Once startRun is set, Update drives ItemStartRun every frame. The horizontal
 * direction lives in normalizedHorizontalSpeed; a "DoiHuong" trigger or
 * Change_normalizedHorizontalSpeed flips its sign. While overlapping a "Brick", the item stores
 * itself in that brick's namOnBrick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class Item_Nam_Controller : MonoBehaviour
{

	[HideInInspector]
	public float normalizedHorizontalSpeed;

	private CharacterController2D _controller;

	public float gravity = -25f;
	public float runSpeed = 6f;
	public float groundDamping = 20f;
	public float inAirDamping = 5f;

	RaycastHit2D _lastControllerColliderHit;
	Vector3 _velocity;

	private float postCamera_EnemyOutX;
	private float postCamera_EnemyOutY;

	bool startRun;
	bool readyTriggerHead;

	void Awake()
	{
		// The Y limit for destruction is captured once here, so later vertical camera moves do not
		// change it, while the X limit is recomputed on every check.
		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;
		// Target height for the climb, 0.56 above the spawn height; Nam_MoveUp stops and starts
		// running once it is reached.
		posY_StartRun = transform.localPosition.y + 0.56f;
		_controller = GetComponent<CharacterController2D>();

		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
		// Multiplied by runSpeed in ItemStartRun, 0.12 × 6 gives a target horizontal velocity of
		// 0.72 units per second; the sign sets the direction.
		normalizedHorizontalSpeed = 0.12f;
		StartCoroutine("DestroyWhenOut");
		StartCoroutine("Nam_MoveUp");
		StartCoroutine("ReadyTriggerHead");
	}

	void start()
	{

	}

	#region Event Listeners

	void onControllerCollider(RaycastHit2D hit)
	{
		// bail out on plain old ground hits cause they arent very interesting
		if (hit.normal.y == 1f)
			return;
	}


	void onTriggerEnterEvent(Collider2D col)
	{
	}

	void onTriggerExitEvent(Collider2D col)
	{
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("DoiHuong"))
		{
			normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
		}
		else if (col.CompareTag("Brick"))
		{
			col.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick = this.gameObject;
		}
	}

	public void Change_normalizedHorizontalSpeed()
	{
		normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
	}

	void OnTriggerExit2D(Collider2D col)
	{
		// The reference is cleared only while it still points at this object, so another item that
		// entered the same brick meanwhile keeps its claim.
		if (col.CompareTag("Brick") && col.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick == this.gameObject)
		{
			col.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick = null;
		}
	}

	#endregion
	void Update()
	{
		if (startRun)
		{
			ItemStartRun();
		}
	}

	IEnumerator ReadyTriggerHead()
	{
		yield return new WaitForSeconds(1.16f);
		readyTriggerHead = true;
	}

	IEnumerator DestroyWhenOut()
	{
		while (true)
		{
			yield return new WaitForSeconds(3.6f);
			// Checked every 3.6 seconds: the item is destroyed only when it is both left of the
			// left camera post minus 3.98 and at or below the Y captured in Awake.
			postCamera_EnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 3.98f;
			if ((postCamera_EnemyOutX >= transform.localPosition.x) && (postCamera_EnemyOutY >= transform.localPosition.y))
			{
				Destroy(gameObject);
				break;
			}

		}
	}

	private void ItemStartRun()
	{

		if (_controller.isGrounded)
		{
			// Zeroing vertical speed on the ground stops gravity from building up while the item
			// slides along a surface.
			_velocity.y = 0f;
		}

		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping;
		// With a 0.02 s frame on the ground, t = 0.02 × 20 = 0.4, so starting from rest the first
		// frame reaches 0.4 × 0.72 ≈ 0.29.
		_velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
		_velocity.y += gravity * Time.deltaTime;
		_controller.move(_velocity * Time.deltaTime);

		// grab our current _velocity to use as a base for all calculations
		_velocity = _controller.velocity;

	}

	float posY_StartRun;
	IEnumerator Nam_MoveUp()
	{
		float posAdd = 0.010f;
		while (true)
		{
			// At 0.010 per step, the 0.56 rise takes at least 56 steps, so physics movement
			// starts only after the climb ends.
			yield return new WaitForSeconds(0.005f);
			// Z is forced to 0 on each step.
			transform.localPosition = new Vector3(transform.localPosition.x,
				transform.localPosition.y + posAdd, 0);
			if (transform.localPosition.y >= posY_StartRun)
			{
				startRun = true;
				break;
			}
		}
	}


}

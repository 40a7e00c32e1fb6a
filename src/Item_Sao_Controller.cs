/*
 * A bouncing variant of the same rise-then-run item. Awake captures the camera Y limit and the
 * rise target, then starts Sao_MoveUp and DestroyWhenOut. Sao_MoveUp raises the object in tiny
 * steps and sets startRun; from then on, Update calls ItemStartRun each frame. That method
 * relaunches the item upward whenever it touches ground, which gives a steady hop. A "DoiHuong"
 * trigger reverses the horizontal direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class Item_Sao_Controller : MonoBehaviour
{
	[HideInInspector]
	float normalizedHorizontalSpeed;
	CharacterController2D _controller;
	RaycastHit2D _lastControllerColliderHit;
	Vector3 _velocity;

	public float gravity = -36f;
	public float runSpeed = 8.8f;
	public float groundDamping = 20f;
	public float inAirDamping = 5f;

	float postCamera_EnemyOutX;
	float postCamera_EnemyOutY;

	bool startRun;
	void Awake()
	{
		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;
		// Rise target is 0.2 above spawn; at 0.001 per step with at least 0.005 s between steps,
		// the climb takes at least 200 steps, about one second.
		posY_StartRun = transform.localPosition.y + 0.2f;
		_controller = GetComponent<CharacterController2D>();
		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;

		// Target horizontal velocity is 0.22 × 8.8 = 1.936 units per second.
		normalizedHorizontalSpeed = 0.22f;
		StartCoroutine("DestroyWhenOut");
		StartCoroutine("Sao_MoveUp");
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
			normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
	}
	#endregion
	void Update()
	{
		if (startRun)
		{
			ItemStartRun();
		}
	}

	IEnumerator DestroyWhenOut()
	{
		while (true)
		{
			yield return new WaitForSeconds(3.6f);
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
			// Each ground contact sets an upward speed of sqrt(1.2 × 36) ≈ 6.57, and with gravity
			// 36 that peaks near v²/(2g) = 43.2/72 = 0.6 units per hop.
			_velocity.y = Mathf.Sqrt(1.2f * -gravity);
		}

		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping;
		// Damping is 20 on the ground and 5 in the air, so the item reaches its target speed
		// faster while grounded.
		_velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
		_velocity.y += gravity * Time.deltaTime;
		_controller.move(_velocity * Time.deltaTime);

		// grab our current _velocity to use as a base for all calculations
		_velocity = _controller.velocity;
	}

	IEnumerator Sao_MoveUp()
	{
		float posAdd = 0.001f;
		while (true)
		{
			yield return new WaitForSeconds(0.005f);
			transform.localPosition = new Vector3(transform.localPosition.x,
				transform.localPosition.y + posAdd, 0);
			if (transform.localPosition.y >= posY_StartRun)
			{
				startRun = true;
				break;
			}
		}
	}
	float posY_StartRun;

}

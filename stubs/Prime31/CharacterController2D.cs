// Stand-in for Prime31's CharacterController2D: moves its object's box along x, then along y,
// stopping flush at the solid boxes of platformMask. There are no one-way platforms here.
using System;
using UnityEngine;

namespace Prime31
{
	public class CharacterController2D : MonoBehaviour
	{
		public LayerMask platformMask;
		public Vector3 velocity;
		public bool ignoreOneWayPlatformsThisFrame;
		public bool isGrounded { get; private set; }

		public event Action<RaycastHit2D> onControllerCollidedEvent;
		public event Action<Collider2D> onTriggerEnterEvent;
		public event Action<Collider2D> onTriggerExitEvent;

		void OnTriggerEnter2D(Collider2D col)
		{
			if (onTriggerEnterEvent != null) onTriggerEnterEvent(col);
		}

		void OnTriggerExit2D(Collider2D col)
		{
			if (onTriggerExitEvent != null) onTriggerExitEvent(col);
		}

		public void move(Vector3 deltaMovement)
		{
			ignoreOneWayPlatformsThisFrame = false;
			var box = GetComponent<BoxCollider2D>();
			Vector3 start = transform.position;
			float dx = Sweep(box, 0, deltaMovement.x);
			transform.position = transform.position + new Vector3(dx, 0, 0);
			float dy = Sweep(box, 1, deltaMovement.y);
			transform.position = transform.position + new Vector3(0, dy, 0);
			isGrounded = deltaMovement.y < 0 && dy > deltaMovement.y;
			if (Time.deltaTime > 0) velocity = (transform.position - start) / Time.deltaTime;
		}

		// How far the box may go along one axis before it would enter a solid box ahead of it.
		float Sweep(BoxCollider2D box, int axis, float d)
		{
			if (d == 0) return 0;
			const float eps = 0.0001f;
			Vector2 min = box.min, max = box.max;
			BoxCollider2D hit = null;
			foreach (var other in Host.Boxes())
			{
				if (other.isTrigger || (platformMask & (1 << other.gameObject.layer)) == 0 || Mine(other)) continue;
				Vector2 omin = other.min, omax = other.max;
				bool across = axis == 0 ? omin.y < max.y - eps && omax.y > min.y + eps : omin.x < max.x - eps && omax.x > min.x + eps;
				if (!across) continue;
				float gap = d > 0 ? (axis == 0 ? omin.x - max.x : omin.y - max.y) : (axis == 0 ? omax.x - min.x : omax.y - min.y);
				if (d > 0 ? gap >= -eps && gap < d : gap <= eps && gap > d)
				{
					d = d > 0 ? Math.Max(gap, 0) : Math.Min(gap, 0);
					hit = other;
				}
			}
			if (hit != null && onControllerCollidedEvent != null)
			{
				Vector2 normal = axis == 0 ? new Vector2(d > 0 ? -1 : 1, 0) : new Vector2(0, d > 0 ? -1 : 1);
				onControllerCollidedEvent(new RaycastHit2D { collider = hit, normal = normal });
			}
			return d;
		}

		bool Mine(BoxCollider2D other)
		{
			for (var t = other.transform; t != null; t = t.parent)
			{
				if (t == transform) return true;
			}
			return false;
		}
	}
}

// Stand-in for the game engine's 2D physics (UnityEngine): boxes, bodies and line casts.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal Vector2 min { get { Vector2 c = (Vector2)go.transform.position + offset; return c - size / 2; } }
		internal Vector2 max { get { Vector2 c = (Vector2)go.transform.position + offset; return c + size / 2; } }
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1;
		public Vector2 velocity;
		public float angularVelocity;

		// Mass 1; a force acts for one physics step of 0.02 s.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			// Unlike Unity, which does not apply forces to a kinematic body, this stub changes
			// velocity even when isKinematic is set.
			velocity = velocity + force * (mode == ForceMode2D.Force ? 0.02f : 1f);
		}

		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
			angularVelocity += torque * (mode == ForceMode2D.Force ? 0.02f : 1f);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float fraction;
		public float distance;

		public Transform transform { get { return collider == null ? null : collider.transform; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		// The nearest enabled box in the mask that the segment meets; a box holding the start is hit at 0.
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			var best = new RaycastHit2D();
			float bestT = 2;
			Vector2 d = end - start;
			foreach (var box in Host.Boxes())
			{
				if ((layerMask & (1 << box.go.layer)) == 0) continue;
				Vector2 min = box.min, max = box.max, normal = Vector2.zero;
				float t0 = 0, t1 = 1;
				bool miss = false;
				for (int axis = 0; axis < 2 && !miss; axis++)
				{
					float s = axis == 0 ? start.x : start.y, dd = axis == 0 ? d.x : d.y;
					float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
					if (Math.Abs(dd) < 1e-7f)
					{
						miss = s < lo || s > hi;
						continue;
					}
					float ta = (lo - s) / dd, tb = (hi - s) / dd;
					if (ta > tb) { float k = ta; ta = tb; tb = k; }
					if (ta > t0)
					{
						t0 = ta;
						normal = axis == 0 ? new Vector2(-Math.Sign(dd), 0) : new Vector2(0, -Math.Sign(dd));
					}
					if (tb < t1) t1 = tb;
					miss = t0 > t1;
				}
				if (miss || t0 >= bestT) continue;
				bestT = t0;
				float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y);
				best = new RaycastHit2D { collider = box, point = start + d * t0, normal = normal, fraction = t0, distance = length * t0 };
			}
			return best;
		}
	}
}

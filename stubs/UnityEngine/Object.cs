// Stand-in for the game engine (UnityEngine): the base object, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		public string name;

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		// A destroyed object counts as null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object o)
		{
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public static void Destroy(Object o)
		{
			if (!IsNull(o)) Host.doomed.Add(o);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Clone((GameObject)original, position);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Host.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components)
				{
					if (c is T t && !c.destroyed) return t;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		void Check()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		public GameObject gameObject { get { Check(); return go; } }
		public Transform transform { get { Check(); return go.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public bool CompareTag(string t)
		{
			return gameObject.tag == t;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Host.Routine> routines = new List<Host.Routine>();
		internal bool awoken, started;

		public void StartCoroutine(string methodName)
		{
			var m = Host.Method(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return;
			}
			Host.Run(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Host.Run(this, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var r in routines)
			{
				if (r.name == methodName) r.done = true;
			}
			routines.RemoveAll(r => r.done);
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

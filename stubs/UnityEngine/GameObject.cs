// Stand-in for the game engine (UnityEngine): game objects and their transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool prefab;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Host.objects.Add(this);
			Host.changed = true;
		}

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy
		{
			get { return active && !prefab && (transform.parent == null || transform.parent.go.activeInHierarchy); }
		}

		// HOST: the example builds its scenes with this.
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.go = this;
			components.Add(c);
			Host.changed = true;
			if (c is MonoBehaviour mb && activeInHierarchy) Host.Wake(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
			{
				if (c is T t && !c.destroyed) return t;
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.changed = true;
			if (value) Host.Wake(this);
			else Host.Sleep(this);
		}

		public static GameObject Find(string name)
		{
			foreach (var go in Host.objects)
			{
				if (go.name == name && !go.destroyed && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		// Rotation and scale take no part: the world position is the parent's plus the local one.
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				Host.changed = true;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}
}

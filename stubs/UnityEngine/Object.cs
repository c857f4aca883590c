// Stands in for the Unity engine: objects, game objects, components, script life and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		// destroyed: gone, compares equal to null; destroyPending: Destroy was called this frame.
		internal bool destroyed;
		internal bool destroyPending;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Only the reference counts here, so a destroyed object does not Equals null; in Unity it
		/// does, as with ==.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }

		// Takes effect at the end of the frame: until then the object still works.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyPending) return;
			obj.destroyPending = true;
			Engine.destroyQueue.Add(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Copy(original, true, position, rotation);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Copy(original, false, Vector3.zero, Quaternion.identity);
		}

		// Components of the given type on active scene objects, in creation order.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			if (type == typeof(GameObject)) {
				foreach (GameObject go in Engine.objects)
					if (go.Live) found.Add(go);
			} else {
				foreach (Component c in Engine.components)
					if (!c.destroyed && c.go.Live && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isAsset;
		string tagName = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Engine.objects.Add(this);
			if (withTransform) Attach(new Transform());
		}

		// Active, in the scene (not a registered prefab) and not destroyed.
		internal bool Live { get { return activeSelf && !isAsset && !destroyed; } }

		public Transform transform { get { return (Transform)components[0]; } }
		/// <summary>
		/// Any string is taken as a tag here; Unity throws when setting a tag that is not defined
		/// in the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool CompareTag(string tag) { return tagName == tag; }

		// Unity 3: the flag is the object's own; it does not switch the children.
		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf == value) return;
				activeSelf = value;
				// Activation here only runs a pending Awake; Unity also sends OnEnable when an
				// object is activated and OnDisable when it is deactivated.
				if (value) Engine.Activated(this);
			}
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Born(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		// This object first, then its children depth first; only active objects.
		public Component GetComponentInChildren(Type type)
		{
			if (activeSelf) {
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in transform.children) {
				Component c = child.go.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			// Whole names only; Unity's Find also takes a path such as parent/child.
			foreach (GameObject go in Engine.objects)
				if (go.Live && go.name == name) return go;
			return null;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return (Renderer)go.GetComponent(typeof(Renderer)); } }
		public Collider collider { get { return (Collider)go.GetComponent(typeof(Collider)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)go.GetComponent(typeof(Rigidbody)); } }
		public GUIText guiText { get { return (GUIText)go.GetComponent(typeof(GUIText)); } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }

		// Instantiate: take over the original's state; map turns originals inside the tree into copies.
		internal virtual void CopyFrom(Component original, Dictionary<Object, Object> map) { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		/// <summary>
		/// Only a flag in this stub; Unity sends OnEnable or OnDisable to a script when this
		/// changes.
		/// </summary>
		public bool enabled { get { return on; } set { on = value; } }

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			on = ((Behaviour)original).on;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, pendingAwake;

		// Runs the routine to its first yield now, then on later frames (see Engine.Step).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity refuses to start a coroutine on an inactive object and logs an error; this
			// stub runs it to its first yield anyway.
			var co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		// Every field of the script's own classes, public and private.
		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			// Every instance field is copied, unserialized ones too, and a List or other non-array
			// reference stays shared; Unity's Instantiate copies only serialized fields, giving
			// serialized Lists their own copies.
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(this, Cloner.Remap(f.GetValue(original), map));
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal int frame;
		internal float resumeAt = float.MinValue;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
	}

	// Resumes the coroutine once that much scaled time has passed.
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	static class Cloner
	{
		internal static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject root = original as GameObject ?? ((Component)original).go;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject rootCopy = CopyTree(root.transform, null, map, pairs);
			rootCopy.name = root.name + "(Clone)";
			Transform t = rootCopy.transform;
			t.localPosition = place ? position : root.transform.position;
			t.localRotation = place ? rotation : root.transform.rotation;
			// Engine parts first, so that scripts' references to materials find their copies.
			foreach (var p in pairs)
				if (!(p.Key is MonoBehaviour)) p.Value.CopyFrom(p.Key, map);
			foreach (var p in pairs)
				if (p.Key is MonoBehaviour) p.Value.CopyFrom(p.Key, map);
			foreach (var p in pairs)
				Engine.Born(p.Value);
			return map[original];
		}

		static GameObject CopyTree(Transform original, Transform parentCopy, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = original.go;
			var copy = new GameObject(go.name, false);
			copy.tag = go.tag;
			copy.activeSelf = go.activeSelf;
			map[go] = copy;
			foreach (Component c in go.components) {
				if (c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			Transform t = copy.transform;
			t.localPosition = original.localPosition;
			t.localRotation = original.localRotation;
			t.localScale = original.localScale;
			if (parentCopy != null) {
				t.parentT = parentCopy;
				parentCopy.children.Add(t);
			}
			foreach (Transform child in original.children)
				CopyTree(child, t, map, pairs);
			return copy;
		}

		internal static object Remap(object value, Dictionary<Object, Object> map)
		{
			var o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			var array = value as Array;
			if (array != null && array.Rank == 1) {
				var copy = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}

// Stands in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// only what the game calls, behaving as Unity does where the game depends on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent here never adds the required component, whereas
		/// Unity adds it automatically.
		/// </summary>
		public RequireComponent (Type type) { }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsDead { get { return destroyed; } }

		// A destroyed object equals null and is false, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.IsDead;
			bool bNull = (object)b == null || b.IsDead;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return o != null; }

		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object obj) { Engine.Destroy (obj); }

		public static void DontDestroyOnLoad (Object target)
		{
			// Given a child object, this marks the root of its tree as kept; Unity applies
			// DontDestroyOnLoad only to root objects and warns for others.
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static Object Instantiate (Object original)
		{
			Transform t = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
			return Engine.Clone (original, t.position, t.rotation);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone (original, position, rotation);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (GameObject go in Engine.all)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T) return (T)(object)c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true;
		internal bool kept;
		Transform ownTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			ownTransform = new Transform ();
			Attach (ownTransform);
			Engine.all.Add (this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag (string t) { return tag == t; }

		internal void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
		}

		public void SetActive (bool value)
		{
			if (active == value) return;
			List<GameObject> tree = Subtree ();
			List<bool> before = tree.Select (g => g.activeInHierarchy).ToList ();
			active = value;
			for (int i = 0; i < tree.Count; i++) {
				bool now = tree [i].activeInHierarchy;
				if (now && !before [i]) Engine.Activate (tree [i]);
				else if (!now && before [i]) Engine.Deactivate (tree [i]);
			}
		}

		internal List<GameObject> Subtree ()
		{
			List<GameObject> list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list [i].transform.children)
					list.Add (child.gameObject);
			return list;
		}

		public T AddComponent<T> () where T : Component
		{
			T c = (T)Activator.CreateInstance (typeof (T), true);
			Attach (c);
			if (activeInHierarchy && !Engine.loading) Engine.Wake (this);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T && !c.removed) return (T)(object)c;
			return default (T);
		}

		public T GetComponentInChildren<T> ()
		{
			foreach (GameObject g in Subtree ())
				if (g == this || g.activeInHierarchy) {
					T c = g.GetComponent<T> ();
					if (c != null) return c;
				}
			return default (T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = new List<T> ();
			foreach (GameObject g in Subtree ())
				if (g == this || g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T && !c.removed) found.Add ((T)(object)c);
			return found.ToArray ();
		}

		/// <summary>
		/// Inactive objects are searched too, unlike Unity, whose argument-free
		/// GetComponentInParent returns components on active objects only.
		/// </summary>
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null) return c;
			}
			return default (T);
		}

		// Find and the tag searches see active objects only.
		public static GameObject Find (string name)
		{
			// A name containing '/' is compared whole against each name here, while Unity reads it
			// as a hierarchy path.
			return Engine.all.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			// A tag that is not defined simply gives null in this stub, unlike Unity, which
			// throws.
			return Engine.all.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.all.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool removed, awoken, started;

		internal override bool IsDead { get { return removed || owner == null || owner.destroyed; } }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public bool CompareTag (string t) { return owner.tag == t; }
		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T> (); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		// Setting it calls OnEnable or OnDisable on an active object, as in Unity.
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner == null || !awoken || !owner.activeInHierarchy) return;
				if (this is MonoBehaviour) Engine.Call ((MonoBehaviour)this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartRoutine (this, routine, null); }

		public Coroutine StartCoroutine (string methodName)
		{
			MethodInfo m = Engine.FindMethod (GetType (), methodName);
			return Engine.StartRoutine (this, (IEnumerator)m.Invoke (this, null), methodName);
		}

		public void StopCoroutine (string methodName) { Engine.StopRoutines (this, methodName); }
		public void StopAllCoroutines () { Engine.StopRoutines (this, null); }

		public void Invoke (string methodName, float time) { Engine.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (i => i.owner == (object)this && i.method == methodName); }
		public void CancelInvoke () { Engine.invokes.RemoveAll (i => i.owner == (object)this); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add (this);
			// Only position and rotation are kept. localScale is left as it was, so a scaled
			// parent changes the child's world scale, whereas Unity also adjusts the scale.
			if (worldPositionStays) {
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 q = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (s.x != 0 ? q.x / s.x : 0, s.y != 0 ? q.y / s.y : 0, s.z != 0 ? q.z / s.z : 0);
		}

		// A direct child by name, inactive ones too.
		public Transform FindChild (string childName) { return children.FirstOrDefault (c => c.name == childName); }
	}
}

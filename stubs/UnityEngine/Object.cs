// A stand-in for the Unity engine (not the engine): the object model, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		[NonSerialized] string objectName;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool IsGone { get { return destroyed; } }

		// A destroyed object compares equal to null, as the engine's objects do.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.IsGone, bNull = b is null || b.IsGone;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsGone; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object {
			// Only a GameObject can be passed here, because the cast throws for a component. Unity
			// clones a component together with its object.
			return (T)(Object)Engine.Clone((GameObject)(Object)original);
		}
		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) {
			((target as Component)?.gameObject ?? (GameObject)target).keepOnLoad = true;
		}
		public static Object[] FindObjectsOfType(Type type) {
			return Engine.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelf = true, keepOnLoad, prefab;
		public int layer;

		public GameObject(string name) {
			this.name = name;
			Add(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		internal bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool InScene { get { return !destroyed && !transform.root.gameObject.prefab; } }

		/// <summary>
		/// Only the flag changes here. No OnEnable, OnDisable or first-time Awake is sent, as Unity
		/// would send.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

		internal Component Add(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if(InScene && activeInHierarchy) {
				Engine.Send(c, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() {
			return Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
		internal IEnumerable<GameObject> Hierarchy() {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Hierarchy()));
		}

		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal int born = Engine.frame;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		internal override bool IsGone { get { return destroyed || owner.destroyed; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public class MonoBehaviour : Component {
		[NonSerialized] internal bool started;
	}

	// World position = parent's world position + parent's world scale times localPosition; no rotation.
	public class Transform : Component {
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		/// <summary>
		/// This is a plain field here, so setting it turns nothing. In Unity, right is read from
		/// and written to the rotation.
		/// </summary>
		public Vector3 right = Vector3.right;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}
		internal void SetParent(Transform value) {
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}
		internal Transform root { get { return parentTransform is null ? this : parentTransform.root; } }
		internal Vector3 lossyScale { get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set {
				if(parentTransform is null) {
					localPosition = value;
				} else {
					Vector3 scale = parentTransform.lossyScale, offset = value - parentTransform.position;
					localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
				}
			}
		}

		/// <summary>
		/// This matches a direct child's name only. Unity also walks a path such as "a/b" down the
		/// hierarchy.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
	}
}

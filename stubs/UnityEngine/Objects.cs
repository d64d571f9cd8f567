// Stand-in for the Unity engine: Object, GameObject, Component, Transform, MonoBehaviour, AudioSource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get => objectName;
			set => objectName = value;
		}

		public HideFlags hideFlags { get; set; }

		/// <summary>False for null and for destroyed objects.</summary>
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>Destroys at once: a GameObject goes inactive with its components and children.</summary>
		public static void Destroy(Object o)
		{
			if (o is null || o.destroyed) return;
			o.destroyed = true;
			if (o is GameObject g) {
				g.active = false;
				GameObject.live.Remove(g);
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Transform child in g.transform.children) Destroy(child.gameObject);
			}
		}

		public static void DontDestroyOnLoad(Object o) { }
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		/// <summary>Every GameObject not yet destroyed, in creation order (for the host).</summary>
		public static IReadOnlyList<GameObject> all => live;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			attach(transform);
			live.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (!destroyed) active = value;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			return c;
		}

		void attach(Component c)
		{
			c.gameObject = this;
			c.transform = transform;
			components.Add(c);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get; internal set; }

		public override string name
		{
			get => gameObject?.name;
			set => gameObject.name = value;
		}
	}

	/// <summary>Holds the values written; no world-space hierarchy.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get; private set; }
		public Transform root => parent == null ? this : parent.root;
		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>Runs the first step now; Coroutines.Step runs the rest, one step a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.start(this, routine);
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	/// <summary>Coroutine runner; the host calls Step once a frame.</summary>
	public static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			if (advance(c)) running.Add(c);
			return c;
		}

		/// <summary>Advances every live coroutine by one step.</summary>
		public static void Step()
		{
			foreach (Coroutine c in running.ToArray()) {
				if (!advance(c)) running.Remove(c);
			}
		}

		/// <summary>
		/// Runs until the next yield, a yielded WWW holding it until done; false once finished,
		/// failed or its object destroyed.
		/// </summary>
		static bool advance(Coroutine c)
		{
			if (!c.owner) return false;
			if (c.routine.Current is WWW www && !www.isDone) return true;
			try {
				return c.routine.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine("Coroutine stopped: " + e);
				return false;
			}
		}
	}

	public sealed class AudioSource : Component
	{
		/// <summary>Plays by this source.</summary>
		public int playCount;

		public float pitch { get; set; } = 1;
		public float volume { get; set; } = 1;
		public bool mute { get; set; }

		public void Play()
		{
			if (mute) return;
			playCount++;
		}
	}
}

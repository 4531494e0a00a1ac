// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutines. GameObjects hold components; Destroy is deferred to the end of the frame
// (Engine), and destroyed objects compare equal to null.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Object
	{
		string objectName;
		internal bool destroyed;

		internal virtual bool Dead
		{
			get { return destroyed; }
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static void Destroy(Object obj)
		{
			if (obj)
				Engine.DestroyLater(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		/// <summary>Copies a GameObject with its components and children (Unity's clone; references between
		/// the copied components are not remapped).</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be cloned here, so a Component original fails this cast; Unity
			// instead copies that component's GameObject and returns the copied component.
			GameObject copy = ((GameObject)original).Clone(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				// Inactive GameObjects and their components are still returned here; Unity's
				// FindObjectsOfType leaves out objects that are not active.
				if (go.Dead)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (!c.Dead && type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.Dead;
			bool bNull = (object)b == null || b.Dead;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return (object)obj != null && !obj.Dead;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		Transform ownTransform;

		public bool activeSelf { get; private set; } = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			ownTransform = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		/// <summary>Active itself and all its parents (Unity's activeInHierarchy).</summary>
		internal bool Active
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.Active); }
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.Dead && go.Active && go.name == name)
					return go;
			return null;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			// Awake runs at once even on an inactive GameObject; Unity holds it back until the
			// object becomes active.
			Engine.Invoke(c, "Awake", new object[0]);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>(GetComponents<T>());
			// Inactive children are searched too; Unity's GetComponentsInChildren<T>() skips them
			// unless includeInactive is true.
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public void SetActive(bool value)
		{
			if (destroyed)
				throw new UnityException("The GameObject " + name + " has been destroyed but is still used");
			activeSelf = value;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			object[] args = value == null ? new object[0] : new object[] { value };
			bool found = false;
			foreach (Component c in components.ToArray())
				found |= Engine.Invoke(c, methodName, args);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.layer = layer;
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			if (parent != null)
				copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component cc = c.Copy();
				cc.owner = copy;
				cc.started = false;
				// Copied components get no Awake call here, while Unity runs Awake on the active
				// components of an instantiated object.
				copy.components.Add(cc);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool started;

		internal override bool Dead
		{
			get { return destroyed || owner == null || owner.destroyed; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return owner.GetComponentsInChildren<T>();
		}

		internal Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.MoveNext();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines)
				if (co.owner == this)
					co.done = true;
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running coroutine and what it waits for: a frame (null), WaitForSeconds or
	/// WaitForEndOfFrame.</summary>
	public class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal float resumeAt;
		internal bool atEndOfFrame;
		internal int yieldedFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>Runs the routine to its next wait.</summary>
		internal void MoveNext()
		{
			yieldedFrame = Engine.frameCount;
			if (owner.Dead)
			{
				done = true;
				return;
			}
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e);
				done = true;
				return;
			}
			object current = routine.Current;
			resumeAt = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0;
			atEndOfFrame = current is WaitForEndOfFrame;
		}
	}
}

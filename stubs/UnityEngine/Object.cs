// Stand-in for the Unity engine (not the engine itself): scene objects, components and behaviours,
// with only the members that the game's scripts, the other stand-ins and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Clones the whole hierarchy, with its components' field values, at the scene's root.
		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component component ? component.gameObject : (GameObject)original;
			GameObject clone = Clone(source, null);
			clone.name = source.name + "(Clone)";
			Engine.Wake(clone);
			return original is Component ? clone.GetComponent(original.GetType()) : clone;
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			foreach (Component part in source.components.Skip(1))
			{
				Component added = copy.Add(part.GetType());
				for (Type type = part.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(added, field.GetValue(part));
			}
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, copy.transform);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			GameObject gone = (GameObject)obj;
			gone.transform.parent = null;
			foreach (GameObject part in gone.Tree().ToList())
			{
				part.destroyed = true;
				Engine.objects.Remove(part);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Add(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T added = (T)Add(typeof(T));
			Engine.Wake(this);
			return added;
		}

		internal Component Add(Type type)
		{
			Component added = (Component)Activator.CreateInstance(type);
			added.gameObject = this;
			components.Add(added);
			return added;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		// Components of this object and its descendants, active objects only.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject below in child.gameObject.Tree())
					yield return below;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SendMessage(string methodName, object value = null) { Send(methodName, value, true); }

		// Calls the method, public or private, on every component that has it.
		internal void Send(string methodName, object value, bool required)
		{
			bool received = false;
			foreach (Component component in components.ToList())
				received |= Engine.Call(component, methodName, value);
			if (!received && required)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public bool CompareTag(string tag) { return gameObject.tag == tag; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Calls the method after a delay of scaled time.
		public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(due => due.target == this && due.method == methodName); }
	}

	// Position only: no rotation, and scale does not apply to children.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Setting it keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform Find(string name) { return children.FirstOrDefault(child => child.gameObject.name == name); }
	}
}

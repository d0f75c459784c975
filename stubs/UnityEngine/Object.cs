// Stands in for Unity: the objects, components and behaviours that Block Fall's scripts are made of.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int count;
		internal readonly int id = ++count;
		internal bool destroyed;
		public string name;

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return id;
		}

		/// <summary>
		/// Unlike Unity, which accepts any Object, this stub casts to GameObject, so other
		/// originals throw. Components are shallow copies, so array fields stay shared with the
		/// original, where Unity gives the clone new ones.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject from = (GameObject)original;
			GameObject copy = new GameObject(from.name + "(Clone)");
			copy.tag = from.tag;
			copy.transform.localScale = from.transform.localScale;
			copy.transform.position = position;
			foreach(Component c in from.components)
			{
				if(!(c is Transform)) copy.components.Add(c.copyTo(copy));
			}
			foreach(Component c in copy.components.ToArray()) Engine.awake(c);
			return copy;
		}

		/// <summary>
		/// Unity destroys at the end of the frame, while this stub removes and marks the object at
		/// once, so it leaves Engine.live and equals null in the same frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if(obj is GameObject gameObject)
			{
				Engine.live.Remove(gameObject);
				foreach(Component c in gameObject.components) c.destroyed = true;
				gameObject.destroyed = true;
			}
			else if(obj is Component component)
			{
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Destroy(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.live.SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>
		/// Unity also accepts a component here and keeps its GameObject; this stub casts to
		/// GameObject, so a component throws.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true, kept;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.live.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if(inScene) Engine.awake(component);
			return component;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.live.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component copyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public void Translate(Vector3 translation)
		{
			position = position + translation;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Engine.startCoroutine(this, (IEnumerator)method.Invoke(this, null));
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}
}

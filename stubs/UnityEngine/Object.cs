// Stand-in for Unity's engine, written for this project: the objects and components that src/ calls,
// and Instantiate, which copies them as Unity's does. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// copies a GameObject with its components (the copy joins the frame loop) or a ScriptableObject
		public static Object Instantiate(Object original){
			GameObject template = original as GameObject;
			if(template == null){
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy);
				return copy;
			}
			// The copy keeps the template's name, unlike Unity, which adds "(Clone)".
			GameObject res = new GameObject(template.name);
			foreach(Component c in template.components){
				CopyFields(c, c is Transform ? res.transform : res.Add((Component)Activator.CreateInstance(c.GetType(), true)));
			}
			PlayerLoop.Enter(res);
			return res;
		}

		/// <summary>
		/// Rotation is ignored and only GameObjects may be passed, unlike Unity, which applies the
		/// rotation and copies any object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			GameObject res = (GameObject)Instantiate(original);
			res.transform.position = position;
			return res;
		}

		public static void Destroy(Object obj){
			// Only GameObjects are removed, and at once, unlike Unity, which also destroys
			// components and waits until the frame ends.
			if(obj is GameObject go) PlayerLoop.Leave(go);
		}

		public static void DontDestroyOnLoad(Object target){
			((GameObject)target).kept = true;
		}

		// public fields are the serialized data: arrays and [Serializable] objects are copied, engine objects stay shared
		static void CopyFields(object from, object to){
			foreach(FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)){
				f.SetValue(to, Copy(f.GetValue(from)));
			}
		}

		static object Copy(object value){
			if(value is Array array){
				Array res = (Array)array.Clone();
				for(int i = 0; i < res.Length; i++) res.SetValue(Copy(array.GetValue(i)), i);
				return res;
			}
			if(value == null || value is string || value is Object || !value.GetType().IsClass || !value.GetType().IsDefined(typeof(SerializableAttribute), false)) return value;
			object copy = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, copy);
			return copy;
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject, new(){
			return new T();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool alive, kept;

		public GameObject(string name){
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) if(c is T res) return res;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component {
			// Only this object is searched, unlike Unity, which also searches its children.
			return GetComponent<T>();
		}

		public T AddComponent<T>() where T : Component, new(){
			return (T)Add(new T());
		}

		internal Component Add(Component c){
			c.gameObject = this;
			components.Add(c);
			if(alive) PlayerLoop.Awake(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class Renderer : Component {
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Sprite : Object {
	}

	public class BoxCollider2D : Component {
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type requiredComponent){
		}
	}
}

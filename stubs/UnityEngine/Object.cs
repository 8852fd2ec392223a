// Stand-in for the engine's Object, Component, Behaviour and GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && this == null;
		public override int GetHashCode() => base.GetHashCode();
		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null);
		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Driver.delayed.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) => Driver.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj) { GameObject g = obj as GameObject ?? (obj as Component)?.gameObject; if (g != null) g.transform.root.gameObject.keep = true; }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool active { get => go.active; set => go.active = value; }
		public Collider collider => go.collider;
		public Renderer renderer => go.renderer;
		public AudioSource audio => go.audio;
		public Animation animation => go.animation;
		public Camera camera => go.camera;
		public Light light => go.light;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(string type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(method, value, options);
		public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, null, options);
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && go.Running) mb.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true, keep, template;
		public int layer;
		/// <summary>
		/// Any string can be set as the tag in this stub, unlike Unity, which throws for a tag that
		/// is not defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			components.Add(new Transform { go = this });
			Driver.objects.Add(this);
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		internal bool Live => !destroyed && !transform.root.gameObject.template;
		internal bool Running => Live && activeInHierarchy;
		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = Running;
			activeSelfField = value;
			Driver.Changed(this, was);
		}

		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			void Walk(GameObject g) { if (!includeInactive && !g.activeSelfField) return; list.AddRange(g.components.OfType<T>()); foreach (Transform c in g.transform) Walk(c.gameObject); }
			Walk(this);
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string type)
		{
			Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type) ?? a.GetType("UnityEngine." + type)).FirstOrDefault(x => x != null);
			if (t == null) { Debug.LogError("AddComponent: no class named " + type); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			if (c is MonoBehaviour mb && Running) Driver.Wake(mb);
			return c;
		}
		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// A name containing '/' is compared whole here, unlike Unity, which reads such a name as a
		/// path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Driver.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		// Messages reach every script of the object, private methods too; an IEnumerator result runs as a coroutine.
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		bool Deliver(string method, object value)
		{
			if (!Running) return false;
			bool found = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Driver.Method(mb.GetType(), method, value != null ? 1 : 0);
				if (m == null || mb.destroyed) continue;
				found = true;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				object r = Driver.Run(() => m.Invoke(mb, args), mb);
				if (r is System.Collections.IEnumerator e) mb.StartCoroutine(e);
			}
			return found;
		}
	}
}

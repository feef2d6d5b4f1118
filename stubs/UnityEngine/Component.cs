// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;
		internal bool awoken, started;

		/// <summary>
		/// After Engine.DestroyNow this still returns the old object, since m_go is never cleared;
		/// Unity throws a MissingReferenceException when gameObject is read on a destroyed
		/// component.
		/// </summary>
		public GameObject gameObject => m_go;
		public Transform transform => m_go.transform;
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public bool CompareTag(string t) => m_go.tag == t;

		public T GetComponent<T>() => m_go.GetComponent<T>();
		public Component GetComponent(Type type) => m_go.GetComponent(type);
		public T[] GetComponents<T>() => m_go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_go.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();

		public void SendMessage(string methodName) => m_go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_go.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value == m_enabled)
					return;
				m_enabled = value;
				if (awoken && m_go != null && m_go.in_scene && m_go.activeInHierarchy && this is MonoBehaviour m)
					Engine.Call(m, value ? "OnEnable" : "OnDisable", null, false);
			}
		}

	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, value != null ? new[] { value } : null));
		}
	}
}

// Stands in for Component, Behaviour, MonoBehaviour and coroutines (Coroutine).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value == m_enabled) return;
				m_enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awake && m_gameObject.activeInHierarchy) Player.Call(b, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }

		// as in Unity, only a coroutine started by its method's name stops by that name
		public Coroutine StartCoroutine(string methodName) { return Player.StartCoroutine(this, (IEnumerator)Player.Find(GetType(), methodName, false).Invoke(this, null), methodName); }
		public void StopCoroutine(string methodName) { Player.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Player.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	// A running coroutine: what it waits for, and who waits for it.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		internal Coroutine waitingOn;
		internal Coroutine waiter;

		internal bool ready
		{
			get
			{
				return waitingOn == null && Time.frameCount >= resumeFrame;
			}
		}

		internal void Step()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Player.Report(e);
				more = false;
			}
			if (!more || done)
			{
				Finish();
				return;
			}
			object y = routine.Current;
			// Every yielded value except an unfinished Coroutine resumes the routine on the next
			// frame in this stub. Unity instead holds a WaitForSeconds for its seconds and a
			// WaitForFixedUpdate until the next fixed step.
			resumeFrame = Time.frameCount + 1;
			Coroutine inner = y as Coroutine;
			if (inner != null && !inner.done)
			{
				waitingOn = inner;
				inner.waiter = this;
			}
		}

		internal void Finish()
		{
			done = true;
			Player.coroutines.Remove(this);
			Coroutine outer = waiter;
			waiter = null;
			if (outer != null && !outer.done)
			{
				outer.waitingOn = null;
				outer.Step();
			}
		}
	}
}

// Stand-in for the UnityEngine API, not Unity itself: objects, components and the frames that the
// host drives (Engine), with only the members the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		public override string ToString () { return name; }

		/// <summary>
		/// Only a GameObject can be destroyed here, since any other Object fails the cast. It goes
		/// once a frame's time reaches t; Unity can also destroy a single component or an asset.
		/// </summary>
		public static void Destroy (Object obj, float t = 0f) { Engine.Destroy ((GameObject)obj, t); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Copy ((GameObject)original, position, rotation);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return Engine.Live ().Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}

		internal Object Clone () { return (Object)MemberwiseClone (); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; internal set; }
		public GameObject gameObject { get { return this; } }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T ();
			Attach (c);
			return c;
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T GetComponentInChildren<T> ()
		{
			T c = GetComponent<T> ();
			foreach (Transform child in transform.children)
				if (c == null && child.gameObject.active)
					c = child.gameObject.GetComponentInChildren<T> ();
			return c;
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity; only a first Awake runs when the
		/// object becomes active.
		/// </summary>
		public void SetActive (bool value)
		{
			active = value;
			Engine.Wake (this);
		}

		public bool CompareTag (string t) { return tag == t; }

		public static GameObject Find (string n) { return Engine.Live ().FirstOrDefault (g => g.name == n); }

		public static GameObject FindGameObjectWithTag (string t) { return Engine.Live ().FirstOrDefault (g => g.tag == t); }

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) {
				// Only a method with exactly one parameter is called here; Unity also calls a
				// method of that name that takes none.
				MethodInfo m = b.GetType ().GetMethods (Engine.Flags).FirstOrDefault (i => i.Name == methodName && i.GetParameters ().Length == 1);
				if (m != null)
					m.Invoke (b, new[] { Convert.ChangeType (value, m.GetParameters () [0].ParameterType) });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public bool CompareTag (string t) { return gameObject.CompareTag (t); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { gameObject.SendMessage (methodName, value, options); }
		/// <summary>
		/// Gives just the object's name; Unity adds the type in brackets.
		/// </summary>
		public override string ToString () { return gameObject.name; }

		internal virtual Component Copy () { return (Component)Clone (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		List<Routine> routines = new List<Routine> ();

		class Routine
		{
			public IEnumerator body;
			public float wakeAt;
			public int frame;

			public bool Step ()
			{
				if (!body.MoveNext ())
					return false;
				WaitForSeconds wait = body.Current as WaitForSeconds;
				wakeAt = Time.time + (wait != null ? wait.seconds : 0f);
				frame = Time.frameCount;
				return true;
			}
		}

		public static void print (object message) { Debug.Log (message); }

		// Runs to the first yield at once; the rest runs in the frames (Resume).
		public void StartCoroutine (IEnumerator routine)
		{
			Routine r = new Routine { body = routine };
			if (r.Step ())
				routines.Add (r);
		}

		internal void Resume ()
		{
			foreach (Routine r in routines.ToList ())
				if (!destroyed && r.frame < Time.frameCount && Time.time >= r.wakeAt && !r.Step ())
					routines.Remove (r);
		}

		internal override Component Copy ()
		{
			MonoBehaviour b = (MonoBehaviour)base.Copy ();
			b.awoken = b.started = false;
			b.routines = new List<Routine> ();
			return b;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = p;
			}
		}

		public Vector3 position {
			// World position is the parent's position plus localPosition, ignoring the parent's
			// rotation and scale, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform FindChild (string n) { return children.Find (c => c.gameObject.name == n); }

		public void LookAt (Transform target) { LookAt (target.position); }

		public void LookAt (Vector3 point)
		{
			if ((point - position).magnitude > 0f)
				rotation = Quaternion.LookRotation (point - position);
		}

		internal override Component Copy ()
		{
			Transform t = (Transform)base.Copy ();
			t.parentTransform = null;
			t.children = new List<Transform> ();
			return t;
		}
	}

	// The host's side: it builds a scene with GameObjects and components, then calls Frame.
	public static class Engine
	{
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject> ();
		static List<Tuple<GameObject, float>> doomed = new List<Tuple<GameObject, float>> ();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();
		// Builds scene n when Application.LoadLevel asks for it.
		public static Action<int> loadScene;
		public static string sceneName = "";

		public static List<GameObject> Live () { return objects.Where (g => g.activeInHierarchy).ToList (); }

		public static void Clear ()
		{
			foreach (GameObject g in objects.ToList ())
				Kill (g);
			doomed.Clear ();
			touching.Clear ();
		}

		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			foreach (GameObject g in Live ())
				Wake (g);
			foreach (MonoBehaviour b in Behaviours (true).Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours (true).Where (b => b.started))
				Call (b, "Update");
			foreach (MonoBehaviour b in Behaviours (true).Where (b => b.started))
				Call (b, "LateUpdate");
			// Trigger messages come after LateUpdate here; Unity sends them in its physics step,
			// before Update.
			Triggers ();
			// Coroutines resume after LateUpdate here; in Unity, yield null and WaitForSeconds
			// resume after Update and before LateUpdate.
			foreach (MonoBehaviour b in Behaviours (false))
				b.Resume ();
			foreach (Tuple<GameObject, float> d in doomed.Where (d => d.Item2 <= Time.time).ToList ()) {
				doomed.Remove (d);
				Kill (d.Item1);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours (bool running)
		{
			foreach (GameObject g in objects.ToList ())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ())
					if (!b.destroyed && (!running || (b.enabled && g.activeInHierarchy)))
						yield return b;
		}

		static void Call (MonoBehaviour b, string method, Collider other = null)
		{
			MethodInfo m = b.GetType ().GetMethod (method, Flags, null, other == null ? Type.EmptyTypes : new[] { typeof (Collider) }, null);
			if (m != null)
				m.Invoke (b, other == null ? null : new object[] { other });
		}

		internal static void Wake (GameObject g)
		{
			if (g.destroyed || !g.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().Where (b => !b.awoken).ToList ()) {
				b.awoken = true;
				Call (b, "Awake");
			}
			foreach (Transform child in g.transform.children.ToList ())
				Wake (child.gameObject);
		}

		internal static void Destroy (GameObject g, float t) { doomed.Add (Tuple.Create (g, Time.time + t)); }

		static void Kill (GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			foreach (Transform child in g.transform.children.ToList ())
				Kill (child.gameObject);
			g.transform.parent = null;
			objects.Remove (g);
		}

		// Copies the object and its children; references inside the copied hierarchy point at the copies.
		internal static GameObject Copy (GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Clone (original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour> ())
				for (Type t = b.GetType (); t != typeof (MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (Flags | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue (b) as Object;
						if (value != null && map.ContainsKey (value))
							f.SetValue (b, map [value]);
					}
			Wake (copy);
			return copy;
		}

		static GameObject Clone (GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject (g.name) { tag = g.tag, active = g.active };
			c.components.Clear ();
			map [g] = c;
			foreach (Component k in g.components) {
				Component n = k.Copy ();
				c.Attach (n);
				map [k] = n;
			}
			c.transform = c.GetComponent<Transform> ();
			c.transform.parent = parent;
			c.transform.localPosition = g.transform.localPosition;
			foreach (Transform child in g.transform.children)
				Clone (child.gameObject, c.transform, map);
			return c;
		}

		static List<Collider> Colliders ()
		{
			return Live ().SelectMany (g => g.components.OfType<Collider> ()).Where (c => c.enabled).ToList ();
		}

		// Trigger messages go to every MonoBehaviour of both objects, disabled ones too.
		static void Triggers ()
		{
			List<Collider> all = Colliders ();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all [i].isTrigger || all [j].isTrigger) && all [i].gameObject != all [j].gameObject && all [i].Overlaps (all [j]))
						now.Add (Tuple.Create (all [i], all [j]));
			foreach (Tuple<Collider, Collider> p in now)
				Send (p, touching.Contains (p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (Tuple<Collider, Collider> p in touching.Where (p => !now.Contains (p)).ToList ())
				Send (p, "OnTriggerExit");
			touching = now;
		}

		static void Send (Tuple<Collider, Collider> pair, string message)
		{
			foreach (Collider c in new[] { pair.Item1, pair.Item2 })
				if (!c.gameObject.destroyed)
					foreach (MonoBehaviour b in c.gameObject.components.OfType<MonoBehaviour> ().ToList ())
						Call (b, message, c == pair.Item1 ? pair.Item2 : pair.Item1);
		}

		// The nearest collider that the ray enters within the distance; triggers and colliders it
		// starts inside are not hit.
		internal static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit ();
			Vector3 d = direction.normalized;
			// Triggers are never hit here, while Unity's raycasts hit triggers by default.
			foreach (Collider c in Colliders ().Where (c => !c.isTrigger)) {
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int k = 0; k < 3; k++) {
					float lo = c.transform.position [k] - c.size [k] / 2f, hi = c.transform.position [k] + c.size [k] / 2f;
					if (Math.Abs (d [k]) < 1e-6f) {
						if (origin [k] < lo || origin [k] > hi)
							exit = float.NegativeInfinity;
						continue;
					}
					float t1 = (lo - origin [k]) / d [k], t2 = (hi - origin [k]) / d [k];
					enter = Math.Max (enter, Math.Min (t1, t2));
					exit = Math.Min (exit, Math.Max (t1, t2));
				}
				if (enter <= exit && enter > 0f && enter <= distance) {
					distance = enter;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}
}

// Stand-in for the UnityEngine API, not Unity itself: values, components and services in plain code,
// with no rendering and no physics engine; only the members the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }

		public float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator / (Vector3 a, float f) { return new Vector3 (a.x / f, a.y / f, a.z / f); }

		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float left = Distance (current, target);
			return left <= maxDistanceDelta ? target : current + (target - current) / left * maxDistanceDelta;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis (float degrees, Vector3 axis)
		{
			double half = degrees * Math.PI / 360.0;
			Vector3 a = axis.normalized * (float)Math.Sin (half);
			return new Quaternion (a.x, a.y, a.z, (float)Math.Cos (half));
		}

		// Turns forward (0, 0, 1) to face the direction, keeping up above.
		public static Quaternion LookRotation (Vector3 forward)
		{
			double yaw = Math.Atan2 (forward.x, forward.z), pitch = -Math.Atan2 (forward.y, Math.Sqrt (forward.x * forward.x + forward.z * forward.z));
			return AngleAxis ((float)(yaw * 180.0 / Math.PI), Vector3.up) * AngleAxis ((float)(pitch * 180.0 / Math.PI), Vector3.right);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z), t = Vector3.Cross (u, v) * 2f;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black { get { return new Color (0f, 0f, 0f, 1f); } }
	}

	public static class Mathf
	{
		public static float Floor (float f) { return (float)Math.Floor (f); }
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		// The maximum is left out.
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	// deltaTime is the frame's time times timeScale; time adds up deltaTime.
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float time;
		internal static int frameCount;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		/// <summary>
		/// Draws nothing; Unity draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir) { }
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }

	public enum SendMessageOptions { DontRequireReceiver }

	public enum ForceMode { Impulse }

	[Flags]
	public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	// A box of the given size around the transform's position; rotation is ignored.
	public class Collider : Behaviour
	{
		public bool isTrigger;
		/// <summary>
		/// The size is not scaled by the transform's localScale, unlike Unity.
		/// </summary>
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody> (); } }

		internal bool Overlaps (Collider o)
		{
			for (int k = 0; k < 3; k++)
				if (Math.Abs (transform.position [k] - o.transform.position [k]) >= (size [k] + o.size [k]) / 2f)
					return false;
			return true;
		}
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		/// <summary>
		/// Velocity is only stored; nothing moves the object by it or applies the constraints,
		/// unlike Unity's physics.
		/// </summary>
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		public void AddForce (Vector3 force, ForceMode mode) { velocity = velocity + force; }
	}

	public struct RaycastHit
	{
		public Collider collider;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Engine.Raycast (origin, direction, out hitInfo, maxDistance);
		}
	}

	// Parameters only; the host sets the current state, which the controller asset would choose.
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public string state = "";

		public void SetBool (string n, bool value) { parameters [n] = value; }
		/// <summary>
		/// A trigger stays true here until SetBool clears it; Unity resets a trigger when a
		/// transition uses it.
		/// </summary>
		public void SetTrigger (string n) { parameters [n] = true; }
		public void SetFloat (string n, float value) { parameters [n] = value; }
		public bool GetBool (string n) { object v; return parameters.TryGetValue (n, out v) && (bool)v; }
		public float GetFloat (string n) { object v; return parameters.TryGetValue (n, out v) ? (float)v : 0f; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { return new AnimatorStateInfo { name = state }; }

		internal override Component Copy ()
		{
			Animator a = (Animator)base.Copy ();
			a.parameters = new Dictionary<string, object> (parameters);
			return a;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;

		public bool IsName (string n) { return name == n; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float level = 1f;

		public float volume { get { return level; } set { level = Math.Min (1f, Math.Max (0f, value)); } }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, since no clip ever ends here; Unity clears it when a
		/// non-looping clip finishes.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AudioListener : Behaviour { }

	public class Renderer : Behaviour { }

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int> ();

		/// <summary>
		/// Values live only in memory for this run; Unity saves them between runs.
		/// </summary>
		public static void SetInt (string key, int value) { values [key] = value; }
		public static int GetInt (string key) { int v; return values.TryGetValue (key, out v) ? v : 0; }
	}

	public static class Application
	{
		public static int loadedLevel;

		// Clears the scene and has the host build scene n.
		public static void LoadLevel (int n)
		{
			loadedLevel = n;
			Engine.Clear ();
			Engine.loadScene (n);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1f;
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// The value is not clamped here; Unity's Slider keeps it between minValue and maxValue,
		/// which default to 0 and 1.
		/// </summary>
		public float value;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene () { return new Scene { name = Engine.sceneName }; }
	}
}

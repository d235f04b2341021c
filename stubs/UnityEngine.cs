// A plain stand-in for Unity's engine, not Unity itself: only the members that src/CameraFit.cs
// and its host call, with Unity's names and default values, doing the real arithmetic. There is
// no renderer: a Renderer only carries its bounds. Transforms hold world positions, without
// rotation, and a parent's move or scale is not passed on to its children.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		// A destroyed GameObject and all its children leave the scene at once.
		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (gameObject != null) {
				SceneManager.GetActiveScene().objects.RemoveAll(o => o.transform.IsChildOf(gameObject.transform));
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
	}

	public class GameObject : Object
	{
		public string name;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			SceneManager.GetActiveScene().objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Over this object and all its descendants in the scene.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return SceneManager.GetActiveScene().objects.Where(o => o.transform.IsChildOf(transform)).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		public static GameObject Find(string name)
		{
			return SceneManager.GetActiveScene().objects.FirstOrDefault(o => o.name == name);
		}
	}

	public class Transform : Component
	{
		// An object without a parent is a root of its scene.
		public Transform parent;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parent) {
				if (t == parent) return true;
			}
			return false;
		}
	}

	public enum CameraClearFlags {
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Component
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public bool orthographic;
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 5f;
		float? _aspect;

		// Until it is set, the aspect of the camera's part of the screen.
		public float aspect {
			get { return _aspect ?? Screen.width * rect.width / (Screen.height * rect.height); }
			set { _aspect = value; }
		}

		// The camera of the first object tagged MainCamera.
		public static Camera main {
			get { return SceneManager.GetActiveScene().objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class BoxCollider2D : Component
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;
	}

	public class Renderer : Component
	{
		Bounds local;

		// In world space; kept relative to the object's position, so it moves with the object.
		public Bounds bounds {
			get { return new Bounds(transform.position + local.center, local.size); }
			set { local = new Bounds(value.center - transform.position, value.size); }
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString() { return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z)); }
		public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z)); }

		public override string ToString() { return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ", " + Mathf.Format(z) + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public override string ToString() { return "(x:" + Mathf.Format(x) + ", y:" + Mathf.Format(y) + ", width:" + Mathf.Format(width) + ", height:" + Mathf.Format(height) + ")"; }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		// Grows to the smallest box that holds both.
		public void Encapsulate(Bounds bounds)
		{
			Vector3 lowest = Vector3.Min(min, bounds.min), highest = Vector3.Max(max, bounds.max);
			center = (lowest + highest) * 0.5f;
			size = highest - lowest;
		}
	}

	public static class Mathf
	{
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }

		// The stand-in's own: two decimals, as Unity prints vectors.
		internal static string Format(float f) { return f.ToString("F2", CultureInfo.InvariantCulture); }
	}

	// The device's screen, set by the host.
	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get; set; }
	}

	public enum DeviceOrientation {
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown
	}

	// The device's orientation, set by the host.
	public static class Input
	{
		public static DeviceOrientation deviceOrientation { get; set; }
	}

	public struct LayerMask
	{
		// Unity's built-in layers, and this project's user layer 8.
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Background" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}
}

namespace UnityEngine.SceneManagement
{
	public class Scene
	{
		// The live objects, in the order they were made.
		internal readonly List<GameObject> objects = new List<GameObject>();

		public bool isLoaded { get { return true; } }

		public GameObject[] GetRootGameObjects()
		{
			return objects.Where(o => o.transform.parent == null).ToArray();
		}
	}

	public static class SceneManager
	{
		static Scene active = new Scene();

		public static Scene GetActiveScene() { return active; }

		// The engine's part, the stand-in's own and not Unity's API: starts a new empty scene.
		public static void NewScene() { active = new Scene(); }

		// The engine's part, the stand-in's own and not Unity's API: plays one frame. Awake goes
		// once to every MonoBehaviour in the scene that has not had it, then Start likewise, then
		// LateUpdate to all.
		public static void PlayFrame()
		{
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken)) {
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours()) {
				Send(behaviour, "LateUpdate");
			}
		}

		static MonoBehaviour[] Behaviours()
		{
			return active.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		// Calls a message by name, public or private, as the engine does.
		static void Send(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(behaviour, null);
		}
	}
}

// A plain stand-in for the Unity engine, which can't be had here: only the members that the scripts,
// the start and the tests call. No renderer, physics engine or editor: nothing moves a body by itself,
// and what the engine would set are plain settable statics.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		static Dictionary<Object, float> timed = new Dictionary<Object, float>();

		// Copies an object and its components into the scene.
		public static Object Instantiate(Object original) {
			// Here Instantiate takes only a GameObject, keeps its name and copies no children.
			// Unity accepts any Object, names the copy with a (Clone) suffix and clones the whole
			// hierarchy.
			GameObject from = (GameObject)original, obj = new GameObject(from.name);
			obj.tag = from.tag;
			obj.layer = from.layer;
			obj.transform.position = from.transform.position;
			obj.transform.localScale = from.transform.localScale;
			foreach(Component c in from.components){
				if(!(c is Transform)) obj.add((Component)c.MemberwiseClone());
			}
			return obj;
		}

		public static void Destroy(Object obj) {
			// Destroy acts at once in this stub and leaves the object's children in the scene.
			// Unity defers destruction to the end of the frame and destroys the children along
			// with their parent.
			GameObject gameObject = obj as GameObject;
			if(gameObject != null){
				GameObject.scene.Remove(gameObject);
				gameObject.transform.parent = null;
			}else{
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
		}

		public static void Destroy(Object obj, float t) {
			timed[obj] = t;
		}

		// The host calls this once a frame: it counts down and carries out Destroy(obj, t).
		public static void EndFrame() {
			foreach(Object obj in new List<Object>(timed.Keys)){
				if((timed[obj] -= Time.deltaTime) <= 0){
					timed.Remove(obj);
					Destroy(obj);
				}
			}
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public static GameObject Find(string name) {
			foreach(GameObject obj in scene){
				if(obj.name == name) return obj;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components){
				if(c is T) return (T)c;
			}
			return null;
		}

		public Component GetComponent(string type) {
			foreach(Component c in components){
				if(c.GetType().Name == type) return c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		// Adds what the type's [RequireComponent] names first.
		public Component AddComponent(Type type) {
			foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)){
				if(GetComponent(required.type.Name) == null) AddComponent(required.type);
			}
			return add((Component)Activator.CreateInstance(type));
		}

		internal Component add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Calls the method, private ones included, on each enabled component that has it.
		public void SendMessage(string methodName, object value = null) {
			// In this stub a message with no receiver does nothing. Unity, by default, logs an
			// error.
			foreach(Component c in components.ToArray()){
				Behaviour behaviour = c as Behaviour;
				MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(method == null || (behaviour != null && !behaviour.enabled)) continue;
				method.Invoke(c, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }
		public string tag { get { return gameObject.tag; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	// Positions are kept relative to the parent, so a child rides along with it.
	public class Transform : Component {
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;
		Vector3 localPosition;
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			// Here a parent's rotation and scale don't affect a child's position, unlike Unity.
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 keep = position;
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
				position = keep;
			}
		}

		public int childCount { get { return children.Count; } }

		// Turns the position about point; the rotation is kept as euler angles, one axis at a time.
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Vector3 k = axis / Vector3.Distance(axis, new Vector3()), v = position - point;
			float rad = angle * (float)Math.PI / 180, cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
			position = point + v * cos + new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x) * sin + k * (Vector3.Dot(k, v) * (1 - cos));
			eulerAngles = eulerAngles + k * angle;
		}
	}

	public enum ForceMode { Force, Impulse }

	// A body of mass 1.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;

		public void AddForce(Vector3 force) {
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			velocity = velocity + force * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
		}
	}

	public class PhysicMaterial {
		public float bounciness;
	}

	public class Collider : Component {
		public PhysicMaterial material = new PhysicMaterial();
	}

	public class Material {
		public Color color;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public struct Rect {
		public float x, y, width, height;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 up = new Vector3(0, 1, 0);
		public static Vector3 forward = new Vector3(0, 0, 1);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance(Vector3 a, Vector3 b) { return (float)Math.Sqrt(Dot(a - b, a - b)); }

		public static float Angle(Vector3 from, Vector3 to) {
			double cos = Dot(from, to) / Math.Sqrt(Dot(from, from) * Dot(to, to));
			return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
		}

		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
	}

	public struct Color {
		public float r, g, b, a;
		public static Color red = new Color { r = 1, a = 1 };
	}

	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }

		// A critically damped spring with time constant smoothTime / 2, solved exactly over one step.
		public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime) {
			float omega = 2 / smoothTime, dt = Time.deltaTime, x = current - target;
			float e = (float)Math.Exp(-omega * dt), k = (velocity + omega * x) * dt;
			velocity = (velocity - omega * k) * e;
			return target + (x + k) * e;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range(float min, float max) { return min + (max - min) * (float)random.NextDouble(); }
		public static int Range(int min, int max) { return max > min ? min + random.Next(max - min) : min; }
	}

	public static class Time {
		public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
	}

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static List<string> buttonsDown = new List<string>();
		/// <summary>
		/// In this stub an axis that was never set reads 0, whereas Unity throws for an undefined
		/// axis.
		/// </summary>
		public static float GetAxis(string name) { float value; axes.TryGetValue(name, out value); return value; }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
	}

	public static class Screen {
		public static int width, height;
	}

	public static class Application {
		public static int loadedLevel, levelLoads;
		public static bool isEditor, isPlaying = true;
		/// <summary>
		/// In this stub LoadLevel only counts the request. Unity loads the level, replacing the
		/// scene.
		/// </summary>
		public static void LoadLevel(int index) { levelLoads++; }
	}

	public static class Gizmos {
		public static Vector3 lineFrom, lineTo, cubeCenter, cubeSize;
		public static void DrawLine(Vector3 from, Vector3 to) { lineFrom = from; lineTo = to; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { cubeCenter = center; cubeSize = size; }
	}

	// Stands in for a prefab in a Resources folder: an object named and tagged `path`, not yet in the
	// scene, carrying the script of that name, a Rigidbody, a Collider and a Renderer.
	public static class Resources {
		public static Object Load(string path) {
			GameObject obj = new GameObject(path);
			GameObject.scene.Remove(obj);
			obj.tag = path;
			obj.AddComponent<Rigidbody>();
			obj.AddComponent<Collider>();
			obj.AddComponent<Renderer>();
			obj.AddComponent(Type.GetType(path + ", Game"));
			return obj;
		}
	}
}

// Stand-in for the Unity engine: the objects, messages, coroutines and frames the scripts use, run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;

		public string name { get; set; }

		static Object Live(Object obj) => (object)obj == null || obj.m_Destroyed ? null : obj;

		public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object obj) => Live(obj) != null;
		public override bool Equals(object other) => other is Object obj ? this == obj : other == null && !this;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Objects are destroyed at once here, and OnDisable and OnDestroy are sent during the
		/// call, whereas Unity delays destroying objects until after the current frame's update.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				go.Kill();
			}
			else if (obj is Component component)
			{
				component.Kill();
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		/// <summary>
		/// Only a GameObject is copied, and only its name with "(Clone)" and its active flag, with
		/// no components or children; any other object gives null. Unity clones any object, with
		/// its components and its hierarchy.
		/// </summary>
		public static Object Instantiate(Object original) => original is GameObject go ? new GameObject(go.name + "(Clone)") { m_Active = go.m_Active } : null;

		public static T FindObjectOfType<T>() where T : Object => EngineHost.Components<T>().FirstOrDefault();

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).m_Kept = true;
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> sScene = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Kept;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			sScene.Add(this);
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			for (var t = type; t != typeof(Component); t = t.BaseType)
			{
				foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.FieldType == typeof(Events.UnityEvent) && field.GetValue(component) == null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
					{
						field.SetValue(component, new Events.UnityEvent());
					}
				}
			}
			m_Components.Add(component);
			if (component is Behaviour behaviour && activeInHierarchy)
			{
				behaviour.Activate(true);
			}
			return component;
		}

		public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			m_Active = value;
			if (wasActive != activeInHierarchy)
			{
				Activate(value);
			}
		}

		void Activate(bool on)
		{
			foreach (var behaviour in m_Components.OfType<Behaviour>().ToList())
			{
				behaviour.Activate(on);
			}
			foreach (Transform child in transform)
			{
				if (child.gameObject.m_Active)
				{
					child.gameObject.Activate(on);
				}
			}
		}

		internal void Kill()
		{
			if (m_Destroyed)
			{
				return;
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Kill();
			}
			foreach (var component in m_Components.ToList())
			{
				component.Kill();
			}
			transform.parent?.m_Children.Remove(transform);
			sScene.Remove(this);
			m_Destroyed = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual void Kill()
		{
			m_Destroyed = true;
			gameObject.m_Components.Remove(this);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_Children = new List<Transform>();
		Transform m_Parent;

		public Vector3 localPosition { get; set; }

		public Vector3 position
		{
			get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
			set => localPosition = m_Parent == null ? value : value - m_Parent.position;
		}

		public Transform parent
		{
			get => m_Parent;
			set => SetParent(value);
		}

		public void SetParent(Transform newParent)
		{
			var worldPosition = position;
			m_Parent?.m_Children.Remove(this);
			m_Parent = newParent;
			newParent?.m_Children.Add(this);
			position = worldPosition;
		}

		public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		bool m_Awoken;
		internal bool m_Started;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				bool changed = m_Enabled != value;
				m_Enabled = value;
				if (changed && gameObject.activeInHierarchy)
				{
					Send(value ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal void Activate(bool on)
		{
			if (on && !m_Awoken)
			{
				m_Awoken = true;
				Send("Awake");
			}
			if (m_Enabled && !m_Destroyed)
			{
				Send(on ? "OnEnable" : "OnDisable");
			}
		}

		internal override void Kill()
		{
			if (m_Destroyed)
			{
				return;
			}
			if (m_Enabled && gameObject.activeInHierarchy)
			{
				Send("OnDisable");
			}
			base.Kill();
			if (m_Awoken)
			{
				Send("OnDestroy");
			}
		}

		internal object Send(string message)
		{
			for (var t = GetType(); t != typeof(Behaviour); t = t.BaseType)
			{
				var method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
			}
			return null;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { m_Owner = this, m_Routine = routine };
			coroutine.MoveNext();
			if (!coroutine.m_Done)
			{
				EngineHost.sCoroutines.Add(coroutine);
			}
			return coroutine;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal float m_Until;
		internal int m_Frame;
		internal bool m_Done;

		internal bool Ready => m_Frame < EngineHost.sFrame && (m_Wait is WaitForSeconds ? Time.time >= m_Until : m_Wait is Coroutine c ? c.m_Done : !(m_Wait is AsyncOperation op) || op.isDone);

		internal void MoveNext()
		{
			m_Frame = EngineHost.sFrame;
			if (!m_Routine.MoveNext())
			{
				m_Done = true;
				return;
			}
			m_Wait = m_Routine.Current is IEnumerator nested ? m_Owner.StartCoroutine(nested) : m_Routine.Current;
			if (m_Wait is WaitForSeconds wait)
			{
				m_Until = Time.time + wait.m_Seconds;
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>
	/// The stand-in's own frame runner: each frame runs Start, Update, the coroutines, a scene load and OnGUI.
	/// </summary>
	public static class EngineHost
	{
		internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static int sFrame;
		internal static string sPressed;
		static string sPressNext;

		internal static IEnumerable<T> Components<T>() => GameObject.sScene.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<T>()).ToList();

		static void SendAll(string message)
		{
			foreach (var behaviour in Components<MonoBehaviour>())
			{
				if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviour.m_Started == (message != "Start"))
				{
					behaviour.m_Started = true;
					if (behaviour.Send(message) is IEnumerator routine)
					{
						behaviour.StartCoroutine(routine);
					}
				}
			}
		}

		public static void Step()
		{
			sFrame++;
			sPressed = sPressNext;
			sPressNext = null;
			SendAll("Start");
			SendAll("Update");
			foreach (var coroutine in sCoroutines.ToList())
			{
				if (!coroutine.m_Owner || !coroutine.m_Owner.gameObject.activeInHierarchy)
				{
					coroutine.m_Done = true;
				}
				else if (coroutine.Ready)
				{
					coroutine.MoveNext();
				}
			}
			sCoroutines.RemoveAll(c => c.m_Done);
			SceneManagement.SceneManager.Tick();
			SendAll("OnGUI");
			Time.time += Time.deltaTime;
		}

		public static void Run(float seconds)
		{
			for (float end = Time.time + seconds; Time.time < end;)
			{
				Step();
			}
		}

		public static void Press(string label)
		{
			sPressNext = label;
		}

		/// <summary>
		/// Destroys every object, those kept across scenes too, so the next test starts on an empty scene.
		/// </summary>
		public static void Clear()
		{
			foreach (var go in GameObject.sScene.ToList())
			{
				go.Kill();
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 seconds, and Time.time grows by exactly this at the end of each Step,
		/// unlike Unity, where both follow the real elapsed time.
		/// </summary>
		public static float deltaTime => 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public enum RuntimePlatform
	{
		OSXPlayer,
		WindowsPlayer,
		LinuxPlayer,
		IPhonePlayer,
		Android,
	}

	public static class Application
	{
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static float Magnitude(Vector3 v) => (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
		public static float Distance(Vector3 a, Vector3 b) => Magnitude(a - b);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public class WWW
	{
		public WWW(string url)
		{
			// Reads a local file at once through the URL's path, unlike Unity's WWW, which
			// downloads over the network and finishes later.
			text = File.ReadAllText(new Uri(url).LocalPath);
		}

		public string text { get; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture2D : Object
	{
		/// <summary>
		/// The size is ignored and no pixels are held, unlike Unity.
		/// </summary>
		public Texture2D(int width, int height)
		{
		}
	}

	public static class JsonUtility
	{
		class SerializedFields : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type) =>
				type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Cast<MemberInfo>().ToList();

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);
				property.Readable = property.Writable = true;
				return property;
			}
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
			JsonConvert.PopulateObject(json, objectToOverwrite, new JsonSerializerSettings { ContractResolver = new SerializedFields() });
	}

	public static class Resources
	{
		/// <summary>
		/// The file under dataPath/Resources whose name without its extension is the path, or null.
		/// </summary>
		static string Find(string path)
		{
			string folder = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
			return Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
		}

		public static Object Load(string path)
		{
			string file = Find(path);
			if (file == null)
			{
				return null;
			}
			// A prefab file gives an empty GameObject named after the file and kept out of the
			// scene list, rather than the prefab's saved components and children as in Unity.
			if (file.EndsWith(".prefab"))
			{
				var prefab = new GameObject(Path.GetFileNameWithoutExtension(file));
				GameObject.sScene.Remove(prefab);
				return prefab;
			}
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object
		{
			if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
			{
				return Load(path) as T;
			}
			string file = Find(path);
			if (file == null)
			{
				return null;
			}
			var asset = (T)Activator.CreateInstance(typeof(T), true);
			JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
			return asset;
		}

		/// <summary>
		/// Loads at once and returns an operation that is already done, while in Unity the request
		/// can complete on a later frame.
		/// </summary>
		public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path), progress = 1, isDone = true };

		/// <summary>
		/// Does nothing here, while Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1, isDone = true };
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public class Camera : Behaviour
	{
		public static Camera main => FindObjectOfType<Camera>();

		/// <summary>
		/// Orthographic, with screen and world units alike.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
	}

	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		/// <summary>
		/// Ignores the ray's direction and its z, and tests only BoxColliders whose x and y extents
		/// hold the origin, unlike Unity, which casts along the ray against every collider.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray) => EngineHost.Components<BoxCollider>()
			.Where(c => Math.Abs(ray.origin.x - c.transform.position.x) <= c.size.x / 2 && Math.Abs(ray.origin.y - c.transform.position.y) <= c.size.y / 2)
			.Select(c => new RaycastHit { transform = c.transform }).ToArray();
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
	}

	public static class GUILayout
	{
		/// <summary>
		/// Draws nothing and is true only when the label matches the one that EngineHost.Press
		/// queued for this frame; in Unity it draws a button and reports a click.
		/// </summary>
		public static bool Button(string text) => text == EngineHost.sPressed;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text { get; set; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_Calls.Add(call);

		public void Invoke()
		{
			foreach (var call in m_Calls.ToList())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static AsyncOperation sLoading;
		static string sLoadingScene;

		/// <summary>
		/// Raised once the scene has replaced the last one (host: it builds that scene).
		/// </summary>
		public static event Action<Scene> sceneLoaded;

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			sLoadingScene = sceneName;
			return sLoading = new AsyncOperation();
		}

		internal static void Tick()
		{
			if (sLoading == null)
			{
				return;
			}
			if (sLoading.progress < 0.9f || !sLoading.allowSceneActivation)
			{
				sLoading.progress = 0.9f;
				return;
			}
			foreach (var go in GameObject.sScene.Where(go => !go.m_Kept && go.transform.parent == null).ToList())
			{
				go.Kill();
			}
			var loading = sLoading;
			sLoading = null;
			loading.progress = 1;
			loading.isDone = true;
			sceneLoaded?.Invoke(new Scene { name = sLoadingScene });
		}
	}
}

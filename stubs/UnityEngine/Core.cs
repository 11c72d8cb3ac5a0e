// Stand-in of the Unity engine: objects, components, transforms, behaviours, coroutines and the
// frame loop that a host drives. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Num = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static void Destroy(Object pObj)
		{
			if (pObj is not null)
				Engine.destroyQueue.Add(pObj);
		}

		// A prefab from Resources is built afresh by its builder for each copy.
		public static T Instantiate<T>(T pOriginal) where T : Object => (T)(Object)((GameObject)(Object)pOriginal).builder();

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object
	{
		internal Func<GameObject> builder;
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		// A RectTransform among the types becomes the object's transform, as for UI objects.
		public GameObject(string pName = "GameObject", params Type[] pTypes)
		{
			name = pName;
			transform = pTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type nnType in pTypes.Where(t => t != typeof(RectTransform)))
				AddComponent(nnType);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes, and no OnEnable or OnDisable is sent, as Unity would send.
		/// </summary>
		public void SetActive(bool pActive) { activeSelf = pActive; }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type pType)
		{
			var pComp = (Component)Activator.CreateInstance(pType);
			pComp.gameObject = this;
			components.Add(pComp);
			if (pComp is MonoBehaviour pBehaviour)
			{
				Engine.behaviours.Add(pBehaviour);
				// Awake runs here even when the object is inactive, and no OnEnable follows, while
				// Unity runs Awake only once the object is active.
				pBehaviour.Send("Awake");
			}
			return pComp;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>()
		{
			// The object's own component is returned even when the object is inactive, unlike
			// Unity, which by default looks only on active objects.
			T pFound = GetComponent<T>();
			for (int i = 0; i < transform.childCount && pFound == null; i++)
			{
				if (transform.GetChild(i).gameObject.activeSelf)
					pFound = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			}
			return pFound;
		}

		public static GameObject Find(string pName) => Engine.objects.FirstOrDefault(g => g.name == pName && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component
	{
		Transform parentNode;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentNode; set => SetParent(value); }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];

		internal Num.Matrix4x4 LocalToWorld
		{
			get
			{
				var pLocal = Num.Matrix4x4.CreateScale(localScale.N) * Num.Matrix4x4.CreateFromQuaternion(localRotation.N) * Num.Matrix4x4.CreateTranslation(localPosition.N);
				return parentNode is null ? pLocal : pLocal * parentNode.LocalToWorld;
			}
		}
		public Vector3 TransformPoint(Vector3 p) => Vector3.From(Num.Vector3.Transform(p.N, LocalToWorld));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Num.Matrix4x4.Invert(LocalToWorld, out var pInverse);
			return Vector3.From(Num.Vector3.Transform(p.N, pInverse));
		}

		public Vector3 position
		{
			get => parentNode is null ? localPosition : parentNode.TransformPoint(localPosition);
			set => localPosition = parentNode is null ? value : parentNode.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentNode is null ? localRotation : parentNode.rotation * localRotation;
			set => localRotation = parentNode is null ? value : Quaternion.Inverse(parentNode.rotation) * value;
		}
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale
		{
			get
			{
				Vector3 pScale = parentNode is null ? Vector3.one : parentNode.lossyScale;
				return new Vector3(pScale.x * localScale.x, pScale.y * localScale.y, pScale.z * localScale.z);
			}
		}

		public void SetParent(Transform pParent, bool pWorldPositionStays = true)
		{
			Vector3 pPos = position, pScale = lossyScale;
			Quaternion pRot = rotation;
			parentNode?.children.Remove(this);
			parentNode = pParent;
			pParent?.children.Add(this);
			if (!pWorldPositionStays)
				return;
			position = pPos;
			rotation = pRot;
			Vector3 pParentScale = pParent is null ? Vector3.one : pParent.lossyScale;
			localScale = new Vector3(pScale.x / pParentScale.x, pScale.y / pParentScale.y, pScale.z / pParentScale.z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator pRoutine)
		{
			var pCoroutine = new Coroutine { owner = this, routine = pRoutine };
			// On an inactive owner the first step is dropped without a word, where Unity refuses
			// to start the coroutine and logs an error.
			Engine.Step(pCoroutine);
			return pCoroutine;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		// Engine messages are found by name at any access level, on base classes too.
		internal void Send(string pMessage)
		{
			if (!methods.TryGetValue((GetType(), pMessage), out MethodInfo pMethod))
			{
				for (Type t = GetType(); t != null && pMethod == null; t = t.BaseType)
					pMethod = t.GetMethod(pMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(GetType(), pMessage)] = pMethod;
			}
			try
			{
				pMethod?.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float pSeconds) { seconds = pSeconds; }
	}
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;
		internal bool endOfFrame;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string pHeader) { }
	}

	public static class Time
	{
		/// <summary>
		/// Each frame is a fixed 1/60 s and time only counts frames, where Unity measures the real
		/// time that has passed.
		/// </summary>
		public static float deltaTime => 1f / 60f;
		public static float time => Engine.frameCount / 60f;
	}

	/// <summary>
	/// The host's side of the stand-in: it runs frames, resets the scene and lists its roots.
	/// </summary>
	public static class Engine
	{
		internal static int frameCount;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();

		public static IEnumerable<GameObject> Roots() => objects.Where(g => g.transform.parent is null).ToArray();

		static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

		internal static void Step(Coroutine c)
		{
			c.frame = frameCount;
			if (!Live(c.owner) || !c.routine.MoveNext())
			{
				coroutines.Remove(c);
				return;
			}
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			// A yielded Coroutine gets no wait here and simply resumes next frame, while Unity
			// waits for the nested coroutine to finish.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			if (!coroutines.Contains(c))
				coroutines.Add(c);
		}

		/// <summary>
		/// One frame of 1/60 s: Starts, Updates, coroutines, end-of-frame coroutines, destroys.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			foreach (MonoBehaviour nnBehaviour in behaviours.ToArray())
			{
				if (Live(nnBehaviour) && !nnBehaviour.started)
				{
					nnBehaviour.started = true;
					nnBehaviour.Send("Start");
				}
			}
			// Only Start and Update are sent each frame, and LateUpdate and FixedUpdate, which
			// Unity also calls, never are.
			foreach (MonoBehaviour nnBehaviour in behaviours.ToArray())
			{
				if (Live(nnBehaviour) && nnBehaviour.started)
					nnBehaviour.Send("Update");
			}
			foreach (Coroutine nnCoroutine in coroutines.ToArray())
			{
				if (!nnCoroutine.endOfFrame && nnCoroutine.frame < frameCount && Time.time >= nnCoroutine.resumeAt)
					Step(nnCoroutine);
			}
			foreach (Coroutine nnCoroutine in coroutines.ToArray())
			{
				if (nnCoroutine.endOfFrame)
					Step(nnCoroutine);
			}
			foreach (Object nnObj in destroyQueue.ToArray())
				DestroyNow(nnObj);
			destroyQueue.Clear();
			Input.EndFrame();
		}

		static void DestroyNow(Object pObj)
		{
			if (pObj.destroyed)
				return;
			if (pObj is GameObject pGameObject)
			{
				for (int i = pGameObject.transform.childCount - 1; i >= 0; i--)
					DestroyNow(pGameObject.transform.GetChild(i).gameObject);
				foreach (Component nnComp in pGameObject.components.ToArray())
					DestroyNow(nnComp);
				pGameObject.transform.SetParent(null, false);
				objects.Remove(pGameObject);
			}
			else if (pObj is Component pComp)
			{
				pComp.gameObject.components.Remove(pComp);
				if (pComp is MonoBehaviour pBehaviour)
				{
					behaviours.Remove(pBehaviour);
					// Only OnDestroy is sent here, while Unity first sends OnDisable to a
					// behaviour that is still enabled and active.
					pBehaviour.Send("OnDestroy");
				}
			}
			pObj.destroyed = true;
		}

		/// <summary>
		/// Drops the whole scene at once, without OnDestroy, for a fresh start in the same process.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject nnObj in objects)
			{
				nnObj.destroyed = true;
				nnObj.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			frameCount = 0;
			Application.quitRequested = false;
			Input.EndFrame();
		}
	}
}

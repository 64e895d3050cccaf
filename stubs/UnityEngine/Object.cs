// Stand-in for the Unity engine (UnityEngine, Unity 3.5/4 API): objects, components, behaviours and
// messages. A plain engine: GameObjects with per-object `active` (Unity 3.5), components looked up by
// type, Awake/Start/Update driven by Engine (Engine.cs), messages found by name through reflection,
// Destroy at the end of the frame, Instantiate cloning a hierarchy as Unity clones prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		private string mName;
		internal bool mDestroyed;
		internal bool mDestroyQueued;

		public virtual string name { get { return mName; } set { mName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) { return an && bn; }
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
		/// <summary>
		/// Unity writes the type with its namespace, as in "(UnityEngine.GameObject)"; this stub
		/// uses the short type name.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.mDestroyQueued) { return; }
			obj.mDestroyQueued = true;
			Engine.QueueDestroy(obj);
		}

		/// <summary>
		/// Empty body: Unity keeps the object alive across scene loads, while this stub does
		/// nothing with it.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public override string name { get { return mGameObject != null ? mGameObject.name : base.name; } set { if (mGameObject != null) { mGameObject.name = value; } else { base.name = value; } } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
		public void SendMessageUpwards(string methodName, object value) { mGameObject.SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { mGameObject.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		private bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActive = true;
		internal bool mIsAsset;
		private Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			mIsAsset = Engine.sBuildingAsset;
			mTransform = new Transform();
			Attach(mTransform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		// Unity 3.5: each object has its own flag; children keep theirs.
		public bool active
		{
			get { return mActive; }
			set { mActive = value; if (value) { Engine.AwakeObject(this); } }
		}

		public void SetActiveRecursively(bool state)
		{
			mActive = state;
			foreach (Transform child in mTransform.mChildren.ToArray()) { child.gameObject.SetActiveRecursively(state); }
			if (state) { Engine.AwakeObject(this); }
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in mComponents) { if (c is T && !c.mDestroyed) { return (T)c; } }
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents) { if (type.IsInstanceOfType(c) && !c.mDestroyed) { return c; } }
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// Active objects only, this one first, depth first, as Unity.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		private static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			if (!go.mActive || go.mDestroyed) { return; }
			foreach (Component c in go.mComponents) { if (c is T && !c.mDestroyed) { list.Add((T)c); } }
			foreach (Transform child in go.mTransform.mChildren) { Collect(child.gameObject, list); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(req.m_Type0) == null) { AddComponent(req.m_Type0); }
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (mActive) { Engine.AwakeObject(this); }
			return c;
		}

		internal void Attach(Component c)
		{
			c.mGameObject = this;
			mComponents.Add(c);
			Engine.Register(c);
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = mTransform; t != null; t = t.parent) { received |= Engine.Send(t.gameObject, methodName, value); }
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		private static bool Broadcast(GameObject go, string methodName, object value)
		{
			bool received = Engine.Send(go, methodName, value);
			foreach (Transform child in go.mTransform.mChildren.ToArray()) { received |= Broadcast(child.gameObject, methodName, value); }
			return received;
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform mParent;
		[NonSerialized] internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition = Vector3.zero;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public int childCount { get { return mChildren.Count; } }

		public Vector3 lossyScale { get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
		}

		// Setting the parent keeps the world position and rotation, as Unity does.
		public Transform parent
		{
			get { return mParent; }
			// Only position and rotation are restored below. localScale is left as it is, so the
			// world scale (lossyScale) changes under a scaled parent, whereas Unity also adjusts
			// localScale to keep the world scale.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (mParent != null) { mParent.mChildren.Remove(this); }
				mParent = value;
				if (value != null) {
					value.mChildren.Add(this);
					if (value.gameObject.mIsAsset) { Engine.MarkAsset(gameObject); }
				}
				position = p;
				rotation = r;
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.mChildren.FirstOrDefault(c => c.gameObject.name == part && !c.mDestroyed);
				if (t == null) { return null; }
			}
			return t;
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
	}
}

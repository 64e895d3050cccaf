// Stand-in for the Unity engine (UnityEngine, Unity 3.5/4 API): the player loop. Not a Unity type:
// the program that plays the Unity player's part (example/) builds a scene between BeginScene and
// EndScene, then calls RunFrame for each frame: Start, FixedUpdate, Update, LateUpdate, animations,
// then the destroys queued during the frame. Messages and lifecycle methods are found by name through
// reflection (the most derived method of that name, any access), as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds every object and component in flat lists and drives them by flags: AwakeObject gives
	/// each behaviour Awake once, returning at once while a scene or clone is being built and
	/// skipping assets and inactive or destroyed objects; Start comes on the first frame a
	/// behaviour is awake, enabled and active; destroys wait in a queue until the frame ends, and
	/// method lookups are cached per type and name.
	/// </summary>
	public static class Engine
	{
		public const int FRAME_RATE = 60;

		private static readonly List<GameObject> sObjects = new List<GameObject>();
		private static readonly List<Component> sComponents = new List<Component>();
		private static readonly List<Object> sDestroyQueue = new List<Object>();
		private static readonly Dictionary<string, MethodInfo[]> sMethods = new Dictionary<string, MethodInfo[]>();
		private static bool sLoading;
		internal static bool sBuildingAsset;

		// Exceptions thrown by game code during messages: Unity logs them and goes on.
		public static int ExceptionCount { get; private set; }

		public static IEnumerable<GameObject> SceneObjects { get { return sObjects.Where(o => !o.mDestroyed && !o.mIsAsset); } }

		// Creates an asset (a prefab): it is not part of the scene, never wakes or updates.
		public static GameObject NewAsset(string name)
		{
			sBuildingAsset = true;
			try { return new GameObject(name); } finally { sBuildingAsset = false; }
		}

		public static void BeginScene() { sLoading = true; }

		public static void EndScene()
		{
			sLoading = false;
			foreach (GameObject go in sObjects.ToArray()) { AwakeObject(go); }
		}

		// Unloads everything, as a new start of the player does.
		public static void UnloadScene()
		{
			foreach (GameObject go in sObjects) { go.mDestroyed = true; foreach (Component c in go.mComponents) { c.mDestroyed = true; } }
			sObjects.Clear();
			sComponents.Clear();
			sDestroyQueue.Clear();
			ExceptionCount = 0;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
		}

		public static void RunFrame()
		{
			Time.Advance();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (IsRunning(mb) && !mb.mStarted) { mb.mStarted = true; Invoke(mb, "Start", null, false); }
			}
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it on its own fixed
			// timestep, so at 60 frames a second it falls in some frames and not in others.
			Call("FixedUpdate");
			Call("Update");
			Call("LateUpdate");
			// Animations advance after LateUpdate here, so LateUpdate sees the scale sampled in
			// the previous frame; Unity evaluates animations between Update and LateUpdate.
			foreach (Animation a in sComponents.OfType<Animation>().ToArray()) {
				if (!a.mDestroyed && a.gameObject.mActive && !a.gameObject.mIsAsset) { a.Advance(Time.deltaTime); }
			}
			ProcessDestroys();
			Input.EndFrame();
		}

		public static void ApplicationPause(bool pause)
		{
			foreach (MonoBehaviour mb in Behaviours()) {
				if (IsAlive(mb)) { Invoke(mb, "OnApplicationPause", pause, true); }
			}
		}

		private static void Call(string method)
		{
			foreach (MonoBehaviour mb in Behaviours()) {
				if (IsRunning(mb) && mb.mStarted) { Invoke(mb, method, null, false); }
			}
		}

		private static MonoBehaviour[] Behaviours() { return sComponents.OfType<MonoBehaviour>().ToArray(); }

		private static bool IsAlive(Component c) { return !c.mDestroyed && !c.gameObject.mDestroyed && c.gameObject.mActive && !c.gameObject.mIsAsset; }
		private static bool IsRunning(MonoBehaviour mb) { return IsAlive(mb) && mb.enabled && mb.mAwoken; }

		internal static void Register(GameObject go) { sObjects.Add(go); }
		internal static void Register(Component c) { sComponents.Add(c); }

		internal static void MarkAsset(GameObject go)
		{
			go.mIsAsset = true;
			foreach (Transform child in go.transform.mChildren) { MarkAsset(child.gameObject); }
		}

		internal static void AwakeObject(GameObject go)
		{
			if (sLoading || go.mIsAsset || !go.mActive || go.mDestroyed) { return; }
			foreach (Component c in go.mComponents.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.mAwoken && !mb.mDestroyed) {
					mb.mAwoken = true;
					Invoke(mb, "Awake", null, false);
				}
			}
		}

		// SendMessage: every component of an active object that has the method gets it.
		internal static bool Send(GameObject go, string method, object value)
		{
			if (go.mDestroyed || !go.mActive) { return false; }
			bool received = false;
			foreach (Component c in go.mComponents.ToArray()) {
				if (!c.mDestroyed && Invoke(c, method, value, true)) { received = true; }
			}
			// Unity's SendMessage by default logs an error when no component has the method, while
			// this only returns false.
			return received;
		}

		internal static void Invoke(Component target, string method) { Invoke(target, method, null, false); }

		private static bool Invoke(Component target, string method, object value, bool withValue)
		{
			MethodInfo m = FindMethod(target.GetType(), method, value, withValue);
			if (m == null) { return false; }
			try {
				m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : null);
			} catch (TargetInvocationException e) {
				ExceptionCount++;
				Debug.LogError(e.InnerException.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		private static MethodInfo FindMethod(Type type, string name, object value, bool withValue)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!sMethods.TryGetValue(key, out found)) {
				found = new MethodInfo[0];
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
					if (found.Length > 0) { break; }
				}
				sMethods[key] = found;
			}
			foreach (MethodInfo m in found) {
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && withValue && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) { return m; }
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == 0);
		}

		internal static void QueueDestroy(Object obj) { sDestroyQueue.Add(obj); }

		private static void ProcessDestroys()
		{
			while (sDestroyQueue.Count > 0) {
				Object obj = sDestroyQueue[0];
				sDestroyQueue.RemoveAt(0);
				if (obj.mDestroyed) { continue; }
				if (obj is GameObject) {
					GameObject go = (GameObject)obj;
					if (go.transform.mParent != null) { go.transform.mParent.mChildren.Remove(go.transform); }
					DestroyNow(go);
				} else if (obj is Transform) {
					Object.Destroy(((Transform)obj).gameObject);
				} else {
					Component c = (Component)obj;
					c.mDestroyed = true;
					c.gameObject.mComponents.Remove(c);
					sComponents.Remove(c);
				}
			}
		}

		private static void DestroyNow(GameObject go)
		{
			go.mDestroyed = true;
			foreach (Transform child in go.transform.mChildren.ToArray()) { DestroyNow(child.gameObject); }
			foreach (Component c in go.mComponents) { c.mDestroyed = true; sComponents.Remove(c); }
			sObjects.Remove(go);
		}

		// Instantiate: clones the hierarchy with its components; serialized fields are copied and
		// references into the original point at their clones, as Unity does for prefabs.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = sLoading;
			sLoading = true;
			GameObject copy;
			try {
				copy = CloneTree(src, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToArray()) {
					if (pair.Key is Component) { CopyFields(pair.Key, pair.Value, map); }
				}
			} finally {
				sLoading = wasLoading;
			}
			copy.name = src.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			WakeTree(copy);
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		private static void WakeTree(GameObject go)
		{
			AwakeObject(go);
			foreach (Transform child in go.transform.mChildren.ToArray()) { WakeTree(child.gameObject); }
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.mActive = src.mActive;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.mParent = parent;
			if (parent != null) { parent.mChildren.Add(go.transform); }
			foreach (Component c in src.mComponents) {
				if (c is Transform || c.mDestroyed) { continue; }
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.mChildren) { CloneTree(child.gameObject, go.transform, map); }
			return go;
		}

		private static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly && !engine) { continue; }
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) { continue; }
					if (f.DeclaringType == typeof(Component) || f.Name == "mAwoken" || f.Name == "mStarted") { continue; }
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) { return value; }
			object mapped;
			if (map.TryGetValue(value, out mapped)) { return mapped; }
			if (value is Object) { return value; }
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) { copy.SetValue(Remap(array.GetValue(i), map), i); }
				return copy;
			}
			System.Collections.IList list = value as System.Collections.IList;
			if (list != null && value.GetType().IsGenericType) {
				System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) { copy.Add(Remap(item, map)); }
				return copy;
			}
			if (value.GetType().IsSerializable && !(value is Delegate)) {
				object copy = Activator.CreateInstance(value.GetType(), true);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			// Delegates and objects of non-serializable classes are shared with the original here;
			// Unity does not serialize such fields, so its clone keeps whatever value its own
			// initializer gives.
			return value;
		}
	}
}

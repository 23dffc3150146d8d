// Stand-in of the Unity engine: the player loop. Unity's runtime calls the scripts' messages frame by frame;
// here the host (or a test) drives it with Engine.Step. Also scene loading through registered scene setups,
// coroutines, Invoke timers, deferred Destroy and message dispatch by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeTime;
		internal int yieldFrame;
		internal bool done;
	}

	public static class Engine
	{
		/// <summary>Where the game's log lines, sounds, URLs and scene loads are written.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Exceptions thrown by the game's code; Unity logs them and goes on with the frame.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get; internal set; }

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<AudioSource> pendingPlay = new List<AudioSource>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Object>> pendingDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly List<Action> nextFrame = new List<Action>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static int deferDepth;
		static string pendingScene;
		static float fixedAccumulator;

		public static void Log(string line) { if (Output != null) Output(line); }
		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Exceptions.Add(e);
			string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
			Log(e.GetType().Name + ": " + e.Message + " " + at);
		}

		public static void RegisterScene(string name, Action setup) { scenes[name] = setup; }

		/// <summary>Replaces the scene now: everything not kept by DontDestroyOnLoad is destroyed and the setup builds the new one.</summary>
		public static bool LoadScene(string name)
		{
			Action setup;
			if (!scenes.TryGetValue(name, out setup)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene of that name is registered");
				return false;
			}
			Log("[scene] " + name);
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy && !go.isTemplate) DestroyNow(go);
			}
			Application.loadedLevelName = name;
			deferDepth++;
			try {
				setup();
			} catch (Exception e) {
				LogException(e);
			} finally {
				EndDefer();
			}
			return true;
		}
		internal static void RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene of that name is registered");
				return;
			}
			pendingScene = name;
		}

		/// <summary>Destroys everything, kept objects too, and resets time, input and the saved preferences (to an empty store in memory).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); pendingPlay.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			invokes.Clear(); nextFrame.Clear(); loads.Clear(); Exceptions.Clear();
			deferDepth = 0; pendingScene = null; fixedAccumulator = 0; QuitRequested = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.SetFile(null); Resources.Reset(); Messages.Reset();
			Social.Reset(); Advertisements.Advertisement.Reset(); Application.Reset(); Screen.width = 640; Screen.height = 1136;
		}

		public static void NextFrame(Action action) { nextFrame.Add(action); }

		/// <summary>An empty GameObject template outside the scene, as a prefab asset is.</summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isTemplate = true;
			return go;
		}

		/// <summary>Delivers OnTriggerEnter2D to the touched object's scripts (with other's collider) and to other's (with touched's).</summary>
		public static void Trigger(GameObject touched, GameObject other)
		{
			if (!Touchable(touched)) return;
			Messages.Send(touched, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
			Messages.Send(other, "OnTriggerEnter2D", touched.GetComponent<Collider2D>());
		}
		/// <summary>Delivers OnCollisionEnter2D to both objects' scripts.</summary>
		public static void Collide(GameObject touched, GameObject other)
		{
			if (!Touchable(touched)) return;
			Messages.Send(touched, "OnCollisionEnter2D", new Collision2D(other));
			Messages.Send(other, "OnCollisionEnter2D", new Collision2D(touched));
		}

		/// <summary>A contact needs an enabled collider (an object without one is taken as touchable).</summary>
		static bool Touchable(GameObject go)
		{
			Collider2D[] cs = go.GetComponents<Collider2D>();
			return cs.Length == 0 || cs.Any(c => c.enabled);
		}

		/// <summary>Runs frames of dt seconds for the given time.</summary>
		public static void Run(float seconds, float dt = 1f / 30)
		{
			for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += dt) Step(dt);
		}

		/// <summary>One frame: FixedUpdate steps, Start, Update, coroutines, Invoke, LateUpdate, end of frame, destroys, scene load.</summary>
		public static void Step(float dt = 1f / 30)
		{
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
			Time.BeginFrame(dt);
			Input.BeginFrame();
			foreach (Action a in nextFrame.ToArray()) { nextFrame.Remove(a); Safe(a); }
			StartPending();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				ForEachBehaviour("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			StartPending();
			ForEachBehaviour("Update");
			ResumeCoroutines(false);
			foreach (var inv in invokes.Where(i => i.Item3 <= Time.time).ToArray()) {
				invokes.Remove(inv);
				if (inv.Item1 && inv.Item1.isActiveAndEnabled) Messages.Call(inv.Item1, inv.Item2, null, false);
			}
			foreach (AsyncOperation op in loads.ToArray()) op.Tick();
			ForEachBehaviour("LateUpdate");
			ResumeCoroutines(true);
			foreach (var d in pendingDestroy.Where(p => p.Key <= Time.time).ToArray()) {
				pendingDestroy.Remove(d);
				if (d.Value) DestroyNow(d.Value);
			}
			Time.frameCount++;
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		static void Safe(Action a) { try { a(); } catch (Exception e) { LogException(e); } }

		static void StartPending()
		{
			for (int pass = 0; pass < 10; pass++) {
				MonoBehaviour[] todo = behaviours.Where(b => !b.started && b.awoken && b.isActiveAndEnabled).ToArray();
				if (todo.Length == 0) return;
				foreach (MonoBehaviour b in todo) {
					if (b.started || !b.isActiveAndEnabled) continue;
					b.started = true;
					object r = Messages.Call(b, "Start", null, false);
					if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, null);
				}
			}
		}

		static void ForEachBehaviour(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.started && b.isActiveAndEnabled) Messages.Call(b, message, null, false);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => !go.destroyed && !go.IsTemplate).ToArray();
		}
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			AudioSource audio = c as AudioSource;
			if (audio != null && !c.gameObject.IsTemplate && c.gameObject.activeInHierarchy) PlayOnAwake(audio);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.IsTemplate) return;
			behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy) Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (deferDepth > 0) {
				if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb);
				return;
			}
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Messages.Call(mb, "Awake", null, false);
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
				mb.enableCalled = true;
				Messages.Call(mb, "OnEnable", null, false);
			}
		}

		internal static void BeginDefer() { deferDepth++; }
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			while (pendingAwake.Count > 0) {
				MonoBehaviour mb = pendingAwake[0];
				pendingAwake.RemoveAt(0);
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Awake(mb);
			}
			foreach (AudioSource a in pendingPlay.ToArray()) {
				pendingPlay.Remove(a);
				PlayOnAwake(a);
			}
		}

		/// <summary>An audio source set to play on awake plays its clip when its object wakes or is switched on
		/// (after a scene's or a copy's fields are set).</summary>
		static void PlayOnAwake(AudioSource a)
		{
			if (deferDepth > 0) {
				if (!pendingPlay.Contains(a)) pendingPlay.Add(a);
				return;
			}
			if (a.playOnAwake && a.enabled && a.clip != null && !a.destroyed && a.gameObject.activeInHierarchy) a.Play();
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (active) foreach (AudioSource a in go.components.OfType<AudioSource>()) PlayOnAwake(a);
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (active) {
					if (!mb.awoken) Awake(mb);
					else if (mb.enabled && !mb.enableCalled) { mb.enableCalled = true; Messages.Call(mb, "OnEnable", null, false); }
				} else {
					if (mb.enableCalled) { mb.enableCalled = false; Messages.Call(mb, "OnDisable", null, false); }
					StopCoroutines(mb, c => true);
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) {
				if (t.gameObject.activeFlag) ActiveChanged(t.gameObject, active);
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken) return;
			if (enabled && !mb.enableCalled) { mb.enableCalled = true; Messages.Call(mb, "OnEnable", null, false); }
			else if (!enabled && mb.enableCalled) { mb.enableCalled = false; Messages.Call(mb, "OnDisable", null, false); }
		}

		internal static void Reparented(GameObject go, bool wasActive)
		{
			if (go.activeInHierarchy != wasActive && go.activeFlag) ActiveChanged(go, !wasActive);
		}

		internal static void ScheduleDestroy(Object obj, float t) { pendingDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.transformComponent.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			// A Transform passed here is only flagged destroyed, with no log line and no change to
			// its object; Unity refuses to destroy a transform and logs an error.
			if (comp != null && !(comp is Transform)) {
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (mb.enableCalled) { mb.enableCalled = false; Messages.Call(mb, "OnDisable", null, false); }
				if (mb.awoken) Messages.Call(mb, "OnDestroy", null, false);
				StopCoroutines(mb, co => true);
				invokes.RemoveAll(i => i.Item1 == mb);
				behaviours.Remove(mb);
				pendingAwake.Remove(mb);
			}
			if (!(c is Transform)) c.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) {
				c.done = true;
				coroutines.Remove(c);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			invokes.Add(Tuple.Create(owner, methodName, Time.time + time));
		}

		static void Advance(Coroutine co)
		{
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					LogException(e);
					more = false;
					co.stack.Clear();
				}
				if (co.done) return;
				if (!more) {
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitFor = y;
				co.yieldFrame = Time.frameCount;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) co.resumeTime = Time.time + w.seconds;
				return;
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				object w = co.waitFor;
				bool ready;
				// Any value not tested below, an AsyncOperation included, resumes the coroutine on
				// the next frame; Unity waits until an AsyncOperation is done.
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || co.yieldFrame >= Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.resumeTime && Time.timeScale > 0;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else ready = true;
				if (ready) Advance(co);
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Calls the scripts' methods by name, as Unity's messages do (private methods too).</summary>
	internal static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly HashSet<string> reported = new HashSet<string>();

		internal static void Reset() { reported.Clear(); }

		static MethodInfo Find(Type type, string name, bool withArg)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				}
				byName[name] = found = list.ToArray();
			}
			MethodInfo best = null;
			foreach (MethodInfo m in found) {
				int n = m.GetParameters().Length;
				if (withArg ? n == 1 : n == 0) return m;
				if (best == null) best = m;
			}
			return best;
		}

		/// <summary>Calls target's method by name; returns what it returns (null if there is none).</summary>
		internal static object Call(object target, string name, object arg, bool withArg)
		{
			MethodInfo m = Find(target.GetType(), name, withArg);
			return m == null ? null : Invoke(target, m, arg);
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			// As in Unity, an argument of another type (an int for a float too) is not converted: nothing is called.
			if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) {
				Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + " with a " + arg.GetType().Name + " argument");
				return null;
			}
			object[] args = ps.Length == 0 ? null : new object[] { arg };
			try {
				return m.Invoke(target, args);
			} catch (Exception e) {
				Engine.LogException(e);
				return null;
			}
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (mb.destroyed) continue;
				MethodInfo m = Find(mb.GetType(), name, value != null);
				if (m == null) continue;
				any = true;
				object r = Invoke(mb, m, value);
				if (r is IEnumerator) Engine.StartCoroutine(mb, (IEnumerator)r, null);
			}
			return any;
		}

		internal static void NoReceiver(string name)
		{
			if (reported.Add(name)) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}

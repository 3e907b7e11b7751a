// Stand-in for the Unity engine's player loop and scene loading. This is the stand-in's own API,
// used only by the host program: it builds scenes through SceneBuilder, runs one frame per Step()
// (Start, FixedUpdate, Update, coroutines, then pending destroys and level loads) and delivers the
// contacts that the physics engine would find (Contact).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading;
		static string pendingLevel;

		// Builds the named scene's objects; set by the host.
		public static Action<string> SceneBuilder;
		// The scenes in build order, for Application.LoadLevel(int) and Application.loadedLevel.
		public static string[] SceneNames = new string[0];
		public static float FrameSeconds = 1f / 30f;
		public static string LoadedLevelName = "";
		// Exceptions thrown by the scripts' messages, as the engine's console would show them.
		public static readonly List<string> Errors = new List<string>();

		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed).ToList(); }
		internal static IEnumerable<Component> AllComponents() { return components.Where(c => !c.destroyed).ToList(); }

		internal static Array TypedArray(Type type, IEnumerable<object> items)
		{
			object[] list = items.ToArray();
			Array result = Array.CreateInstance(type, list.Length);
			Array.Copy(list, result, list.Length);
			return result;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			components.Add(c);
			if (!loading && c.gameObject.activeInHierarchy) Wake(c);
		}

		static bool Enabled(Component c) { return !(c is Behaviour b) || b.enabled; }
		static bool Runnable(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && Enabled(c); }

		static void Wake(Component c)
		{
			c.awoken = true;
			Call(c, "Awake");
			if (Enabled(c) && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		static List<Component> Subtree(GameObject go)
		{
			var found = new List<Component>();
			void Walk(Transform t)
			{
				found.AddRange(t.gameObject.components.Where(c => !c.destroyed));
				foreach (Transform child in t) if (child.gameObject.activeSelf) Walk(child);
			}
			Walk(go.transform);
			return found;
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (loading) return;
			foreach (Component c in Subtree(go))
			{
				if (c.destroyed || c.gameObject.activeInHierarchy != nowActive) continue;
				if (nowActive)
				{
					if (!c.awoken) Wake(c);
					else if (Enabled(c)) Call(c, "OnEnable");
				}
				else
				{
					coroutines.RemoveAll(co => co.owner == c);
					if (c.awoken && Enabled(c)) Call(c, "OnDisable");
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading || !b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
			Call(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			methods[(type, name)] = found;
			return found;
		}

		static void Call(Component c, string name, object arg = null) { Invoke(c, name, arg); }

		// Calls a magic method or a SendMessage target by name; false when the class has none.
		internal static bool Invoke(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { arg };
			object result;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				// as the engine does, a script's exception is logged and the frame goes on
				Errors.Add(c.GetType().Name + "." + name + ": " + e.InnerException);
				Console.Error.WriteLine(Errors[Errors.Count - 1]);
				return true;
			}
			if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			if (Advance(co)) coroutines.Add(co);
			return co;
		}

		// Runs the coroutine to its next yield; false when it has ended.
		static bool Advance(Coroutine co)
		{
			co.frame = Time.frameCount;
			if (!co.routine.MoveNext()) return false;
			co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!coroutines.Contains(co) || co.frame == Time.frameCount || Time.time < co.resumeAt) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy || !Advance(co)) coroutines.Remove(co);
			}
		}

		internal static void MarkForDestroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !obj.destroyed && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) go.SetActive(false);
				foreach (Component c in go.GetComponentsInChildren<Component>(true)) { c.destroyed = true; c.gameObject.destroyed = true; }
				go.transform.parent = null;
			}
			else if (obj is Component c)
			{
				coroutines.RemoveAll(co => co.owner == c);
				if (c.awoken && Runnable(c)) Call(c, "OnDisable");
				c.destroyed = true;
			}
		}

		static void FlushDestroys()
		{
			while (toDestroy.Count > 0)
			{
				List<Object> batch = toDestroy.ToList();
				toDestroy.Clear();
				batch.ForEach(DestroyNow);
			}
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		public static void LoadLevelAtEndOfFrame(string name) { pendingLevel = name; }

		// Loads a scene at once: the old scene's objects go, save those kept by DontDestroyOnLoad.
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			toDestroy.AddRange(objects.Where(o => o.transform.parent == null && !o.keepOnLoad));
			FlushDestroys();
			coroutines.RemoveAll(co => co.owner.destroyed);
			LoadedLevelName = name;
			Time.timeSinceLevelLoad = 0f;
			loading = true;
			try { SceneBuilder?.Invoke(name); }
			finally { loading = false; }
			foreach (Component c in components.ToList())
				if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
		}

		// Start runs once, before the first Update or physics step of a running component.
		static void RunPendingStarts()
		{
			foreach (Component c in components.ToList())
				if (c.awoken && !c.started && Runnable(c)) { c.started = true; Call(c, "Start"); }
		}

		// One frame of the player loop.
		public static void Step()
		{
			Time.Advance(FrameSeconds);
			RunPendingStarts();
			if (Time.timeScale > 0f)
				foreach (Component c in components.ToList()) if (c.started && Runnable(c)) Call(c, "FixedUpdate");
			foreach (Component c in components.ToList()) if (c.started && Runnable(c)) Call(c, "Update");
			RunCoroutines();
			FlushDestroys();
			Input.EndFrame();
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		// Delivers a contact between two objects to both, as the physics engine would: trigger
		// messages when either collider is a trigger, collision messages otherwise.
		public static void Contact(GameObject a, GameObject b, Vector2? point = null)
		{
			RunPendingStarts();
			Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
			if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy) return;
			if (Physics2D.GetIgnoreLayerCollision(a.layer, b.layer) || Physics2D.IsIgnored(ca, cb)) return;
			Vector2 at = point ?? (Vector2)((a.transform.position + b.transform.position) * 0.5f);
			if (ca.isTrigger || cb.isTrigger)
			{
				foreach (Component c in a.GetComponents<Component>()) Call(c, "OnTriggerEnter2D", cb);
				foreach (Component c in b.GetComponents<Component>()) Call(c, "OnTriggerEnter2D", ca);
			}
			else
			{
				foreach (Component c in a.GetComponents<Component>()) Call(c, "OnCollisionEnter2D", new Collision2D(cb, at));
				foreach (Component c in b.GetComponents<Component>()) Call(c, "OnCollisionEnter2D", new Collision2D(ca, at));
			}
		}

		// Clears everything, kept objects included (between tests).
		public static void Reset()
		{
			toDestroy.AddRange(objects);
			FlushDestroys();
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			pendingLevel = null;
			Errors.Clear();
			Time.Reset();
			Input.EndFrame();
			Physics2D.Reset();
		}
	}
}

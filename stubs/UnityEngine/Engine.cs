// Stand-in for the engine (UnityEngine 3.x): the host's side. It holds the one world, runs
// frames (wake, start, physics, update, coroutines, destroys) and lets the host build levels,
// make prefabs and feed input. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, System.Action> levels = new Dictionary<string, System.Action>();
		public static bool quit;
		internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		internal static List<(Object o, float at)> destroys = new List<(Object, float)>();
		static List<Routine> routines = new List<Routine>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int nextFrame;
			public float until;
		}

		public static void Reset()
		{
			objects.Clear(); levels.Clear(); pending.Clear(); destroys.Clear(); routines.Clear(); Physics.Clear();
			quit = false; frame = 0; Time.time = 0;
			Input.keys.Clear(); Input.buttons.Clear(); Input.mouse.Clear(); Input.axes.Clear();
			Input.wasKeys.Clear(); Input.wasButtons.Clear(); Input.wasMouse.Clear();
			RenderSettings.fogDensity = 0; RenderSettings.ambientLight = Color.black; AudioListener.volume = 1;
			Screen.lockCursor = Screen.fullScreen = false; Screen.width = 1280; Screen.height = 720; Screen.next = null;
			Shader.globals.Clear();
			Random.rng = new System.Random(0);
		}

		// Takes go and all below it out of the scene: only Instantiate copies it.
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>()) objects.Remove(t.gameObject);
			return go;
		}

		/// <summary>
		/// Only Awake, Start and Update are sent, and physics steps once per frame with time fixed
		/// at 1/60 s, unlike Unity, which also calls FixedUpdate, LateUpdate and OnGUI, runs
		/// physics on its own fixed timestep and advances Time.time by the real frame length.
		/// </summary>
		public static void Frame()
		{
			Time.time = ++frame / 60f;
			foreach (MonoBehaviour b in pending.ToList())
				if (b.gameObject.active) Wake(b);
			foreach (MonoBehaviour b in Active<MonoBehaviour>())
				if (!b.started && b.enabled && b.gameObject.active && !b.destroyed)
				{
					b.started = true;
					Message(b, "Start");
				}
			Physics.Step();
			foreach (MonoBehaviour b in Active<MonoBehaviour>())
				if (b.started && b.enabled && b.gameObject.active && !b.destroyed) Message(b, "Update");
			foreach (Routine r in routines.ToList())
				if (r.nextFrame <= frame && Time.time >= r.until - 1e-4f) Step(r);
			foreach (var d in destroys.ToList())
				if (d.at <= Time.time + 1e-4f)
				{
					destroys.Remove(d);
					Kill(d.o);
				}
			if (Screen.next.HasValue)
			{
				Screen.width = Screen.next.Value.width; Screen.height = Screen.next.Value.height;
				Screen.fullScreen = Screen.nextFull; Screen.next = null;
			}
			Input.wasKeys = new HashSet<KeyCode>(Input.keys);
			Input.wasButtons = new HashSet<string>(Input.buttons);
			Input.wasMouse = new HashSet<int>(Input.mouse);
		}

		// The components of type T on active objects, taken before any of them runs.
		internal static List<T> Active<T>() => objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

		static void Wake(MonoBehaviour b)
		{
			pending.Remove(b);
			Message(b, "Awake");
		}

		// Calls a script's message by name, if its class has it; its argument is passed when the
		// method takes one.
		internal static void Message(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) Call(b, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		// An exception in a script is printed, as the engine's console does, and the frame goes on.
		internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) { Report(e.InnerException, b.GetType().Name + "." + m.Name); return; }
			if (result is IEnumerator routine) Run(b, routine);
		}

		static void Report(Exception e, string where) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")");

		internal static void Run(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		// A coroutine ends when its object is destroyed or deactivated.
		static void Step(Routine r)
		{
			bool more = false;
			if (r.owner && r.owner.gameObject.active)
			{
				try { more = r.body.MoveNext(); }
				catch (Exception e) { Report(e, r.owner.GetType().Name + " coroutine"); }
			}
			if (!more) { routines.Remove(r); return; }
			r.nextFrame = frame + 1;
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			o.destroyed = true;
			if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				return;
			}
			if (!(o is GameObject g)) return;
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
			foreach (Component k in g.components) k.destroyed = true;
			g.transform.parentTransform?.children.Remove(g.transform);
			objects.Remove(g);
			pending.RemoveAll(b => b.gameObject == g);
		}

		// Copies the object, its children and components; references inside the copy point to
		// the copy. The copy is woken at once.
		internal static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(original, map);
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
						else if (v is Object[] a)
						{
							Object[] b = (Object[])a.Clone();
							for (int i = 0; i < b.Length; i++)
								if ((object)b[i] != null && map.TryGetValue(b[i], out mapped)) b[i] = mapped;
							f.SetValue(c, b);
						}
						else if (v is Array arr) f.SetValue(c, arr.Clone());
					}
			copy.name = original.name + "(Clone)";
			foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>())
				if (b.gameObject.active) Wake(b);
			return copy;
		}

		static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { active = original.active, tag = original.tag, layer = original.layer };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component k = (Component)c.Clone();
				if (k is MonoBehaviour b) b.started = false;
				map[c] = copy.Attach(k);
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}
	}

	public static class Physics
	{
		// Nearest enabled collider of an active object within distance, skipping colliders the
		// ray starts inside.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = default;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				// Each collider is treated as an axis-aligned box of its size around its position,
				// ignoring rotation, unlike Unity, which tests each collider's own shape.
				Vector3 min = c.transform.position - c.size / 2, max = c.transform.position + c.size / 2;
				if (Inside(ray.origin, min, max)) continue;
				float near = 0, far = float.MaxValue;
				if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
					|| !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
					|| !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)
					|| near > best) continue;
				best = near;
				hit = new RaycastHit { transform = c.transform, collider = c };
			}
			return hit.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}

		static bool Inside(Vector3 p, Vector3 min, Vector3 max) => p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

		static List<Collider> Colliders() => Engine.Active<Collider>().Where(c => c.enabled).ToList();

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Rigidbodies fall and move; colliders of objects with a Rigidbody or a
		// CharacterController that begin to overlap another collider send OnTriggerEnter (when
		// either is a trigger) or OnCollisionEnter to both objects.
		internal static void Step()
		{
			foreach (Rigidbody r in Engine.Active<Rigidbody>())
			{
				if (r.useGravity) r.velocity += Vector3.down * 9.81f * Time.deltaTime;
				r.transform.position += r.velocity * Time.deltaTime;
			}
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all.Where(c => c is CharacterController || c.rigidbody))
				foreach (Collider b in all)
				{
					if (a.gameObject == b.gameObject || now.Contains((b, a)) || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
					string message = a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
					// The other Collider is passed to OnCollisionEnter as well, unlike Unity,
					// which passes a Collision there.
					foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Message(m, message, b);
					foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Message(m, message, a);
				}
			touching = now;
		}

		internal static void Clear() => touching.Clear();

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) / 2;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}
	}
}

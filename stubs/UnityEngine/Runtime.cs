// Stand-in for the Unity player loop (no public Unity type): the engine stand-in's internal machinery.
// Keeps the live objects, runs the life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable,
// OnDestroy), steps coroutines and Invoke timers, destroys at the end of the frame, clones hierarchies
// for Instantiate and fills placeholders. EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Runtime
	{
		const BindingFlags kInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int kMaxPlaceholderDepth = 3;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> s_InAwake = new HashSet<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_TimedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Func<bool>> s_Pollers = new List<Func<bool>>();
		// Components made with new: attached to no object, Reset ends them like the objects.
		static readonly List<WeakReference<Component>> s_Loose = new List<WeakReference<Component>>();
		static int s_LooseLimit = 1024;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool s_InEndOfFrame;

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Due, Rate;
		}

		// ---------- registry ----------
		internal static void Register(GameObject go) => s_Objects.Add(go);
		internal static List<GameObject> LiveObjects() => s_Objects.FindAll(g => !g.m_Destroyed);
		internal static List<GameObject> Roots() => s_Objects.FindAll(g => !g.m_Destroyed && (object)g.transform.m_Parent == null);
		internal static int RootIndex(Transform t) => Roots().IndexOf(t.gameObject);

		internal static List<Object> FindObjects(Type type, bool includeInactive)
		{
			var list = new List<Object>();
			foreach (var go in LiveObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { list.Add(go); continue; }
				foreach (var c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		internal static GameObject FindGameObject(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (var go in LiveObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				var t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.m_Parent;
					ok = (object)t != null && t.gameObject.name == parts[i];
				}
				if (ok && (!rooted || (object)t.m_Parent == null)) return go;
			}
			return null;
		}

		// ---------- messages ----------
		static bool IsEngineBase(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (s_Methods.TryGetValue(key, out var found)) return found;
			MethodInfo best = null;
			for (var t = type; t != null && !IsEngineBase(t) && best == null; t = t.BaseType)
			{
				foreach (var m in t.GetMethods(kInstance))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argc) { best = m; break; }
					if (n <= 1 && best == null) best = m;
				}
			}
			s_Methods[key] = best;
			return best;
		}

		static object CallMethod(Object target, MethodInfo m, object arg, bool hasArg)
		{
			try
			{
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					var v = hasArg ? arg : null;
					if (v == null && ps[0].ParameterType.IsValueType) v = Activator.CreateInstance(ps[0].ParameterType);
					args = new[] { v };
				}
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, 0);
			if (m == null || m.GetParameters().Length != 0) return null;
			return CallMethod(mb, m, null, false);
		}

		internal static bool SendMessageTo(GameObject go, string methodName, object value)
		{
			if (!Object.IsAlive(go)) return false;
			bool any = false;
			foreach (var c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour mb)) continue;
				var m = FindMethod(mb.GetType(), methodName, value != null ? 1 : 0);
				if (m == null) continue;
				any = true;
				var r = CallMethod(mb, m, value, value != null);
				if (r is IEnumerator e) StartCoroutine(mb, e, methodName);
			}
			return any;
		}

		// ---------- components and life cycle ----------
		internal static bool CanAdd(Type type) =>
			typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters && !typeof(Transform).IsAssignableFrom(type);

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!Object.IsAlive(go) || type == null) return null;
			if (!CanAdd(type))
			{
				Debug.LogError($"AddComponent: can't add a component of type {type}");
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && (object)go.FindOwn(req) == null && CanAdd(req)) AddComponent(go, req);
			var comp = (Component)Activator.CreateInstance(type, true);
			comp.m_GameObject = go;
			go.m_Components.Add(comp);
			if (comp is MonoBehaviour mb) s_Behaviours.Add(mb);
			if (go.m_Placeholder) FillPlaceholderFields(comp);
			if (comp is MonoBehaviour mb2) RefreshBehaviour(mb2);
			return comp;
		}

		static bool IsLive(GameObject go) => go.m_InScene && go.activeInHierarchy;

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (mb.m_Destroyed) return;
			var go = mb.m_GameObject;
			if (IsLive(go) && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				s_InAwake.Add(mb);
				Call(mb, "Awake");
				s_InAwake.Remove(mb);
				if (mb.m_Destroyed) return;
			}
			// A change its own Awake makes (a new parent, ...) waits for the end of that Awake.
			else if (s_InAwake.Contains(mb)) return;
			bool live = IsLive(go);
			if (live && mb.m_Enabled && !mb.m_EnableCalled)
			{
				mb.m_EnableCalled = true;
				if (!mb.m_Started && !mb.m_StartQueued)
				{
					mb.m_StartQueued = true;
					s_StartQueue.Add(mb);
				}
				Call(mb, "OnEnable");
			}
			else if ((!live || !mb.m_Enabled) && mb.m_EnableCalled)
			{
				mb.m_EnableCalled = false;
				Call(mb, "OnDisable");
			}
			if (!IsLive(go)) StopCoroutines(mb, c => true);
		}

		internal static void RefreshTree(GameObject root)
		{
			foreach (var t in root.transform.SelfAndDescendants().ToList())
				foreach (var c in t.m_GameObject.m_Components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Destroyed) RefreshBehaviour(mb);
		}

		internal static void OnParentChanged(Transform t) => RefreshTree(t.gameObject);

		// ---------- placeholders ----------
		internal static GameObject NewPlaceholderChild(Transform parent, string name, int depth = -1)
		{
			var pgo = parent.gameObject;
			var go = new GameObject(name, pgo.m_InScene)
			{
				m_Placeholder = true,
				m_PlaceholderDepth = depth < 0 ? pgo.m_PlaceholderDepth : depth,
			};
			go.transform.m_Parent = parent;
			parent.m_Children.Add(go.transform);
			return go;
		}

		internal static GameObject NewPlaceholderAsset(string name) => new GameObject(name, false) { m_Placeholder = true };

		static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

		// A field of the game's own scripts that their code stores (a popup that it makes when it opens it,
		// ...) is not one that the prefab set: it starts empty, as that code reads it until it stores it. A
		// constructor's stores (before the prefab's values) and stores of null (a clearing) do not count.
		static readonly Dictionary<Module, HashSet<int>> s_StoredFields = new Dictionary<Module, HashSet<int>>();
		static readonly Dictionary<short, OpCode> s_OpCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Select(fi => (OpCode)fi.GetValue(null)).ToDictionary(op => op.Value);

		static bool IsStoredByCode(FieldInfo f)
		{
			if (IsStandInAssembly(f.DeclaringType)) return false;
			if (!s_StoredFields.TryGetValue(f.Module, out var stored))
				s_StoredFields[f.Module] = stored = StoredFields(f.Module);
			return stored.Contains(f.MetadataToken);
		}

		static HashSet<int> StoredFields(Module module)
		{
			var stored = new HashSet<int>();
			foreach (var method in module.GetTypes().SelectMany(t => t.GetMethods(kInstance | BindingFlags.Static)))
			{
				byte[] il = method.GetMethodBody()?.GetILAsByteArray();
				OpCode prev = OpCodes.Nop;
				for (int i = 0; il != null && i < il.Length; )
				{
					OpCode op = s_OpCodes[il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : (short)il[i]];
					i += op.Size;
					if (op == OpCodes.Stfld && prev != OpCodes.Ldnull) stored.Add(BitConverter.ToInt32(il, i));
					switch (op.OperandType)
					{
						case OperandType.InlineNone: break;
						case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: i += 1; break;
						case OperandType.InlineVar: i += 2; break;
						case OperandType.InlineI8: case OperandType.InlineR: i += 8; break;
						case OperandType.InlineSwitch: i += 4 + 4 * BitConverter.ToInt32(il, i); break;
						default: i += 4; break;
					}
					prev = op;
				}
			}
			return stored;
		}

		static bool IsEngineAssembly(Type t) => t.Assembly == typeof(Object).Assembly;
		static bool IsStandInAssembly(Type t) => IsEngineAssembly(t) || t.Assembly.GetName().Name == "Plugins";

		// A blank row of a list (under a UIWrapContent, or the game's own kind of it) holds no script of
		// the game: the code that binds the rows adds its own, as the missing prefab's rows had none.
		internal static bool MayInvent(GameObject go, Type type)
		{
			if (IsStandInAssembly(type)) return true;
			for (var t = go.transform.m_Parent; (object)t != null; t = t.m_Parent)
				foreach (var c in t.m_GameObject.m_Components)
					for (var ct = c.GetType(); ct != null; ct = ct.BaseType)
						if (ct.Name == "UIWrapContent") return false;
			return true;
		}

		/// <summary>
		/// Unity leaves a serialized reference field null when the prefab did not set it. Here a
		/// placeholder component's null GameObject, Transform or addable-component field gets a new
		/// placeholder child named after the field, with the component added where needed. Example:
		/// a field at depth 0 gets a depth-1 child, whose fields get depth-2 children, then depth-3
		/// children. Objects at depth 3 (kMaxPlaceholderDepth) get no further children.
		/// </summary>
		internal static void FillPlaceholderFields(Component comp)
		{
			var go = comp.m_GameObject;
			if (go.m_PlaceholderDepth >= kMaxPlaceholderDepth) return;
			for (var t = comp.GetType(); t != null && !IsEngineAssembly(t); t = t.BaseType)
			{
				foreach (var f in t.GetFields(kInstance))
				{
					if (!IsSerialized(f) || IsStoredByCode(f)) continue;
					var ft = f.FieldType;
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
					if (f.GetValue(comp) != null) continue;
					if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft) && !CanAdd(ft)) continue;
					var child = NewPlaceholderChild(comp.transform, f.Name, go.m_PlaceholderDepth + 1);
					object value;
					if (ft == typeof(GameObject)) value = child;
					else if (ft.IsAssignableFrom(typeof(Transform))) value = child.transform;
					else value = AddComponent(child, ft);
					f.SetValue(comp, value);
				}
			}
		}

		// ---------- destroying ----------
		internal static void Destroy(Object obj, float t)
		{
			if (!Object.IsAlive(obj)) return;
			if (t > 0f) s_TimedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			else if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			switch (obj)
			{
				case GameObject go: DestroyGameObject(go); break;
				case Transform _: Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead."); break;
				case Component c: DestroyComponent(c); break;
				default: obj.m_Destroyed = true; break;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
				if (mb.m_Awoken && !mb.m_Destroyed) { mb.m_Awoken = false; Call(mb, "OnDestroy"); }
			}
			c.m_Destroyed = true;
			c.m_GameObject.m_Components.Remove(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Dying) return;
			var all = go.transform.SelfAndDescendants().Select(t => t.m_GameObject).ToList();
			foreach (var g in all) g.m_Dying = true;
			foreach (var g in all)
				foreach (var c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
			foreach (var g in all)
				foreach (var c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) { mb.m_Awoken = false; Call(mb, "OnDestroy"); }
			var tr = go.transform;
			tr.m_Parent?.m_Children.Remove(tr);
			tr.m_Parent = null;
			var set = new HashSet<GameObject>(all, ReferenceEqualityComparer.Instance);
			foreach (var g in all)
			{
				foreach (var c in g.m_Components) c.m_Destroyed = true;
				g.m_Destroyed = true;
			}
			s_Objects.RemoveAll(g => set.Contains(g));
		}

		internal static void KeepOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (!Object.IsAlive(go)) return;
			go.transform.root.gameObject.m_Kept = true;
		}

		// ---------- Instantiate ----------
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)srcGo == null)
			{
				var copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var clone = CloneObject(srcGo, map);
			clone.name = srcGo.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc) CopyComponent(sc, (Component)pair.Value, map);
			bool inScene = (object)parent == null || parent.gameObject.m_InScene;
			foreach (var t in clone.transform.SelfAndDescendants())
			{
				t.m_GameObject.m_InScene = inScene;
				if (inScene) Register(t.m_GameObject);
			}
			var ct = clone.transform;
			var st = srcGo.transform;
			if ((object)parent != null)
			{
				ct.m_Parent = parent;
				parent.m_Children.Add(ct);
			}
			if (pos.HasValue) { ct.position = pos.Value; ct.rotation = rot.Value; }
			else if ((object)parent == null || worldStays) { ct.position = st.position; ct.rotation = st.rotation; }
			if (clone.m_Placeholder)
				foreach (var t in clone.transform.SelfAndDescendants().ToList())
					foreach (var c in t.m_GameObject.m_Components.ToArray())
						if (!(c is Transform)) FillPlaceholderFields(c);
			if (inScene) RefreshTree(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false)
			{
				m_ActiveSelf = src.m_ActiveSelf,
				m_Placeholder = src.m_Placeholder,
				m_PlaceholderDepth = src.m_PlaceholderDepth,
				layer = src.layer,
				tag = src.tag,
				isStatic = src.isStatic,
			};
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			foreach (var c in src.m_Components)
			{
				if (c.m_Destroyed || c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				go.m_Components.Add(nc);
				if (nc is MonoBehaviour mb) s_Behaviours.Add(mb);
				map[c] = nc;
			}
			foreach (var child in src.transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				var cc = CloneObject(child.gameObject, map);
				cc.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(cc.transform);
			}
			return go;
		}

		static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
			for (var t = src.GetType(); t != null && !IsEngineBase(t) && t != typeof(Transform); t = t.BaseType)
				CopyFields(t, src, dst, map, 0);
		}

		static void CopyFields(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			bool all = IsStandInAssembly(t);
			foreach (var f in t.GetFields(kInstance))
			{
				if (f.IsStatic || f.IsLiteral) continue;
				if (!all && !IsSerialized(f)) continue;
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (TryCopyValue(f.GetValue(src), f.FieldType, map, depth, all, out var v)) f.SetValue(dst, v);
			}
		}

		static bool TryCopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, bool memberwise, out object result)
		{
			result = v;
			if (v == null) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			var type = v.GetType();
			if (type.IsValueType || v is string) return true;
			if (depth > 8) return false;
			if (v is Array a)
			{
				var na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					if (TryCopyValue(a.GetValue(i), type.GetElementType(), map, depth + 1, memberwise, out var e)) na.SetValue(e, i);
				result = na;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var src = (IList)v;
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var item in src)
				{
					TryCopyValue(item, type.GetGenericArguments()[0], map, depth + 1, memberwise, out var e);
					nl.Add(e);
				}
				result = nl;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && type.Namespace != "System.Collections.Generic")
			{
				object n;
				try { n = RuntimeHelpers.GetUninitializedObject(type); }
				catch { return memberwise; }
				for (var t = type; t != null && t != typeof(object); t = t.BaseType) CopyFields(t, v, n, map, depth + 1);
				result = n;
				return true;
			}
			return memberwise;
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (!Object.IsAlive(owner) || !IsLive(owner.m_GameObject))
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner?.name}' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in s_Coroutines)
				if (!c.m_Done && (object)c.m_Owner == owner && which(c)) c.m_Done = true;
		}

		static void Step(Coroutine c)
		{
			for (int guard = 0; guard < 100000; guard++)
			{
				if (c.m_Done) return;
				if (!Object.IsAlive(c.m_Owner)) { c.m_Done = true; return; }
				var top = c.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					c.m_Done = true;
					return;
				}
				if (c.m_Done) return;
				if (!moved)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_Waiting = y;
				c.m_YieldFrame = Time.frameCount;
				c.m_YieldedAtEnd = s_InEndOfFrame;
				if (y is WaitForSeconds ws) c.m_ResumeAt = Time.time + ws.m_Seconds;
				return;
			}
		}

		static bool ReadyInUpdate(Coroutine c)
		{
			switch (c.m_Waiting)
			{
				case WaitForEndOfFrame _: return false;
				case WaitForSeconds _: return Time.frameCount > c.m_YieldFrame && Time.time >= c.m_ResumeAt;
				case Coroutine other: return other.m_Done;
				case AsyncOperation op: return op.isDone;
				// Any yield value not matched above, null included, resumes on the next frame in
				// the coroutine pass after Update. This pass treats every such value the same,
				// while Unity resumes a WaitForFixedUpdate after FixedUpdate instead.
				default: return Time.frameCount > c.m_YieldFrame;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				bool ready = endOfFrame
					? c.m_Waiting is WaitForEndOfFrame && (Time.frameCount > c.m_YieldFrame || !c.m_YieldedAtEnd)
					: ReadyInUpdate(c);
				if (ready) Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---------- Invoke ----------
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			s_Invokes.RemoveAll(e => (object)e.Owner == owner && (method == null || e.Method == method));

		internal static bool IsInvoking(MonoBehaviour owner, string method) =>
			s_Invokes.Exists(e => (object)e.Owner == owner && (method == null || e.Method == method));

		static void RunInvokes()
		{
			foreach (var e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e)) continue;
				if (!Object.IsAlive(e.Owner)) { s_Invokes.Remove(e); continue; }
				if (Time.time < e.Due) continue;
				if (e.Rate < 0f) s_Invokes.Remove(e);
				else e.Due += Math.Max(e.Rate, 0.0001f);
				var m = FindMethod(e.Owner.GetType(), e.Method, 0);
				if (m == null || m.GetParameters().Length != 0)
				{
					Debug.LogError($"Trying to Invoke method: {e.Owner.GetType().Name}.{e.Method} couldn't be called.");
					continue;
				}
				CallMethod(e.Owner, m, null, false);
			}
		}

		// ---------- the frame ----------
		internal static void AddPoller(Func<bool> poll) => s_Pollers.Add(poll);

		static void RunPollers()
		{
			foreach (var p in s_Pollers.ToArray())
			{
				bool done;
				try { done = p(); }
				catch (Exception e) { Debug.LogException(e); done = true; }
				if (done) s_Pollers.Remove(p);
			}
		}

		static void RunStarts()
		{
			for (int i = 0; i < s_StartQueue.Count; i++)
			{
				var mb = s_StartQueue[i];
				mb.m_StartQueued = false;
				if (mb.m_Destroyed || mb.m_Started || !mb.m_EnableCalled) continue;
				mb.m_Started = true;
				if (Call(mb, "Start") is IEnumerator e && !mb.m_Destroyed) StartCoroutine(mb, e, "Start");
			}
			s_StartQueue.Clear();
		}

		// The player leaves the app (paused) or comes back: every live behaviour hears OnApplicationFocus
		// and OnApplicationPause, as Unity sends them.
		internal static void ApplicationPause(bool paused)
		{
			foreach (var mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_EnableCalled) continue;
				foreach (var (name, value) in new[] { ("OnApplicationFocus", !paused), ("OnApplicationPause", paused) })
					if (FindMethod(mb.GetType(), name, 1) is MethodInfo m) CallMethod(mb, m, value, true);
			}
		}

		static void CallEach(string message)
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Started && mb.m_EnableCalled) Call(mb, message);
		}

		static int s_MainThreadId = -1;
		internal static bool OnMainThread => s_MainThreadId < 0 || s_MainThreadId == Environment.CurrentManagedThreadId;

		internal static void Frame(float frameTime, Action onFrame)
		{
			s_MainThreadId = Environment.CurrentManagedThreadId;
			Time.Advance(frameTime);
			Input.BeginFrame();
			RunPollers();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, right after the pending Starts. Unity
			// runs it on a fixed timestep, zero or several times per frame depending on elapsed
			// time.
			CallEach("FixedUpdate");
			CallEach("Update");
			NavMeshAgent.TickAll(Time.deltaTime);
			try { onFrame?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
			RunInvokes();
			RunCoroutines(false);
			CallEach("LateUpdate");
			// OnGUI is called once per frame here. Unity calls it once for each GUI event, so it
			// can run several times in one frame.
			CallEach("OnGUI");
			s_InEndOfFrame = true;
			RunCoroutines(true);
			s_InEndOfFrame = false;
			EndOfFrameDestroys();
			SceneManagement.SceneManager.RunPendingLoads();
			EndOfFrameDestroys();
			Input.EndFrame();
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
		}

		static void EndOfFrameDestroys()
		{
			foreach (var kv in s_TimedDestroy.ToArray())
				if (Time.time >= kv.Value)
				{
					s_TimedDestroy.Remove(kv);
					if (!s_PendingDestroy.Contains(kv.Key)) s_PendingDestroy.Add(kv.Key);
				}
			for (int guard = 0; s_PendingDestroy.Count > 0 && guard < 100; guard++)
			{
				var batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyAllExceptKept(bool keepKept)
		{
			foreach (var go in Roots())
				if (!keepKept || !go.m_Kept) DestroyNow(go);
		}

		internal static void TrackLoose(Component c)
		{
			if (s_Loose.Count >= s_LooseLimit)
			{
				s_Loose.RemoveAll(w => !w.TryGetTarget(out var t) || (object)t.m_GameObject != null);
				s_LooseLimit = Math.Max(1024, s_Loose.Count * 2);
			}
			s_Loose.Add(new WeakReference<Component>(c));
		}

		internal static void Reset()
		{
			DestroyAllExceptKept(false);
			foreach (var w in s_Loose)
				if (w.TryGetTarget(out var c) && (object)c.m_GameObject == null) c.m_Destroyed = true;
			s_Loose.Clear();
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_StartQueue.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroy.Clear();
			s_TimedDestroy.Clear();
			s_Pollers.Clear();
			s_InEndOfFrame = false;
		}
	}
}

// Stand-in for the Unity player's frame loop (no Unity counterpart): runs whole frames over the live
// GameObjects, sends messages by reflection as Unity does, and reads typed commands in place of a
// mouse and keyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		/// <summary>Frames run after each command so that the screen settles.</summary>
		internal const int SettleFrames = 5;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Action> arriving = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int frameCount;
		internal static string levelToLoad;

		public static event Action Resetting;
		/// <summary>What a scene brings when its level loads, by level name (the start hands in the Menu
		/// scene's).</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static TextWriter Out = Console.Out;
		public static bool QuitRequested { get; internal set; }
		public static string LoadedLevel { get; internal set; }

		public static string ScreenText
		{
			get { return string.Join("\n", GUI.shown); }
		}

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			Resources.prefabs.Clear();
			coroutines.Clear();
			doomed.Clear();
			arriving.Clear();
			frameCount = 0;
			levelToLoad = null;
			LoadedLevel = null;
			QuitRequested = false;
			Input.Clear();
			GUI.Clear();
			Screen.lockCursor = false;
			PlayerPrefs.Load();
			if (Resetting != null)
				Resetting();
		}

		/// <summary>Runs an action in the next frame, before Update: how a message from another peer
		/// (the uLink and uLobby stand-ins' answers) arrives.</summary>
		public static void NextFrame(Action action)
		{
			arriving.Add(action);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		static void Frame()
		{
			frameCount++;
			Input.BeginFrame();
			bool started;
			do
			{
				started = false;
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started)
						continue;
					b.started = started = true;
					Invoke(b, "Start", new object[0]);
				}
			}
			while (started);
			Send("FixedUpdate");
			Rigidbody.Move();
			Action[] arrived = arriving.ToArray();
			arriving.Clear();
			foreach (Action action in arrived)
				action();
			Send("Update");
			Resume(false);
			Send("LateUpdate");
			GUI.BeginFrame();
			Send("OnGUI");
			GUI.EndFrame();
			Resume(true);
			EndFrame();
			PlayerPrefs.Flush();
		}

		/// <summary>Live behaviours of active objects, enabled, in creation order (a copy: messages may add and
		/// destroy).</summary>
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.Dead && go.Active)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && !c.Dead && ((MonoBehaviour)c).enabled)
							list.Add((MonoBehaviour)c);
			return list;
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && !b.Dead && b.enabled)
					Invoke(b, message, new object[0]);
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.atEndOfFrame == endOfFrame && co.yieldedFrame < frameCount + (endOfFrame ? 1 : 0) && co.resumeAt <= Time.time + 0.001f)
					co.MoveNext();
			coroutines.RemoveAll(co => co.done);
		}

		internal static void DestroyLater(Object obj)
		{
			doomed.Add(obj);
		}

		/// <summary>Destroys what Destroy marked this frame, then loads a level that Application.LoadLevel
		/// asked for.</summary>
		static void EndFrame()
		{
			foreach (Object obj in doomed.ToArray())
				Kill(obj);
			doomed.Clear();
			if (levelToLoad == null)
				return;
			LoadedLevel = levelToLoad;
			levelToLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.kept && go.transform.parent == null)
					Kill(go);
			Action scene;
			if (Scenes.TryGetValue(LoadedLevel, out scene))
				scene();
			foreach (MonoBehaviour b in Behaviours())
				Invoke(b, "OnLevelWasLoaded", new object[0]);
		}

		/// <summary>Destroys an object (a GameObject with its children) and sends OnDestroy; an object already
		/// destroyed is skipped.</summary>
		static void Kill(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Invoke(c, "OnDestroy", new object[0]);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				Kill(child.gameObject);
			foreach (Component c in go.components.ToArray())
				Invoke(c, "OnDestroy", new object[0]);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>Calls the most-derived method of that name (private and inherited count). The receiver may
		/// take fewer parameters than sent; missing trailing ones get their default. An argument of another
		/// type than the parameter's (an int for an enum, say) is an error, logged, as are exceptions. True
		/// if a method was found.</summary>
		public static bool Invoke(Component c, string method, object[] args)
		{
			if (!c)
				return false;
			MethodInfo m = Find(c.GetType(), method, args.Length);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] call = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				Type t = ps[i].ParameterType;
				object a = i < args.Length ? args[i] : null;
				if (a == null)
					a = t.IsValueType ? Activator.CreateInstance(t) : null;
				else if (!t.IsInstanceOfType(a))
				{
					Debug.Log(c.GetType() + "." + method + " takes a " + t + ", not a " + a.GetType());
					return true;
				}
				call[i] = a;
			}
			try
			{
				m.Invoke(c, call);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name, int count)
		{
			string key = type.FullName + "." + name + "/" + count;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (found == null || Math.Abs(m.GetParameters().Length - count) < Math.Abs(found.GetParameters().Length - count)))
						found = m;
			methods[key] = found;
			return found;
		}

		/// <summary>One typed command, then frames until the screen settles:
		/// click NAME | type N TEXT | slide N VALUE | toggle N | key NAME | wait SECONDS.</summary>
		public static void Command(string line)
		{
			string[] words = line.Trim().Split(new char[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			string[] numbered = rest.Split(new char[] { ' ' }, 2);
			string value = numbered.Length > 1 ? numbered[1] : string.Empty;
			switch (words[0])
			{
				case "click":
					GUI.Click(rest);
					break;
				case "type":
					GUI.Set("text", Number(numbered[0]), value);
					break;
				case "slide":
					GUI.Set("slider", Number(numbered[0]), float.Parse(value, CultureInfo.InvariantCulture));
					break;
				case "toggle":
					GUI.Set("toggle", Number(numbered[0]), null);
					break;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(rest, true, out key))
						throw new InvalidOperationException("no key " + rest);
					Input.Press(key);
					break;
				case "wait":
					Step((int)Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) / FrameTime));
					return;
				default:
					throw new InvalidOperationException("unknown command: " + line);
			}
			Step(SettleFrames);
		}

		static int Number(string word)
		{
			int n;
			if (!int.TryParse(word, out n))
				throw new InvalidOperationException("not a number: " + word);
			return n;
		}

		/// <summary>The start's loop: settles the first screen, then one command a line, each followed by the
		/// screen; ends at the end of input or when the game quits.</summary>
		public static void Run(TextReader input, TextWriter output)
		{
			Out = output;
			Step(SettleFrames);
			output.WriteLine(ScreenText);
			string line;
			while (!QuitRequested && (line = input.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;
				output.WriteLine();
				output.WriteLine("> " + line);
				try
				{
					Command(line);
				}
				catch (Exception e) when (e is InvalidOperationException || e is FormatException)
				{
					output.WriteLine("error: " + e.Message);
				}
				if (!QuitRequested)
					output.WriteLine(ScreenText);
			}
		}
	}
}

// Stand-in for Unity's engine, written for this project: the frame loop that Unity's player runs, with its
// scenes, time, input and immediate-mode GUI, driven by a host program. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class PlayerLoop {
		public const float step = 0.02f;
		/// the GameObjects that run and show
		public static List<GameObject> live = new List<GameObject>();
		/// the scenes by name: each builds its objects
		public static Dictionary<string, Func<GameObject[]>> scenes = new Dictionary<string, Func<GameObject[]>>();
		public static string scene;
		public static bool quit;
		/// what GUI drew in the last frame: labels, [buttons] and <text fields>
		public static List<string> drawn = new List<string>();
		/// input from the host for the next frame: a click at Input.mousePosition, a pressed button's caption, typed text
		public static bool click;
		public static string press, typed;
		internal static string level;

		public static void Frame(){
			Time.deltaTime = step;
			Time.time += step;
			Time.realtimeSinceStartup = Time.time;
			drawn.Clear();
			foreach(MonoBehaviour m in Scripts()) if(!m.started){ m.started = true; Call(m, "Start"); }
			foreach(MonoBehaviour m in Scripts()) if(m.started) Call(m, "Update");
			foreach(MonoBehaviour m in Scripts()){
				if(!m.started) continue;
				GUI.enabled = true;
				GUI.color = Color.white;
				Call(m, "OnGUI");
			}
			click = false;
			press = typed = null;
			if(level != null) Load(level);
		}

		/// every object not kept by DontDestroyOnLoad leaves, and the scene of that name is built
		public static void Load(string name){
			level = null;
			foreach(GameObject go in live.ToArray()) if(!go.kept) Leave(go);
			scene = name;
			foreach(GameObject go in scenes[name]()) Enter(go);
		}

		internal static void Enter(GameObject go){
			go.alive = true;
			live.Add(go);
			foreach(Component c in go.components.ToArray()) Awake(c);
		}

		internal static void Leave(GameObject go){
			go.alive = false;
			live.Remove(go);
		}

		internal static void Awake(Component c){
			if(c is MonoBehaviour m && !m.awoken){
				m.awoken = true;
				Call(m, "Awake");
			}
		}

		static List<MonoBehaviour> Scripts(){
			return live.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		// an exception in a script is written out and the frame goes on, as in Unity's player
		static void Call(MonoBehaviour m, string message){
			MethodInfo method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null || !m.gameObject.alive) return;
			try {
				method.Invoke(m, null);
			} catch(TargetInvocationException e){
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public static class Application {
		public static void LoadLevel(string name){ PlayerLoop.level = name; }
		public static void Quit(){ PlayerLoop.quit = true; }
	}

	public static class Time {
		public static float deltaTime, time, realtimeSinceStartup;
	}

	public static class Screen {
		public const int height = 720;
	}

	public static class Input {
		/// in screen pixels, origin bottom left
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button){
			return button == 0 && PlayerLoop.click;
		}
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static bool enabled = true;

		public static void Label(Rect position, string text){
			PlayerLoop.drawn.Add(text);
		}

		public static bool Button(Rect position, string text){
			PlayerLoop.drawn.Add("[" + text + "]" + (enabled ? "" : " (disabled)"));
			return enabled && text == PlayerLoop.press;
		}

		public static string TextField(Rect position, string text, GUIStyle style){
			if(PlayerLoop.typed != null) text = PlayerLoop.typed;
			PlayerLoop.typed = null;
			PlayerLoop.drawn.Add("<" + text + ">");
			return text;
		}
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle(), textField = new GUIStyle();
	}

	public class GUIStyle {
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;

		public GUIStyle(){
		}

		public GUIStyle(GUIStyle other){
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
		}
	}

	public enum FontStyle { Normal, Bold }

	public enum TextAnchor { MiddleCenter }
}

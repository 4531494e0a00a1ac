// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent, Event,
// Texture): each control drawn is written as a line of text ("[button] Login", "[text 1] me@example.org",
// "[slider 1] 0.50 (0..1)"); typed commands (Engine.Command) click, type into, slide or toggle them on
// the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public class Texture : Object
	{
		public int width = 1;
		public int height = 1;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();

		/// <summary>A rough size: 10 x 20 units a character of the longest line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = content.text.Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Math.Max(longest, line.Length);
			return new Vector2(longest * 10, lines.Length * 20);
		}

		public static implicit operator GUIStyle(string name)
		{
			return GUI.skin.GetStyle(name);
		}
	}

	/// <summary>A blank skin: it answers every style name with a style of that name whose backgrounds are
	/// blank textures.</summary>
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle label
		{
			get { return GetStyle("label"); }
		}

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style))
			{
				style = new GUIStyle { name = styleName };
				style.normal.background = new Texture2D(1, 1);
				style.active.background = new Texture2D(1, 1);
				styles[styleName] = style;
			}
			return style;
		}

		public GUIStyle FindStyle(string styleName)
		{
			// Unlike Unity, where FindStyle gives null for a style name the skin lacks, this stub
			// makes and keeps a blank style of that name, just as GetStyle does.
			return GetStyle(styleName);
		}
	}

	public enum EventType
	{
		Repaint,
		KeyUp
	}

	/// <summary>One OnGUI pass a frame: a KeyUp event for the key pressed that frame, else Repaint.</summary>
	public class Event
	{
		public EventType type;
		public KeyCode keyCode;

		/// <summary>
		/// Unlike Unity, where Event.current is null outside OnGUI, this always holds an event,
		/// which GUI.BeginFrame replaces at the start of each frame's GUI pass.
		/// </summary>
		public static Event current = new Event();
	}

	public static class GUIUtility
	{
		/// <summary>Rotation does not change the text screen.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
		}
	}

	public static class GUI
	{
		class Control
		{
			public string line, kind, text, style;
			public int number;
			public bool enabled;
		}

		static GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin;
		static List<Control> drawing = new List<Control>();
		static List<Control> drawn = new List<Control>();
		static Dictionary<string, int> counts = new Dictionary<string, int>();
		static string clickName;
		static readonly Dictionary<string, object> typed = new Dictionary<string, object>();

		public static Color color = new Color(1, 1, 1, 1);
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static GUISkin skin
		{
			get { return currentSkin ?? defaultSkin; }
			set { currentSkin = value; }
		}

		internal static IEnumerable<string> shown
		{
			get { foreach (Control c in drawn) yield return c.line; }
		}

		internal static void Clear()
		{
			drawing.Clear();
			drawn.Clear();
			typed.Clear();
			clickName = null;
			currentSkin = null;
			color = new Color(1, 1, 1, 1);
			matrix = Matrix4x4.identity;
		}

		internal static void BeginFrame()
		{
			drawing = new List<Control>();
			counts.Clear();
			Event.current = new Event();
			if (Input.pressed != KeyCode.None)
			{
				Event.current.type = EventType.KeyUp;
				Event.current.keyCode = Input.pressed;
			}
		}

		internal static void EndFrame()
		{
			drawn = drawing;
			clickName = null;
			typed.Clear();
		}

		/// <summary>Clicks the first enabled button of that text or style on the next frame.</summary>
		internal static void Click(string name)
		{
			if (!drawn.Exists(c => c.kind == "button" && c.enabled && (c.text == name || c.style == name)))
				throw new InvalidOperationException("no button " + name + " on screen");
			clickName = name;
		}

		/// <summary>Gives the Nth text (or password) field, slider or toggle a value on the next frame.</summary>
		internal static void Set(string kind, int number, object value)
		{
			if (!drawn.Exists(c => (c.kind == kind || (kind == "text" && c.kind == "password")) && c.number == number))
				throw new InvalidOperationException("no " + kind + " " + number + " on screen");
			typed[kind + " " + number] = value;
		}

		static Control Add(string kind, string text, string style)
		{
			Control c = new Control { kind = kind, text = text, style = style, enabled = true };
			string counter = kind == "password" ? "text" : kind;
			if (kind != "button" && kind != "label")
			{
				int n;
				counts.TryGetValue(counter, out n);
				counts[counter] = c.number = n + 1;
			}
			drawing.Add(c);
			return c;
		}

		static bool Typed(string kind, int number, out object value)
		{
			if (kind == "password")
				kind = "text";
			return typed.Remove(kind + " " + number, out value);
		}

		/// <summary>One line a control; rich-text tags stay as written, so colours show.</summary>
		internal static string Plain(string text)
		{
			return (text ?? string.Empty).Replace("\n", " ");
		}

		internal static string Number(float f)
		{
			return f.ToString(CultureInfo.InvariantCulture);
		}

		internal static bool DrawButton(GUIContent content, GUIStyle style)
		{
			string text = Plain(content.text);
			string styleName = style == null ? "Button" : style.name;
			Control c = Add("button", text, styleName);
			c.enabled = styleName != "DisabledButton";
			string shownName = text.Length > 0 ? text : content.image != null ? content.image.name : styleName;
			// A greyed style only changes the look: the button still reports clicks.
			c.line = "[button" + (c.enabled ? styleName.EndsWith("Deactivated") ? ", greyed" : "" : ", disabled") + "] " + shownName;
			if (text.Length == 0 && content.image != null)
				c.text = content.image.name;
			if (clickName == null || !c.enabled || (c.text != clickName && c.style != clickName))
				return false;
			clickName = null;
			return true;
		}

		internal static void DrawLabel(string text)
		{
			text = Plain(text);
			if (text.Length > 0)
				Add("label", text, null).line = "[label] " + text;
		}

		internal static string DrawText(string kind, string text, char mask)
		{
			Control c = Add(kind, text, null);
			object value;
			if (Typed(kind, c.number, out value))
				text = (string)value;
			c.line = "[" + kind + " " + c.number + "] " + (kind == "password" ? new string(mask, text.Length) : text);
			return text;
		}

		internal static float DrawSlider(float value, float left, float right)
		{
			Control c = Add("slider", null, null);
			object typedValue;
			if (Typed("slider", c.number, out typedValue))
				value = (float)typedValue;
			value = Mathf.Clamp(value, Math.Min(left, right), Math.Max(left, right));
			c.line = "[slider " + c.number + "] " + value.ToString("F2", CultureInfo.InvariantCulture) + " (" + Number(left) + ".." + Number(right) + ")";
			return value;
		}

		public static bool Button(Rect position, string text)
		{
			return DrawButton(new GUIContent(text), "Button");
		}

		public static bool Button(Rect position, Texture image)
		{
			return DrawButton(new GUIContent(image), "Button");
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return DrawButton(new GUIContent(text), style);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return DrawButton(content, style);
		}

		public static void Label(Rect position, string text)
		{
			DrawLabel(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			// The style is ignored and the line shows only the text, where Unity would draw the
			// label in that style.
			DrawLabel(text);
		}

		/// <summary>
		/// The body is empty: Unity paints the texture, but here nothing is drawn and no line
		/// appears on the text screen.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image)
		{
		}

		/// <summary>
		/// Also empty, so the texture coordinates and alphaBlend have no effect.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
		}

		public static string TextField(Rect position, string text)
		{
			return DrawText("text", text, ' ');
		}

		public static string PasswordField(Rect position, string password, char maskChar)
		{
			return DrawText("password", password, maskChar);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return DrawSlider(value, leftValue, rightValue);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			Control c = Add("toggle", Plain(text), null);
			object unused;
			if (Typed("toggle", c.number, out unused))
				value = !value;
			c.line = "[toggle " + c.number + "] " + (value ? "on " : "off ") + c.text;
			return value;
		}

		/// <summary>Not shown: no screen draws a grid.</summary>
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			return selected;
		}
	}

	public class GUILayoutOption
	{
	}

	/// <summary>Layout groups only order the controls; sizes are not computed.</summary>
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.DrawLabel(text); }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		/// <summary>
		/// Unity returns the scroll position as the user moved it; here the given position always
		/// comes back unchanged, so a scroll view never scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.DrawButton(new GUIContent(text), "Button");
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.DrawButton(new GUIContent(text), style);
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUI.DrawLabel(text);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.DrawLabel(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return GUI.DrawText("text", text, ' ');
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options)
		{
			return GUI.DrawSlider(value, leftValue, rightValue);
		}
	}
}

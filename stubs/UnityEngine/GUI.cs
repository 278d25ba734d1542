// Stand-in of Unity's immediate GUI (UnityEngine.GUI): draws nothing; each call adds an entry
// (kind, rect, text) to the record of the frame. Button and Toggle answer a click made in that frame;
// TextField and PasswordField take the typed text when the last press was inside them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextClipping { Overflow, Clip }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public TextClipping clipping;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public bool wordWrap, richText;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		/// <summary>
		/// Here the text becomes the texture's name, so Button records that name; Unity leaves the
		/// text empty for image-only content.
		/// </summary>
		public GUIContent(Texture image) { this.image = image; text = image == null ? string.Empty : image.name; }
	}

	public static class GUI
	{
		internal static List<string> record = new List<string>();
		internal static List<string> lastRecord = new List<string>();

		/// <summary>Записи последнего полного кадра: вид, прямоугольник, текст.</summary>
		public static List<string> Record { get { return lastRecord; } }

		internal static void BeginFrame() { record = new List<string>(); }
		internal static void EndFrame() { lastRecord = record; }

		static void Add(string kind, Rect rect, string text)
		{
			record.Add(kind + " " + rect + " " + (text ?? string.Empty).Replace("\n", "\\n"));
		}

		static bool Clicked(Rect rect)
		{
			return Input.GetMouseButtonUp(0) && rect.Contains((Vector2)Input.mousePosition.FlipY()) && rect.Contains(Input.lastPress);
		}

		public static void Box(Rect rect, string text) { Add("Box", rect, text); }
		public static void Label(Rect rect, string text) { Add("Label", rect, text); }
		/// <summary>
		/// The style is ignored here, whereas Unity draws the label with it.
		/// </summary>
		public static void Label(Rect rect, string text, GUIStyle style) { Add("Label", rect, text); }
		public static void DrawTexture(Rect rect, Texture image) { Add("Texture", rect, image == null ? string.Empty : image.name); }
		public static void DrawTexture(Rect rect, Texture image, ScaleMode mode) { DrawTexture(rect, image); }

		public static bool Button(Rect rect, string text)
		{
			Add("Button", rect, text);
			return Clicked(rect);
		}

		public static bool Button(Rect rect, GUIContent content) { return Button(rect, content.text); }

		public static bool Toggle(Rect rect, bool value, string text)
		{
			Add("Toggle", rect, (value ? "[x] " : "[ ] ") + text);
			return Clicked(rect) ? !value : value;
		}

		public static string TextField(Rect rect, string text, GUIStyle style) { return Edit("TextField", rect, text, text); }

		public static string PasswordField(Rect rect, string password, char maskChar, GUIStyle style)
		{
			return Edit("PasswordField", rect, password, new string(maskChar, (password ?? string.Empty).Length));
		}

		static string Edit(string kind, Rect rect, string text, string shown)
		{
			text = text ?? string.Empty;
			if (rect.Contains(Input.lastPress))
			{
				if (Event.current.keyCode == KeyCode.Backspace && text.Length > 0)
					text = text.Substring(0, text.Length - 1);
				text += Input.typed;
				Input.typed = string.Empty;
				// After typing, the mask here is always '*', whatever maskChar was passed; Unity
				// masks with maskChar.
				if (kind == "PasswordField") shown = new string('*', text.Length);
				else shown = text;
			}
			Add(kind, rect, shown);
			return text;
		}
	}

	static class VectorExtensions
	{
		public static Vector3 FlipY(this Vector3 v) { return new Vector3(v.x, Screen.height - v.y, 0); }
	}
}

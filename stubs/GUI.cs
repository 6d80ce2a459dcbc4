// Part of the plain stand-in for the Unity engine: immediate GUI and GUI elements, each draw recorded for the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
		public Texture() { }
		public Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(string name, int width, int height) : base(name, width, height) { }
	}
	public class Font : Object { }

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { font = other.font; fontSize = other.fontSize; }
	}
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle(), box = new GUIStyle(), button = new GUIStyle();
	}
	public class GUIContent
	{
		public string text; public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI
	{
		/// <summary>One draw of the frame: where, and what text or texture.</summary>
		public class Draw
		{
			public Rect rect; public string text; public string texture; public Color color;
			public override string ToString() { return rect + " " + (text != null ? "\"" + text + "\"" : "[" + texture + "]"); }
		}
		internal static readonly List<Draw> draws = new List<Draw>();
		static GUISkin current = new GUISkin(), standard = new GUISkin();
		public static GUISkin skin { get { return current; } set { current = value ?? standard; } }
		public static Color color = Color.white, contentColor = Color.white, backgroundColor = Color.white;
		public static int depth;

		internal static void BeginFrame() { draws.Clear(); }
		internal static void Record(Rect rect, string text, Texture texture)
		{
			draws.Add(new Draw { rect = rect, text = text, texture = texture != null ? texture.name : null, color = contentColor });
		}
		public static void Label(Rect position, string text) { Record(position, text, null); }
		/// <summary>
		/// The style argument is ignored here, while Unity draws the label with that style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record(position, text, null); }
		public static void Label(Rect position, Texture image) { Record(position, null, image); }
		public static void Label(Rect position, GUIContent content) { Record(position, content.text, content.image); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record(position, content.text, content.image); }
		public static void Box(Rect position, string text) { Record(position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Record(position, null, image); }
		/// <summary>
		/// The scale mode and alpha blend arguments are ignored here, while Unity uses them to fit
		/// and blend the texture.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record(position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Record(position, null, image); }
	}

	/// <summary>A GUI element component; the engine draws the enabled ones every frame.</summary>
	public class GUIElement : Behaviour
	{
		internal virtual void Draw() { }
		public bool HitTest(Vector3 screenPosition) { return ScreenRect().Contains(screenPosition); }
		internal virtual Rect ScreenRect() { return new Rect(0, 0, 0, 0); }
		/// <summary>The element's place on screen: its position (0-1 of the screen) plus its pixel inset, y down from the top.</summary>
		internal Rect Place(Rect inset)
		{
			Vector3 p = transform.position;
			float x = p.x * Screen.width + inset.x, y = p.y * Screen.height + inset.y;
			return new Rect(x, Screen.height - y - inset.height, inset.width, inset.height);
		}
	}
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		/// <summary>
		/// The color field is never applied in this stub, while Unity tints the texture with it.
		/// </summary>
		internal override void Draw() { GUI.Record(Place(pixelInset), null, texture); }
		internal override Rect ScreenRect()
		{
			Rect r = Place(pixelInset);
			return new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
		}
	}
	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Material material;
		public Vector2 pixelOffset;
		/// <summary>
		/// The font and material are ignored here.
		/// </summary>
		internal override void Draw() { GUI.Record(Place(new Rect(pixelOffset.x, pixelOffset.y, 0, 0)), text, null); }
	}
}

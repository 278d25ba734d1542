/*
 * Draws text labels with Unity's immediate-mode GUI. A GUILabel instance holds a style built once,
 * while the static overloads build a fresh GUIStyle on every call. Fonts are loaded by name from
 * the Resources "Font/" folder, and font size comes from the rectangle height so labels scale with
 * their layout.
 */
using UnityEngine;

public class GUILabel : GUIObject
{
    public GUIStyle style;
    public GUILabel(Rect rect, string name, string font)
    {
        Name = name;
        Rectangle = rect;
        Text = name;
        style = new GUIStyle() { alignment = TextAnchor.MiddleCenter };
        style.normal = new GUIStyleState() { textColor = Color.white };
        style.font = (Font)Resources.Load("Font/" + font);
        UpdateFontSize();
    }

	public GUILabel(Rect rect, string name, TextAnchor aligment, string font)
	{
		Name = name;
		Rectangle = rect;
		Text = name;
        style = new GUIStyle() { alignment =aligment };
		style.normal = new GUIStyleState() { textColor = Color.white };
		style.font = (Font)Resources.Load("Font/" + font);
        // This constructor and the next set Overflow clipping so text may extend past the
        // rectangle; the first constructor does not set clipping.
        style.clipping = TextClipping.Overflow;
        UpdateFontSize();
	}
    public GUILabel(Rect rect, string name, Color color, TextAnchor aligment, string font)
    {
        Name = name;
        Rectangle = rect;
        Text = name;
        style = new GUIStyle() { alignment = aligment };
        style.normal = new GUIStyleState() { textColor = color };
        style.font = (Font)Resources.Load("Font/" + font);
        style.clipping = TextClipping.Overflow;
        UpdateFontSize();
    }
	/// <summary>
	/// Font name used by the static overloads that take no font argument.
	/// </summary>
	private static string defaultFont = "Reg";
	/// <summary>
	/// Sets the instance style's size to half the rectangle height, e.g. height 40 gives 20; call
	/// it again after changing Rectangle, since the constructors apply it only once.
	/// </summary>
	public void UpdateFontSize()
    {
        style.fontSize = (int)(Rectangle.height/ 2f);
    }
    /// <summary>
    /// Size for the static overloads: height divided by 2.5 and then by koefFont, truncated. For
    /// example, height 50 gives 20 with koefFont 1 and 10 with koefFont 2, so a larger koefFont
    /// means smaller text.
    /// </summary>
    private static int GetFontSize(Rect rect,float koefFont)
    {
        return (int)(rect.height/2.5f/koefFont);
    }

    /// <summary>
    /// Labels are not treated as clickable, so this returns false instead of calling Click.
    /// </summary>
    public override bool GUIDraw()
    {
        GUI.Label(Rectangle, Text,style);
		return false;
    }

    public static void GUIDraw(Rect rect, string text, TextAnchor alignment)
    {
        GUIStyle style = new GUIStyle() { alignment = alignment };
        style.normal = new GUIStyleState() { textColor = Color.white };
        style.font = (Font)Resources.Load("Font/" + defaultFont);
        style.fontSize = GetFontSize(rect,1);
        GUI.Label(rect, text, style);
    }
    public static void GUIDraw(Rect rect, string text, Color color, TextAnchor alignment)
    {
        GUIStyle style = new GUIStyle() { alignment = alignment };
        style.normal = new GUIStyleState() { textColor = color };
        style.font = (Font)Resources.Load("Font/" + defaultFont);
        style.fontSize = GetFontSize(rect,1);
        GUI.Label(rect, text, style);
    }

    public static void GUIDraw(Rect rect, string text, TextAnchor alignment, string font)
    {
        GUIStyle style = new GUIStyle() { alignment = alignment };
        style.normal = new GUIStyleState() { textColor = Color.white };
        style.font = (Font)Resources.Load("Font/" + font);
        style.fontSize = GetFontSize(rect,1);
        GUI.Label(rect, text, style);
    }
    /// <summary>
    /// This overload and the coloured koefFont one draw the text shifted down by height/15, e.g. 2
    /// px for a 30 px rectangle, without changing the rectangle's size.
    /// </summary>
    public static void GUIDraw(Rect rect, string text, Color color, TextAnchor alignment, string font)
    {
        GUIStyle style = new GUIStyle() { alignment = alignment };
        style.normal = new GUIStyleState() { textColor = color };
        style.font = (Font)Resources.Load("Font/" + font);
        style.fontSize = GetFontSize(rect,1);
        GUI.Label(new Rect(rect.x,rect.y+rect.height/15f,rect.width,rect.height), text, style);
    }

    public static void GUIDraw(Rect rect, string text, TextAnchor alignment, string font,float koefFont)
    {
        GUIStyle style = new GUIStyle() { alignment = alignment,clipping = TextClipping.Overflow };
        style.normal = new GUIStyleState() { textColor = Color.white };
        style.font = (Font)Resources.Load("Font/" + font);
        style.fontSize = GetFontSize(rect,koefFont);
        GUI.Label(rect, text, style);
    }
    public static void GUIDraw(Rect rect, string text, Color color, TextAnchor alignment, string font,float koefFont)
    {
        GUIStyle style = new GUIStyle() { alignment = alignment };
        style.normal = new GUIStyleState() { textColor = color };
        style.font = (Font)Resources.Load("Font/" + font);
        style.fontSize = GetFontSize(rect,koefFont);
        GUI.Label(new Rect(rect.x,rect.y+rect.height/15f,rect.width,rect.height), text, style);
    }

    /// <summary>
    /// Draws with a caller-supplied style, so no font lookup or size derivation happens.
    /// </summary>
    public static void GUIDraw(Rect rect, string text, GUIStyle style)
    {
        GUI.Label(rect, text, style);
    }
}

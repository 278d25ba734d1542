using UnityEngine;

public class GUIRichLabel : GUIObject
{
    TextAnchor aligment;
    GUIStyle style = new GUIStyle();
    int fontSize = 11;
    string font = "Reg";

    /// <summary>
    /// Обычный надпись
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Текст</param>
    public GUIRichLabel(Rect rect, string text)
    {
        Text = text;
        Rectangle = rect;
        aligment = TextAnchor.UpperLeft;
    }

    /// <summary>
    /// Обычная надпись
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Текст</param>
    /// <param name="fontSize">Размер шрифта</param>
    public GUIRichLabel(Rect rect, string text, int fontSize)
    {
        Text = text;
        Rectangle = rect;
        this.fontSize = fontSize;
        aligment = TextAnchor.UpperLeft;
    }

    /// <summary>
    /// Обычная надпись
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Текст</param>
    /// <param name="fontSize">Размер шрифта</param>
    /// <param name="aligment">Положение текста</param>
    public GUIRichLabel(Rect rect, string text, int fontSize, TextAnchor aligment)
    {
        Text = text;
        Rectangle = rect;
        this.fontSize = fontSize;
        this.aligment = aligment;
    }

    /// <summary>
    /// Обычная надпись
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Текст</param>
    /// <param name="fontSize">Размер шрифта</param>
    /// <param name="aligment">Положение текста</param>
    /// <param name="font">Имя шрифта</param>
    public GUIRichLabel(Rect rect, string text, int fontSize, TextAnchor aligment, string font)
    {
        Text = text;
        Rectangle = rect;
        this.fontSize = fontSize;
        this.aligment = aligment;
        this.font = font;
    }

    /// <summary>
    /// Отрисовать
    /// </summary>
    public override bool GUIDraw()
    {
        style = new GUIStyle()
        {
            fontSize = fontSize,
            alignment = aligment,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            },
            wordWrap = true,
            clipping = TextClipping.Clip
        };
        style.font = (Font)Resources.Load("Font/" + font);
        GUI.Label(Rectangle, Text, style);

        return false;
    }

    /// <summary>
    /// Обычная надпись
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Текст</param>
    /// <param name="fontSize">Размер шрифта</param>
    public static void GUIDraw(Rect rect, string text, int fontSize)
    {
        GUIStyle style = new GUIStyle()
        {
            fontSize = fontSize,
            alignment = TextAnchor.UpperLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            },
            wordWrap = true,
            clipping = TextClipping.Clip
        };
        style.font = (Font)Resources.Load("Font/Reg");
        GUI.Label(rect, text, style);
    }

    /// <summary>
    /// Обычная надпись
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Текст</param>
    /// <param name="fontSize">Размер шрифта</param>
    /// <param name="aligment">Положение текста</param>
    public static void GUIDraw(Rect rect, string text, int fontSize, TextAnchor aligment)
    {
        GUIStyle style = new GUIStyle()
        {
            fontSize = fontSize,
            alignment = aligment,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            },
            wordWrap = true,
            clipping = TextClipping.Clip
        };
        style.font = (Font)Resources.Load("Font/Reg");
        GUI.Label(rect, text, style);
    }
}

using UnityEngine;

public class GUITextBox : GUIObject
{
    public GUIStyle style;
    bool password;

    public bool textChange = false;

    /// <summary>
    /// Создать текстбокс без пароля
    /// </summary>
    /// <param name="rect">Местоположение</param>
    public GUITextBox(Rect rect)
    {
        Rectangle = rect;
        password = false;
        Text = string.Empty;
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        UpdateFontSize(1);
    }

    /// <summary>
    /// Создать текстбокс в указанном месте. Если что то написано вводить символы как в пароль
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="password">Вводить символы как пароль</param>
    public GUITextBox(Rect rect, bool password)
    {
        Rectangle = rect;
        this.password = password;
        Text = string.Empty;
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        UpdateFontSize(1);
    }

    /// <summary>
    /// Создать текстбокс в указанном месте. Если что то написано вводить символы как в пароль
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="password">Вводить символы как пароль</param>
    /// <param name="fontSize">Размер шрифта</param>
    public GUITextBox(Rect rect, bool password, float fontSize)
    {
        Rectangle = rect;
        this.password = password;
        Text = string.Empty;
        style = new GUIStyle() 
        { 
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        UpdateFontSize(fontSize);
    }

    /// <summary>
    /// Создать текстбокс с началом текста без пароля
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Начальный текст</param>
    public GUITextBox(Rect rect, string text)
    {
        Rectangle = rect;
        password = false;
        Text = text;
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        UpdateFontSize(1);
    }

    /// <summary>
    /// Создать текстбокс с началом текста
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Начальный текст</param>
    /// <param name="password">Вводить символы как пароль</param>
    public GUITextBox(Rect rect, string text, bool password)
    {
        Rectangle = rect;
        this.password = password;
        Text = text;
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        UpdateFontSize(1);
    }

    /// <summary>
    /// Создать текстбокс в указанном месте без пароля
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Начальный текст</param>
    /// <param name="fontSize">Размер шрифта</param>
    public GUITextBox(Rect rect, string text, float fontSize)
    {
        Rectangle = rect;
        password = false;
        Text = text;
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        UpdateFontSize(fontSize);
    }

    /// <summary>
    /// Создать текстбокс с началом текста в указанном месте
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Начальный текст</param>
    /// <param name="password">Вводить символы как пароль</param>
    /// <param name="fontSize">Размер шрифта</param>
    public GUITextBox(Rect rect, string text, bool password, float fontSize)
    {
        Rectangle = rect;
        this.password = password;
        Text = text;
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        UpdateFontSize(fontSize);
    }

    /// <summary>
    /// Создать текстбокс с началом текста в указанном месте без пароля
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="text">Начальный текст</param>
    /// <param name="fontSize">Размер шрифта</param>
    /// <param name="aligment">Положение текста</param>
    public GUITextBox(Rect rect, string text, float fontSize, TextAnchor aligment)
    {
        Rectangle = rect;
        password = false;
        Text = text;
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.alignment = aligment;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        UpdateFontSize(fontSize);
    }

    /// <summary>
    /// Создать текстбокс в указанном месте
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="password">Вводить символы как пароль</param>
    /// <param name="fontSize">Размер шрифта</param>
    /// <param name="aligment">Положение текста</param>
    public GUITextBox(Rect rect, bool password, float fontSize, TextAnchor aligment)
    {
        Rectangle = rect;
        this.password = password;
        Text = string.Empty;
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        if (Resources.Load("Default/TextBox") != null) style.normal.background = (Texture2D)Resources.Load("Default/TextBox");
        style.clipping = TextClipping.Clip;
        style.padding = new RectOffset((int)(Rectangle.width / 25), (int)(Rectangle.width / 25), 0, 0);
        style.alignment = aligment;
        UpdateFontSize(fontSize);
    }

    /// <summary>
    /// Отрисовать объект
    /// </summary>
    public override bool GUIDraw()
    {
        if (password)
        {
            string temp = Text;
            Text = GUI.PasswordField(Rectangle, Text, '*', style);
            if (temp != Text)
            {
                textChange = true;
            }
        }
        else
        {
            string temp = Text;
            Text = GUI.TextField(Rectangle, Text, style);
            if (temp != Text)
            {
                textChange = true;
            }
        }

        return false;
    }

    /// <summary>
    /// Обновить размер шрифта в зависимости от контента и разрешения
    /// </summary>
    /// <param name="koefFont">Сжатие по высоте</param>
    public void UpdateFontSize(float koefFont)
    {
        style.fontSize = (int)((Rectangle.height / 2) / koefFont);
    }
}

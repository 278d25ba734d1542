using UnityEngine;

public class GUIChecked : GUIObject
{

    private bool flag; // Флаг

    /// <summary>
    /// Графический чекбокс конструктор класса
    /// </summary>
    /// <param name="rect">Размер и положение чекбокса</param>
    /// <param name="text">Текст к чекбоксу</param>
    public GUIChecked(Rect rect, string text)
    {
        this.Rectangle = rect;
        this.Text = text;
        this.Sound = TypeSound.CheckBox;
    }

    /// <summary>
    /// Графический чекбокс конструктор класса
    /// </summary>
    /// <param name="rect">Размер и положение чекбокса</param>
    /// <param name="text">Текст к чекбоксу</param>
    /// <param name="flag">Флаг чекбокса</param>
    public GUIChecked(Rect rect, string text, bool flag)
    {
        this.Rectangle = rect;
        this.Text = text;
        this.flag = flag;
        this.Sound = TypeSound.CheckBox;
    }

    /// <summary>
    /// Флаг (выбранный чекбокс)
    /// </summary>
    public bool Flag
    {
        get
        {
            return flag;
        }
        set
        {
            flag = value;
        }
    }

    /// <summary>
    /// Рисование чекбокса
    /// </summary>
    /// <returns>Всегда false</returns>
    public override bool GUIDraw()
    {
        bool res = false;
        if (flag)
        {
            if (Resources.Load(Text))
            {
                GUI.DrawTexture(Rectangle, (Texture2D)Resources.Load(Text));
                res = true;
            }
        }
        else
        {
            if (Resources.Load(Text + "No"))
            {
                GUI.DrawTexture(Rectangle, (Texture2D)Resources.Load(Text + "No"));
                res = true;
            }
        }
        if (!res)
        {
            flag = GUI.Toggle(Rectangle, flag, string.Empty);
        }
        else
        {
            if (Click())
            {
                flag = !flag;
                
            }
        }
        return false;
    }

    /// <summary>
    /// Рисование чекбокса
    /// </summary>
    /// <param name="rect">Размер и положение чекбокса</param>
    /// <param name="flag">Флаг чекбокса</param>
    /// <param name="text">Текст к чекбоксу</param>
    /// <returns>Новое значение флага чекбокса</returns>
    public static bool GUIDraw(Rect rect, bool flag, string text)
    {
        GUILabel.GUIDraw(new Rect(rect.x + 15, rect.y - 3, rect.width, rect.height), text, TextAnchor.MiddleLeft);

        return GUI.Toggle(rect, flag, string.Empty);
    }
}

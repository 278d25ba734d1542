/*
 * Shows one string from an array at a time, centred between a left and a right button that step
 * through the entries. GUIDraw runs on every GUI pass and draws the background, the current entry
 * and only those buttons that have somewhere to move to.
 */
using UnityEngine;

public class GUISelectItem : GUIObject
{
    /// <summary>
    /// This is the index read as items[currentText] in GUIDraw, so it must stay inside the array.
    /// The setter stores any value as given.
    /// </summary>
    int currentText;
    string[] items;
    Texture2D fon;
    Texture2D leftButtonTexture;
    Texture2D rigthButtonTexture;

    /// <summary>
    /// Создать селект
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="items">Список</param>
    /// <param name="fon">Изображение фона</param>
    /// <param name="leftButtonTexture">Изображение для левой кнопки</param>
    /// <param name="rigthButtonTexture">Изображение для правой кнопки</param>
    public GUISelectItem(Rect rect, string[] items, Texture2D fon, Texture2D leftButtonTexture, Texture2D rigthButtonTexture)
    {
        Rectangle = rect;
        this.items = items;
        currentText = 0;
        this.fon = fon;
        this.leftButtonTexture = leftButtonTexture;
        this.rigthButtonTexture = rigthButtonTexture;
    }

    /// <summary>
    /// Активный текст
    /// </summary>
    public int CurrentText
    {
        get { return currentText; }
        set { currentText = value; }
    }

    /// <summary>
    /// Список
    /// </summary>
    public string[] Items
    {
        get { return items; }
        set { items = value; }
    }

    /// <summary>
    /// Отрисовать объект
    /// </summary>
    public override bool GUIDraw()
    {
        // Without a background texture, an empty GUI.Box is drawn instead.
        if (fon != null)
            GUI.DrawTexture(Rectangle, fon);
        else
            GUI.Box(Rectangle, string.Empty);
        // The label spans the rectangle minus a 30-pixel button column on each side. For example,
        // x=100 and width=200 give a label at x=130 with width 140.
        GUILabel.GUIDraw(new Rect(Rectangle.x + 30, Rectangle.y, Rectangle.width - 60, Rectangle.height), items[currentText], Color.white, TextAnchor.MiddleCenter);

        GUIContent guiLeftButton = new GUIContent("<-");
        GUIContent guiRigthButton = new GUIContent("->");

        // A missing texture leaves the arrow text as the button content.
        if (leftButtonTexture != null)
            guiLeftButton = new GUIContent(leftButtonTexture);

        if (rigthButtonTexture != null)
            guiRigthButton = new GUIContent(rigthButtonTexture);

        // A button appears only when a move is possible, which keeps the index within 0 to
        // Length-1. With 3 items, index 0 shows only the right button and index 2 shows only the
        // left one.
        if (CurrentText > 0)
        {
            if (GUI.Button(new Rect(Rectangle.x, Rectangle.y, 30, Rectangle.height), guiLeftButton))
                currentText--;
        }
        if (CurrentText < items.Length - 1)
        {
            if (GUI.Button(new Rect(Rectangle.xMax - 30, Rectangle.y, 30, Rectangle.height), guiRigthButton))
                currentText++;
        }

        return false;
    }
}

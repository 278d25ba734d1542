/*
 * Draws a vertical scroll bar whose value, clamped between a minimum and a maximum, is changed by
 * two step buttons at its ends and by dragging its thumb with a single touch. GUIDraw runs on
 * every GUI pass. It rebuilds the button rectangles from Rectangle, draws the background and the
 * thumb, and reads mouse and touch input. It then moves the thumb to match the new value.
 */
using UnityEngine;

public class GUIScrollBar : GUIObject
{
    float value;
    float minValue;
    float maxValue;

    GUIButton buttonUp;
    GUIButton buttonDown;

    bool scrollDown;

    GUIDrawTexture fon;
    GUIDrawTexture scrolling;

    /// <summary>
    /// Создать скроллинг бар
    /// </summary>
    /// <param name="rect">Местоположение</param>
    /// <param name="name">Имя изображения</param>
    /// <param name="value">Начальное значение</param>
    /// <param name="minValue">Минимальное значение</param>
    /// <param name="maxValue">Максимальное значение</param>
    public GUIScrollBar(Rect rect, string name, float value, float minValue, float maxValue)
    {
        Rectangle = rect;
        Name = name;
        // The bounds are set before Value because the Value setter clamps against the current
        // fields. In the reverse order the starting value would be clamped to the default zero
        // bounds.
        MinValue = minValue;
        MaxValue = maxValue;
        Value = value;
        buttonUp = new GUIButton(new Rect(rect.x, rect.y, rect.width, rect.height / 10), string.Empty);
        buttonDown = new GUIButton(new Rect(rect.x, rect.yMax - rect.height / 10, rect.width, rect.height / 10), string.Empty);

        fon = new GUIDrawTexture(Rectangle, (Texture2D)Resources.Load(Name));
        // The thumb is one tenth of the height tall and travels from just below the up button to
        // just above the down button. For example, with height 200, MaxValue 10 and Value 5:
        // 200/10*7/10*5 = 70, plus 20, puts its top at y+90.
        scrolling = new GUIDrawTexture(new Rect(Rectangle.x, Rectangle.y + Rectangle.height / 10 * 7 / MaxValue * Value + Rectangle.height / 10, Rectangle.width, Rectangle.height / 10), (Texture2D)Resources.Load(Name + "Scroller"));
    }

    /// <summary>
    /// Текущие значение
    /// </summary>
    public float Value 
    {
        get { return value; }
        set { this.value = Mathf.Clamp(value, minValue, maxValue); }
    }

    /// <summary>
    /// Минимальное значение
    /// </summary>
    public float MinValue
    {
        get { return minValue; }
        set { minValue = value; }
    }

    /// <summary>
    /// Максимальное значение
    /// </summary>
    public float MaxValue
    {
        get { return maxValue; }
        set { maxValue = value; }
    }

    /// <summary>
    /// Отрисовать объект
    /// </summary>
    public override bool GUIDraw()
    {
        fon.Rectangle = Rectangle;
        buttonUp.Rectangle = new Rect(Rectangle.x, Rectangle.y, Rectangle.width, Rectangle.height / 10);
        buttonDown.Rectangle = new Rect(Rectangle.x, Rectangle.yMax - Rectangle.height / 10, Rectangle.width, Rectangle.height / 10);
        fon.GUIDraw();
        scrolling.GUIDraw();
        // The mouse y is flipped with Screen.height because Input measures from the bottom-left,
        // while GUI rectangles measure from the top-left.
        if (scrolling.Rectangle.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
        {
            if (Input.GetMouseButtonDown(0))
                scrollDown = true;
        }
        if (Input.GetMouseButtonUp(0))
            scrollDown = false;
        // Dragging is read only while exactly one touch is active. The touch delta is divided by
        // the pixels per value unit, so moving the finger up lowers the value.
        if (scrollDown && Input.touchCount == 1)
            Value -= Input.GetTouch(0).deltaPosition.y / (Rectangle.height / maxValue);
        // The thumb was already drawn above at its old position, so this new position shows on the
        // next pass.
        scrolling.Rectangle = new Rect(Rectangle.x, Rectangle.y + Rectangle.height / 10 * 7 / MaxValue * Value + Rectangle.height / 10, Rectangle.width, Rectangle.height / 10);
        // Each click steps the value by one, and the setter keeps the result within the bounds.
        if (buttonUp.Click()) Value--;
        if (buttonDown.Click()) Value++;
        return false;
    }
}

/*
 * Horizontal slider: a background texture named Name + "Line" and a handle named Name that the
 * user drags. GUIDraw maps the mouse x to Value and moves the handle to match.
 */
using UnityEngine;

public class GUITrackBar : GUIObject
{
    float value;
    float minValue;
    float maxValue;

    bool scrollDown;

    GUIDrawTexture fon;
    GUIDrawTexture scrolling;

    public GUITrackBar(Rect rect, string name, int value, int minValue, int maxValue)
    {
        Rectangle = rect;
        Name = name;
        MinValue = minValue;
        MaxValue = maxValue;
        // Min and max are set before Value so the clamp uses the new bounds.
        Value = value; 
        
        fon = new GUIDrawTexture(Rectangle, (Texture2D)Resources.Load(Name + "Line"));
        // The handle is a tenth of the width and travels over the other nine tenths: width 200,
        // max 10, value 5 puts it at x + 90. The position ignores MinValue.
        scrolling = new GUIDrawTexture(new Rect(Rectangle.x + Rectangle.width / 10 * 9 / MaxValue * Value, Rectangle.y, Rectangle.width / 10, Rectangle.height), (Texture2D)Resources.Load(Name));
    }

    public float Value
    {
        get { return value; }
        // Every assignment is clamped to the range [minValue, maxValue].
        set { this.value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public float MinValue
    {
        get { return minValue; }
        set { minValue = value; }
    }

    public float MaxValue
    {
        get { return maxValue; }
        set { maxValue = value; }
    }

    public override bool GUIDraw()
    {
        fon.Rectangle = Rectangle;
        fon.GUIDraw();
        scrolling.GUIDraw();
        if (scrolling.Rectangle.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
        {
            if (Input.GetMouseButtonDown(0))
                scrollDown = true;
        }
        // A release anywhere ends the drag, not only one over the handle.
        if (Input.GetMouseButtonUp(0))
            scrollDown = false;
        if (scrollDown && (Input.touchCount == 1 || Input.GetMouseButton(0)))
            Value = (Input.mousePosition.x - Rectangle.x) / (Rectangle.width / MaxValue);
        scrolling.Rectangle = new Rect(Rectangle.x + Rectangle.width / 10 * 9 / MaxValue * Value, Rectangle.y, Rectangle.width / 10, Rectangle.height);
        return false;
    }
}

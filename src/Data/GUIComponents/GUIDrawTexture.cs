/*
 * Draws a texture into a rectangle, either from a stored texture loaded from Resources once at
 * construction or through a static call that loads it on every draw.
 */
using UnityEngine;

public class GUIDrawTexture : GUIObject
{
    private Texture2D texture;

    public GUIDrawTexture(Rect rect, string name)
    {
        Rectangle = rect;
        texture = (Texture2D)Resources.Load(name);
    }
    public GUIDrawTexture(Rect rect, Texture2D texture)
    {
        Rectangle = rect;
        this.texture = texture;
    }

    public override bool GUIDraw()
    {
        GUI.DrawTexture(Rectangle, texture);

        return Click();
    }
    public static void GUIDraw(Rect rect, string name)
    {
        GUI.DrawTexture(rect, (Texture2D)Resources.Load(name));
    }
}

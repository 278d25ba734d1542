/*
 * Base class for the immediate-mode GUI widgets: each instance adds itself to Controls.objects
 * when constructed and keeps two positions, an absolute rect for drawing and hit tests and a
 * localRect offset from its parent chain. The Rectangle and LocalRect setters each derive the
 * other value from the parent chain, and SetAlignment snaps rect to the screen or the parent and
 * then goes through Rectangle so localRect follows. Click and GUIDraw share the press flags and
 * are meant to run every GUI pass. Click reports a press and release that both land inside rect,
 * and GUIDraw draws a named texture or falls back to a default look.
 */
using UnityEngine;

/// <summary>
/// Corner and centre values set both x and y in SetAlignment, while Top, Left, Rigth and Down move
/// only one axis and keep the other coordinate as it was.
/// </summary>
public enum Alignment
{
    TopLeft,
    TopCenter,
    TopRigth,
    MiddleLeft,
    MiddleCenter,
    MiddleRigth,
    DownLeft,
    DownCenter,
    DownRigth,
    Top,
    Left,
    Rigth,
    Down
}

public abstract class GUIObject
{
    string name;                //Имя объекта
    Rect rect;                  //Место отрисовки
    /// <summary>
    /// At the moment either position setter runs, rect equals this value plus the localRect x and y
    /// of every ancestor; nothing in this class recomputes it later.
    /// </summary>
    Rect localRect;             //Место отрисовки в относительных координатах от родителя
    bool visible;               //Показывать или нет
    bool active;                //Возможна или нет обратная связь
    string text;                //Текст который выводиться если это кнопка, или объект типа "метка"

    string tag;                 //Метка которая присоединяется к объекту. (По большому счету в этом проекте не использовавшаяся)
    GUIObject parent;           //Так как объект привязывать к координатам довольно таки грубо в данном проекте, я сделал иерархию объектов, и устанавливаю одни объекты в другие 
    //при перемещении родительского объекта "вслепую" перемещаются и дочерние объекты

    TypeSound sound;            //Тип звука, который воигрывается при нажатии

    bool clickDown;             //нажатие на кнопку
    /// <summary>
    /// Click sets this together with clickDown on a press inside rect, and GUIDraw copies it back
    /// into clickDown; if the mouse is released outside rect, both stay true, so a later release
    /// inside still counts as a click.
    /// </summary>
    bool tempClickDown;         //Временная переменная, которая сохраняет нажатие, чтобы можно было отпустить клавишу на другом объекте
    private bool click;         //Click

    /// <summary>
    /// При созданиее объекта, он сразу записывается в массив объектов
    /// </summary>
    public GUIObject()
    {
        // Registration happens in the base constructor, before any subclass constructor body runs,
        // so every subclass instance is listed even if its own setup later throws.
        Controls.objects.Add(this);
        visible = true;
        active = true;
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public Rect Rectangle
    {
        get { return rect; }
        set
        {
            // Worked example: if the parent has localRect (100, 50) and no parent of its own,
            // setting (130, 70) gives localRect (30, 20); with no parent, localRect equals the
            // value. Parent must be assigned first or the offset is not subtracted.
            Rect localRectTemp = value;
            GUIObject current = this;
            while (current.Parent != null)
            {
                localRectTemp.x -= current.parent.localRect.x;
                localRectTemp.y -= current.parent.localRect.y;
                current = current.parent;
            }

            localRect = localRectTemp;
            rect = value;
        }
    }

    public Rect LocalRect
    {
        get { return localRect; }
        set
        {
            // Inverse of the Rectangle setter: ancestor offsets are added, so localRect (30, 20)
            // under a parent at (100, 50) yields rect (130, 70).
            Rect temp = value;
            GUIObject current = this;
            while (current.Parent != null)
            {
                temp.x += current.Parent.localRect.x;
                temp.y += current.Parent.localRect.y;
                current = current.Parent;
            }
            rect = temp;
            localRect = value;
        }
    }

    public bool Visible
    {
        get { return visible; }
        set { visible = value; }
    }

    public string Text
    {
        get { return text; }
        set { text = value; }
    }

    public string Tag
    {
        get { return tag; }
        set { tag = value; }
    }

    /// <summary>
    /// Only stores the reference; rect and localRect are not recomputed, so a later Rectangle or
    /// LocalRect assignment is needed for the new parent to take effect.
    /// </summary>
    public GUIObject Parent
    {
        get { return parent; }
        set { parent = value; }
    }

    public bool Active
    {
        get { return active; }
        set { active = value; }
    }

    public bool Clicker
    {
        get
        {
            // Reading this while click is true plays the sound on every read, so reading it twice
            // in one frame plays it twice.
            if (click)
                Data.SoundPlay(Sound);

            return click;
        }
        set { click = value; }
    }

    public TypeSound Sound
    {
        get { return sound; }
        set { sound = value; }
    }

    public virtual bool GUIDraw()
    {
        // Restores the press state that Click recorded in tempClickDown.
        clickDown = tempClickDown;
        // With a texture named after the object, only the image is drawn and Text is not shown;
        // the fallback paths draw Text on the default image, or as a plain Unity button when that
        // image is also missing.
        Texture2D texture = (Texture2D)Resources.Load("Button/" + name);
        if (texture != null)
            GUI.DrawTexture(rect, texture);
        else
        {
            texture = (Texture2D)Resources.Load("Default/Button");
            if (texture != null)
            {
                GUI.DrawTexture(rect, texture);
                GUI.Label(rect, text, new GUIStyle() { alignment = TextAnchor.MiddleCenter });
            }
            else
                GUI.Button(rect, text);
        }

        // Always false; the result of GUI.Button in the last fallback is not used.
        return false;
    }

    /// <summary>
    /// Установить положение объекта
    /// </summary>
    /// <param name="alignment">положение</param>
    public void SetAlignment(Alignment alignment)
    {
        // Screen.width / 2 is integer division before the float subtraction: with a screen of 801
        // by 600 and a 200 by 100 rect, MiddleCenter gives x = 400 - 100 = 300 and y = 300 - 50 =
        // 250. Parent cases use the parent's absolute rect, not its localRect.
        switch (alignment)
        {
            case Alignment.TopLeft:
                if (parent == null)
                {
                    rect.x = 0;
                    rect.y = 0;
                }
                else
                {
                    rect.x = parent.rect.x;
                    rect.y = parent.rect.y;
                }
                break;

            case Alignment.TopCenter:
                if (parent == null)
                {
                    rect.x = Screen.width / 2 - rect.width / 2;
                    rect.y = 0;
                }
                else
                {
                    rect.x = parent.rect.x + parent.rect.width / 2 - rect.width / 2;
                    rect.y = parent.rect.y;
                }
                break;
            case Alignment.TopRigth:
                if (parent == null)
                {
                    rect.x = Screen.width - rect.width;
                    rect.y = 0;
                }
                else
                {
                    rect.x = parent.rect.x + parent.rect.width - rect.width;
                    rect.y = parent.rect.y;
                }
                break;

            case Alignment.MiddleLeft:
                if (parent == null)
                {
                    rect.x = 0;
                    rect.y = Screen.height / 2 - rect.height / 2;
                }
                else
                {
                    rect.x = parent.rect.x;
                    rect.y = parent.rect.y + parent.rect.height / 2 - rect.height / 2;
                }
                break;

            case Alignment.MiddleCenter:
                if (parent == null)
                {
                    rect.x = Screen.width / 2 - rect.width / 2;
                    rect.y = Screen.height / 2 - rect.height / 2;
                }
                else
                {
                    rect.x = parent.rect.x + parent.rect.width / 2 - rect.width / 2;
                    rect.y = parent.rect.y + parent.rect.height / 2 - rect.height / 2;
                }
                break;

            case Alignment.MiddleRigth:
                if (parent == null)
                {
                    rect.x = Screen.width - rect.width;
                    rect.y = Screen.height / 2 - rect.height / 2;
                }
                else
                {
                    rect.x = parent.rect.x + parent.rect.width - rect.width;
                    rect.y = parent.rect.y + parent.rect.height / 2 - rect.height / 2;
                }
                break;

            case Alignment.DownLeft:
                if (parent == null)
                {
                    rect.x = 0;
                    rect.y = Screen.height - rect.height;
                }
                else
                {
                    rect.x = parent.rect.x;
                    rect.y = parent.rect.y + parent.rect.height - rect.height;
                }
                break;

            case Alignment.DownCenter:
                if (parent == null)
                {
                    rect.x = Screen.width / 2 - rect.width / 2;
                    rect.y = Screen.height - rect.height;
                }
                else
                {
                    rect.x = parent.rect.x + parent.rect.width / 2 - rect.width / 2;
                    rect.y = parent.rect.y + parent.rect.height - rect.height;
                }
                break;

            case Alignment.DownRigth:
                if (parent == null)
                {
                    rect.x = Screen.width - rect.width;
                    rect.y = Screen.height - rect.height;
                }
                else
                {
                    rect.x = parent.rect.x + parent.rect.width - rect.width;
                    rect.y = parent.rect.y + parent.rect.height - rect.height;
                }
                break;
            // Edge-only cases: the other coordinate is left unchanged.
            case Alignment.Top:
                if (parent == null)
                {
                    rect.y = 0;
                }
                else
                {
                    rect.y = parent.rect.y;
                }
                break;
            case Alignment.Left:
                if (parent == null)
                {
                    rect.x = 0;
                }
                else
                {
                    rect.x = parent.rect.x;
                }
                break;
            case Alignment.Rigth:
                if (parent == null)
                {
                    rect.x = Screen.width - rect.width;
                }
                else
                {
                    rect.x = parent.rect.x + parent.rect.width - rect.width;
                }
                break;
            case Alignment.Down:
                if (parent == null)
                {
                    rect.y = Screen.height - rect.height;
                }
                else
                {
                    rect.y = parent.rect.y + parent.rect.height - rect.height;
                }
                break;
        }
        // Reassigning through the property recomputes localRect from the new absolute position.
        Rectangle = rect;
    }

    /// <summary>
    /// Отрисовать UI объект
    /// </summary>
    /// <param name="rect">Место назначения</param>
    /// <param name="name">Имя ресурса</param>
    public static void GUIDraw(Rect rect, string name)
    {
        // Same idea as the instance GUIDraw, but the fallback path is "Button/Default/Default" and
        // the label shows the resource name instead of Text.
        Texture2D texture = (Texture2D)Resources.Load("Button/" + name);
        if (texture != null)
            GUI.DrawTexture(rect, texture);
        else
        {
            texture = (Texture2D)Resources.Load("Button/Default/Default");
            if (texture != null)
            {
                GUI.DrawTexture(rect, texture);
                GUI.Label(rect, name, new GUIStyle() { alignment = TextAnchor.MiddleCenter });
            }
            else
                GUI.Button(rect, name);
        }
    }

    public virtual bool Click()
    {
        if (Visible)
        {
            click = false;
            // Input.mousePosition counts y from the bottom of the screen and GUI rects count it
            // from the top, so y is flipped before the hit test.
            if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                // A click needs the release inside rect with clickDown still set from an earlier
                // press; a press and release in the same frame only registers as a press.
                if (Input.GetMouseButtonUp(0) && clickDown)
                {
                    tempClickDown = false;
                    clickDown = false;
                    // While Controls.messageShowed is true, only objects listed in
                    // Controls.objectExeption can report a click; the flags are cleared either
                    // way, so the press is used up.
                    click = !Controls.messageShowed || Controls.objectExeption.Contains(this);
                    // Exact type comparison: subclasses of the listed types still play the sound.
                    if (click && GetType() != typeof(GUIContainer) && GetType() != typeof(GUIMessageBox) && GetType() != typeof(GUIDrawTexture))
                        Data.SoundPlay(Sound);
                    return click;
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    tempClickDown = true;
                    clickDown = true;
                }
            }
        }
        return false;
    }
}

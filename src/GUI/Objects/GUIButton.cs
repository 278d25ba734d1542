using UnityEngine;

public class GUIButton : GUIObject
{
    private string defaultFont = "Reg"; // Какой шрифт по умолчанию использовать
    public Texture2D textureDefault = null; // Целая текстура кнопки

    /// <summary>
    /// Графическая кнопка с текстом конструктор класса
    /// </summary>
    public GUIButton()
    {
        // Name serves both as the resource key under "Button/" and as the default caption.
        Name = "Новая кнопка";
        // The default size is 200 by 25, placed at the top-left corner of the screen.
        Rectangle = new Rect(0, 0, 200, 25);
        Text = Name;
    }

    /// <summary>
    /// Графическая кнопка с текстом конструктор класса
    /// </summary>
    /// <param name="name">Название кнопки</param>
    public GUIButton(string name)
    {
        Name = name;
        Rectangle = new Rect(0, 0, 200, 25);
        Text = name;
    }

    /// <summary>
    /// Графическая кнопка с текстом конструктор класса
    /// </summary>
    /// <param name="rect">Положение и размер кнопки</param>
    /// <param name="name">Название кнопки</param>
    public GUIButton(Rect rect, string name)
    {
        Name = name;
        Rectangle = rect;
        Text = name;
    }

    /// <summary>
    /// Графическая кнопка с текстом конструктор класса
    /// </summary>
    /// <param name="rect">Положение и размер кнопки</param>
    /// <param name="name">Название кнопки</param>
    /// <param name="font">Шрифт кнопки - У нас Adv или Reg</param>
    public GUIButton(Rect rect, string name, string font)
    {
        Name = name;
        Rectangle = rect;
        // The font string is passed as it stands to GUILabel when the caption is drawn.
        this.defaultFont = font;
        Text = name;

    }

    /// <summary>
    /// Графическая кнопка с текстом конструктор класса
    /// </summary>
    /// <param name="rect">Положение и размер кнопки</param>
    /// <param name="name">Имя кнопки</param>
    /// <param name="text">Текст кнопки</param>
    /// <param name="font">Шрифт кнопки - У нас Adv или Reg</param>
    public GUIButton(Rect rect, string name, string text, string font)
    {
        Name = name;
        Rectangle = rect;
        this.defaultFont = font;
        Text = text;

    }
    /// <summary>
    /// Графическая кнопка с текстом конструктор класса
    /// </summary>
    /// <param name="rect">Положение и размер кнопки</param>
    /// <param name="texture">Текстура кнопки</param>
    public GUIButton(Rect rect, Texture2D texture)
    {
        this.Rectangle = rect;
        // Name is not assigned here, so Text takes whatever Name holds after GUIObject's
        // construction. When texture is null, GUIDraw also uses that Name for its resource
        // lookups.
        this.Text = Name;
        this.textureDefault = texture;

    }



    /// <summary>
    /// This flag is shared by every GUIButton and every static GUIDraw overload, not kept per
    /// button. A press inside any button's rect sets it, and only a release inside a button's rect
    /// clears it. So a press on one button followed by a release over another still reports a click
    /// on the second.
    /// </summary>
    private static bool clickDown = false; // был ли клик внутри окна

    /// <summary>
    /// Рисование кнопки
    /// </summary>
    /// <returns>True если кнопка была нажата</returns>
    public override bool GUIDraw()
    {
        if (textureDefault == null)
        {
            // The resource key is "Button/" plus Name, and a missing asset yields null, which the
            // cast passes through. For Name "Play" the lookups are "Button/Play",
            // "Button/PlayMouseDown" and "Button/PlayMouseEnter".
            Texture2D texture = (Texture2D)Resources.Load("Button/" + Name); // Получаем текстуру кнопки
            
            // While a message box is shown, the hover and pressed variants are not looked up, so
            // the button keeps its idle look.
            if (!Controls.messageShowed)
            {
                // Input.mousePosition has its origin at the bottom-left, while GUI rects use the
                // top-left, so y is flipped. With Screen.height 1080, a mouse y of 1000 becomes
                // GUI y 80.
                if (Rectangle.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))  // Если позиция курсора находится внутри кнопки
                {
                    if (Input.GetMouseButton(0)) // Если кнопка нажата
                    {

               
                        // If a state texture is missing, the idle one is kept. The variant is
                        // loaded twice, once for the check and once for the assignment.
                        if ((Texture2D)Resources.Load("Button/" + Name + "MouseDown") != null) // Загружаем текстуру кнопки в нажатом режиме
                        {
                            texture = (Texture2D)Resources.Load("Button/" + Name + "MouseDown");
                            
                        }
                    }
                    else // Если не нажата
                    {
                        if ((Texture2D)Resources.Load("Button/" + Name + "MouseEnter") != null) // Загружаем текстуру кнопки в возможный режим
                        {
                          
                            texture = (Texture2D)Resources.Load("Button/" + Name + "MouseEnter");
                          
                        }
                    }
                }
            } 
            // The fallback order is the button's own texture, then the shared Default/Button set,
            // then a plain Unity button.
            if (texture != null) // Если текстура была найдена
            {
                GUI.DrawTexture(Rectangle, texture); // Рисуем кнопку
                
            }
            else // Иначе текстура не найдена
            {
                // This path is entered only when the named idle texture is missing. From here on
                // only the Default textures are consulted, even if named MouseDown or MouseEnter
                // variants exist.
                texture = (Texture2D)Resources.Load("Default/Button"); // Загружаем стандартную текстуру кнопки
                if (!Controls.messageShowed)
                {
                    if (Rectangle.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
                    {
                        if (Input.GetMouseButton(0)) // Если кнопка нажата
                        {
                            if ((Texture2D)Resources.Load("Default/ButtonMouseDown") != null) // Загружаем стандартную текстуру кнопки в нажатом режиме
                            {
                                texture = (Texture2D)Resources.Load("Default/ButtonMouseDown");
                                
                            }
                        }
                        else // если не нажата
                        {
                            if ((Texture2D)Resources.Load("Default/ButtonMouseEnter") != null) // Загружаем стандартную текстуру кнопки в возможном режиме
                            {
                                texture = (Texture2D)Resources.Load("Default/ButtonMouseEnter");
                            }
                        }
                    }
                }
                if (texture != null) // Если была найдена 
                {
                    GUI.DrawTexture(Rectangle, texture); // Рисуем
                   
                }
                else // Иначе текстура не найдена
                {
                    // The return value of GUI.Button is ignored because the click result comes
                    // from Click below. The empty caption keeps Unity's own text from doubling the
                    // label.
                    GUI.Button(Rectangle, string.Empty); // Рисуем обычную кнопку Unity, текст рисуется ниже
                }
       
                
            }
        }
        else
        {
            // A texture supplied in the constructor bypasses every resource lookup and all hover
            // and pressed states.
            GUI.DrawTexture(Rectangle, textureDefault);
        }
        // The label is drawn after the background because IMGUI paints in call order. Drawn first,
        // it would end up under the texture.
        GUILabel.GUIDraw(Rectangle, Text, Color.white, TextAnchor.MiddleCenter, defaultFont); // Рисуем текст кнопки

        return Click(); // Возвращаем результат клика
    }

    /// <summary>
    /// Графическая кнопка с текстом
    /// </summary>
    /// <param name="rect">Размер и положение кнопки</param>
    /// <param name="name">Текст кнопки</param>
    /// <returns> True - если был осуществлен щелчок по кнопке</returns>
    public static bool GUIDraw(Rect rect, string name)
    {
        // In this overload, name is both the resource key and the caption.
        Texture2D texture = (Texture2D)Resources.Load("Button/" + name); // Получаем текстуру кнопки
        if (!Controls.messageShowed)
        {
            if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Позиция курсора находится внутри кнопки
            {
                if (Input.GetMouseButton(0)) // Если кнопка нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseDown") != null) // Загружаем текстуру кнопки в нажатом режиме
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseDown");
                       
                    }
                }
                else // Если не нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseEnter") != null) // Загружаем текстуру кнопки в возможный режим
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseEnter");
                        
                    }
                }
            }
        }
        if (texture != null) // Если текстура была найдена
        {
            GUI.DrawTexture(rect, texture); // Рисуем кнопку

        }
        else // Иначе текстура не найдена
        {

            texture = (Texture2D)Resources.Load("Default/Button"); // Загружаем стандартную текстуру кнопки
            if (!Controls.messageShowed)
            {
                if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
                {
                    if (Input.GetMouseButton(0)) // Если кнопка нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseDown") != null) // Загружаем стандартную текстуру кнопки в нажатом режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseDown");
                          
                        }
                    }
                    else // если не нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseEnter") != null) // Загружаем стандартную текстуру кнопки в возможном режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseEnter");
                        }
                    }
                }
            }
            if (texture != null) // Если была найдена 
            {
                GUI.DrawTexture(rect, texture); // Рисуем
                // A caption is drawn here only over the default texture. When the named texture is
                // found, no label call is made, and the plain Unity button below draws name by
                // itself.
                GUILabel.GUIDraw(rect, name, Color.white, TextAnchor.MiddleCenter);
            }
            else // Иначе текстура не найдена
            {
                GUI.Button(rect, name); // Рисуем обычную кнопку Unity c текстом
            }
        }




        // The hit test runs even while a message box is shown, so a press there still arms
        // clickDown. Only the sound and the true result are withheld.
        if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
        {
            if (Input.GetMouseButtonUp(0) && clickDown)
            {
                // The flag is cleared before returning. Input.GetMouseButtonUp stays true for the
                // whole frame while OnGUI runs several events in that frame, so only the first
                // pass reports the click.
                clickDown = false;
                if (!Controls.messageShowed)
                {
                    Data.SoundPlay(TypeSound.Button);
                }
                // This returns false while a message box is shown, but clickDown is already
                // cleared, so that press is used up.
                return !Controls.messageShowed; // Возвращаем что клик был осуществлен
            }
            else if (Input.GetMouseButtonDown(0)) // Если клика в окне небыло - была нажата кнопка мыши
            {
                // A click is armed only by a press that starts inside a button's rect. A release
                // without such a press never counts.
                clickDown = true;
            }
        }
       
        return false; // Возвращаем что клика не было
    } 

    /// <summary>
    /// Графическая кнопка с текстом
    /// </summary>
    /// <param name="rect">Размер и положение кнопки</param>
    /// <param name="name">Имя кнопки</param>
    /// <param name="text">Текст кнопки</param>
    /// <param name="font">Шрифт кнопки - У нас Adv или Reg</param>
    /// <returns> True - если был осуществлен щелчок по кнопке</returns>
    public static bool GUIDraw(Rect rect, string name, string text, string font)
    {
        Texture2D texture = (Texture2D)Resources.Load("Button/" + name); // Получаем текстуру кнопки
        // The hover and pressed lookups follow the same rules as the two-argument overload. Only
        // the caption handling differs.
        if (!Controls.messageShowed)
        {
            if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Позиция курсора находится внутри кнопки
            {
                if (Input.GetMouseButton(0)) // Если кнопка нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseDown") != null) // Загружаем текстуру кнопки в нажатом режиме
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseDown");
                      
                    }
                }
                else // Если не нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseEnter") != null) // Загружаем текстуру кнопки в возможный режим
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseEnter");
                      
                    }
                }
            }
        }
        if (texture != null) // Если текстура была найдена
        {
            GUI.DrawTexture(rect, texture); // Рисуем кнопку
            
        }
        else // Иначе текстура не найдена
        {

            texture = (Texture2D)Resources.Load("Default/Button"); // Загружаем стандартную текстуру кнопки
            if (!Controls.messageShowed)
            {
                if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
                {
                    if (Input.GetMouseButton(0)) // Если кнопка нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseDown") != null) // Загружаем стандартную текстуру кнопки в нажатом режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseDown");
                         
                            
                        }
                    }
                    else // если не нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseEnter") != null) // Загружаем стандартную текстуру кнопки в возможном режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseEnter");
                        }
                    }
                }
            }
            if (texture != null) // Если была найдена 
            {
                GUI.DrawTexture(rect, texture); // Рисуем
                
            }
            else // Иначе текстура не найдена
            {
                GUI.Button(rect, string.Empty); // Рисуем обычную кнопку Unity, текст рисуется ниже
            }
        }

        // Unlike the two-argument overload, the caption is always drawn in the given font,
        // whatever background was used.
        GUILabel.GUIDraw(rect, text, Color.white, TextAnchor.MiddleCenter, font); // Рисуем текст кнопки

        if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
        {
            if (Input.GetMouseButtonUp(0) && clickDown)
            {
                clickDown = false;
                if (!Controls.messageShowed)
                {
                    Data.SoundPlay(TypeSound.Button);
                }
                // The click is reported only when no message box is shown, though the flag is
                // cleared in both cases.
                return !Controls.messageShowed; // Возвращаем что клик был осуществлен
            }
            else if (Input.GetMouseButtonDown(0)) // Если клика в окне небыло - была нажата кнопка мыши
            {
                clickDown = true;
            }
        }

        return false; // Возвращаем что клика не было
    }

    /// <summary>
    /// Графическая кнопка с текстом
    /// </summary>
    /// <param name="rect">Размер и положение кнопки</param>
    /// <param name="name">Имя кнопки</param>
    /// <param name="text">Текст кнопки</param>
    /// <param name="font">Шрифт кнопки - У нас Adv или Reg</param>
    /// <param name="koefFont">Коэфициент размера шрифта</param>
    /// <returns> True - если был осуществлен щелчок по кнопке</returns>
    public static bool GUIDraw(Rect rect, string name, string text, string font, float koefFont)
    {
        Texture2D texture = (Texture2D)Resources.Load("Button/" + name); // Получаем текстуру кнопки
        if (!Controls.messageShowed)
        {
            if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Позиция курсора находится внутри кнопки
            {
                if (Input.GetMouseButton(0)) // Если кнопка нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseDown") != null) // Загружаем текстуру кнопки в нажатом режиме
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseDown");
                      
                    }
                }
                else // Если не нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseEnter") != null) // Загружаем текстуру кнопки в возможный режим
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseEnter");
                       
                    }
                }
            }
        }
        if (texture != null) // Если текстура была найдена
        {
            GUI.DrawTexture(rect, texture); // Рисуем кнопку

        }
        else // Иначе текстура не найдена
        {

            texture = (Texture2D)Resources.Load("Default/Button"); // Загружаем стандартную текстуру кнопки
            if (!Controls.messageShowed)
            {
                if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
                {
                    if (Input.GetMouseButton(0)) // Если кнопка нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseDown") != null) // Загружаем стандартную текстуру кнопки в нажатом режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseDown");
                          
                        }
                    }
                    else // если не нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseEnter") != null) // Загружаем стандартную текстуру кнопки в возможном режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseEnter");
                        }
                    }
                }
            }
            if (texture != null) // Если была найдена 
            {
                GUI.DrawTexture(rect, texture); // Рисуем
            }
            else // Иначе текстура не найдена
            {
                GUI.Button(rect, string.Empty); // Рисуем обычную кнопку Unity, текст рисуется ниже
            }
        }

        // koefFont is passed through to GUILabel unchanged. The background and the hit test do not
        // depend on it.
        GUILabel.GUIDraw(rect, text, Color.white, TextAnchor.MiddleCenter, font, koefFont); // Рисуем текст кнопки

        if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
        {
            
          
            if (Input.GetMouseButtonUp(0) && clickDown)
            {
                clickDown = false;
                if (!Controls.messageShowed)
                {
                    Data.SoundPlay(TypeSound.Button);
                }
                return !Controls.messageShowed; // Возвращаем что клик был осуществлен
            }
            else if (Input.GetMouseButtonDown(0)) // Если клика в окне небыло - была нажата кнопка мыши
            {
                clickDown = true;
            }
        }

        return false; // Возвращаем что клика не было
    }

    /// <summary>
    /// Графическая кнопка с текстом
    /// </summary>
    /// <param name="rect">Размер и положение кнопки</param>
    /// <param name="name">Имя кнопки</param>
    /// <param name="text">Текст кнопки</param>
    /// <param name="font">Шрифт кнопки - У нас Adv или Reg</param>
    /// <param name="rectText">Размер и положение текста</param>
    /// <returns> True - если был осуществлен щелчок по кнопке</returns>
    public static bool GUIDraw(Rect rect, string name, string text, string font, Rect rectText)
    {
        Texture2D texture = (Texture2D)Resources.Load("Button/" + name); // Получаем текстуру кнопки
        if (!Controls.messageShowed)
        {
            if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Позиция курсора находится внутри кнопки
            {
                if (Input.GetMouseButton(0)) // Если кнопка нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseDown") != null) // Загружаем текстуру кнопки в нажатом режиме
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseDown");
                      
                    }
                }
                else // Если не нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseEnter") != null) // Загружаем текстуру кнопки в возможный режим
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseEnter");
                       
                    }
                }
            }
        }
        if (texture != null) // Если текстура была найдена
        {
            GUI.DrawTexture(rect, texture); // Рисуем кнопку

        }
        else // Иначе текстура не найдена
        {

            texture = (Texture2D)Resources.Load("Default/Button"); // Загружаем стандартную текстуру кнопки
            if (!Controls.messageShowed)
            {
                if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
                {
                    if (Input.GetMouseButton(0)) // Если кнопка нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseDown") != null) // Загружаем стандартную текстуру кнопки в нажатом режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseDown");
                          
                        }
                    }
                    else // если не нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseEnter") != null) // Загружаем стандартную текстуру кнопки в возможном режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseEnter");
                        }
                    }
                }
            }
            if (texture != null) // Если была найдена 
            {
                GUI.DrawTexture(rect, texture); // Рисуем
            }
            else // Иначе текстура не найдена
            {
                GUI.Button(rect, string.Empty); // Рисуем обычную кнопку Unity, текст рисуется ниже
            }
        }

        // Only the caption moves to rectText. The background, the hover state and the hit test
        // still use rect.
        GUILabel.GUIDraw(rectText, text, Color.white, TextAnchor.MiddleCenter, font); // Рисуем текст кнопки

        if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
        {
            if (Input.GetMouseButtonUp(0) && clickDown)
            {
                clickDown = false;
                if (!Controls.messageShowed)
                {
                    Data.SoundPlay(TypeSound.Button);
                }
                return !Controls.messageShowed; // Возвращаем что клик был осуществлен
            }
            else if (Input.GetMouseButtonDown(0)) // Если клика в окне небыло - была нажата кнопка мыши
            {
                clickDown = true;
            }
        }

        return false; // Возвращаем что клика не было
    }

    /// <summary>
    /// Графическая кнопка с текстом
    /// </summary>
    /// <param name="rect">Размер и положение кнопки</param>
    /// <param name="name">Текст кнопки</param>
    /// <param name="message">Сообщение, которому принадлежит кнопка</param>
    /// <returns> True - если был осуществлен щелчок по кнопке</returns>
    public static bool GUIDraw(Rect rect, string name, GUIMessageBox message)
    {
        Texture2D texture = (Texture2D)Resources.Load("Button/" + name); // Получаем текстуру кнопки
        // This overload gates on the given box being the current one instead of on
        // Controls.messageShowed. Only a button belonging to the current box gets hover and
        // pressed textures, a sound and a true result.
        if (Controls.currentMessageBox == message)
        {
            if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Позиция курсора находится внутри кнопки
            {
                if (Input.GetMouseButton(0)) // Если кнопка нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseDown") != null) // Загружаем текстуру кнопки в нажатом режиме
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseDown");
                      
                    }
                }
                else // Если не нажата
                {
                    if ((Texture2D)Resources.Load("Button/" + name + "MouseEnter") != null) // Загружаем текстуру кнопки в возможный режим
                    {
                        texture = (Texture2D)Resources.Load("Button/" + name + "MouseEnter");
                        
                    }
                }
            }
        }
        if (texture != null) // Если текстура была найдена
        {
            GUI.DrawTexture(rect, texture); // Рисуем кнопку

        }
        else // Иначе текстура не найдена
        {

            texture = (Texture2D)Resources.Load("Default/Button"); // Загружаем стандартную текстуру кнопки
            // The same current-box check gates the Default hover and pressed textures.
            if (Controls.currentMessageBox == message)
            {
                if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
                {
                    if (Input.GetMouseButton(0)) // Если кнопка нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseDown") != null) // Загружаем стандартную текстуру кнопки в нажатом режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseDown");
                           
                        }
                    }
                    else // если не нажата
                    {
                        if ((Texture2D)Resources.Load("Default/ButtonMouseEnter") != null) // Загружаем стандартную текстуру кнопки в возможном режиме
                        {
                            texture = (Texture2D)Resources.Load("Default/ButtonMouseEnter");
                        }
                    }
                }
            }

            if (texture != null) // Если была найдена 
            {
                GUI.DrawTexture(rect, texture); // Рисуем
                // As in the two-argument overload, a caption is drawn only over the default
                // texture. When the named texture is found, no caption is drawn at all.
                GUILabel.GUIDraw(rect, name, Color.white, TextAnchor.MiddleCenter);
            }
            else // Иначе текстура не найдена
            {
                GUI.Button(rect, name); // Рисуем обычную кнопку Unity c текстом
            }
        }


        if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) // Если позиция курсора внутри кнопки
        {
            if (Input.GetMouseButtonUp(0) && clickDown) 
            {
                clickDown = false;
                // A press inside the rect still arms clickDown even when the box is not current,
                // since the press check below is not gated.
                if (Controls.currentMessageBox == message)
                {
                    Data.SoundPlay(TypeSound.Button);
                }
                // This is true only for the current message box. clickDown is cleared either way.
                return Controls.currentMessageBox == message; // Возвращаем что клик был осуществлен
            }
            else if (Input.GetMouseButtonDown(0)) // Если клика в окне небыло - была нажата кнопка мыши
            {
                clickDown = true;
            }
        }

        return false; // Возвращаем что клика не было
    }

}

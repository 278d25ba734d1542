/*
 * Draws a scrollable table: a header row of column titles, then one row per entry of a
 * string-array list, with alternating or selected backgrounds, and reports which row was pressed.
 * GUIDraw reads the scroll bar value into scroll, and GetRectLine and DrawColumn then place rows
 * from it. A row is shown only if it fits fully below the header and above the table's bottom
 * edge. The scroll bar maximum is set to the number of rows that did not fit, so scrolling can
 * bring every row into view.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUITable : GUIObject
{
    string[] column;                //Столбцы
    float[] sizeColumn;             //Размер столбцов
    GUIScrollBar scrollBar;         //Полоса прокрута
    int scroll;                     //Текущая позиция списка

    /// <summary>
    /// Создает таблицу
    /// </summary>
    /// <param name="rect">Место назначения</param>
    /// <param name="column">Кол-во и название столбцов</param>
    public GUITable(Rect rect, string[] column)
    {
        // The scroll bar rect is derived from the screen size, not from rect, so the table and the
        // bar are placed separately.
        scrollBar = new GUIScrollBar(new Rect(Screen.width / 1.709924f, Screen.height / 2.653333f, Screen.width / 59.73333f, Screen.height / 3.093264f), "Default/Scrollbar", 0, 0, 5);
        Rectangle = rect;
        this.column = column;
        sizeColumn = new float[column.Length];
        // Equal widths: a 600 wide table with 3 columns gives each column 200. An empty column
        // array leaves no columns to draw.
        for (int numb = 0; numb < column.Length; numb++)
            sizeColumn[numb] = Rectangle.width / sizeColumn.Length;
    }

    /// <summary>
    /// Создает таблицу
    /// </summary>
    /// <param name="rect">Место назначения</param>
    /// <param name="column">Кол-во столбцов</param>
    /// <param name="sizeColumn">размер каждого столбца</param>
    public GUITable(Rect rect, string[] column, float[] sizeColumn)
    {
        scrollBar = new GUIScrollBar(new Rect(Screen.width / 1.709924f, Screen.height / 2.653333f, Screen.width / 59.73333f, Screen.height / 3.093264f), "Default/Scrollbar", 0, 0, 5);
        Rectangle = rect;
        this.column = column;
        // sizeColumn needs at least column.Length entries, since GetRectangle indexes it by column
        // number.
        this.sizeColumn = sizeColumn;
    }

    /// <summary>
    /// Нарисовать таблицу
    /// </summary>
    /// <param name="lines">Содержимое. Колличество содержимого должно быть равно количеству столбцов. Пример: записать 3 человека с именем и рейтингом List<string[]> {{"1", "Petrov", "100},{"2", "Ivanov", "80"},{"3", "Sidorov", "50"}}</param>
    public int GUIDraw(List<string[]> lines, int select)
    {
        int max = 0;
        scrollBar.GUIDraw();
        // The float value is truncated, so rows move only in whole steps.
        scroll = (int)scrollBar.Value;
        for (int numb = 0; numb < lines.Count; numb++)
        {
            // With scroll 0, row 0 starts one row height below the table's top and passes the
            // check, which keeps the first slot for the header; with scroll 1 it moves to the top
            // and counts as hidden.
            if (GetRectLine(numb).yMax < Rectangle.yMax && GetRectLine(numb).y >= Rectangle.y + GetRectLine(numb).height - 1)
            {
                // The selected index gets its own texture; the other rows alternate between the
                // two line textures by even or odd index.
                Texture2D texture = (Texture2D)Resources.Load(numb == select ? "Interface/Join/LineSelect" : ("Interface/Join/Line" + numb % 2));
                GUI.DrawTexture(GetRectLine(numb), texture, ScaleMode.StretchToFill);
            }
            else max++;
        }
        // The maximum equals the number of rows that do not fit: 12 rows where 8 fit gives 4
        // scroll steps.
        scrollBar.MaxValue = max;
        for (int numb = 0; numb < column.Length; numb++)
        {
            Rect rect = GetRectangle(numb);
            // A column that would reach past the table's right edge is skipped entirely.
            if (rect.xMax <= Rectangle.xMax)
                DrawColumn(rect, numb, lines);
        }
        if (Rectangle.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            scrollBar.Value -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 100;
        int i;
        for (i = 0; i < lines.Count; i++)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Rect rect = GetRectLine(i);
                if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) && rect.yMax < Rectangle.yMax && rect.y >= Rectangle.y + rect.height - 1)
                {
                    // Returns the first visible row under the pointer on the frame the button goes
                    // down; otherwise -1, so the caller has to keep select itself.
                    return i;
                }
            }
        }
        return -1;
    }

    void DrawColumn(Rect rect, int numb, List<string[]> lines)
    {
        // Header text is drawn at the top of the column rect, which starts at the table's top, in
        // the slot GetRectLine leaves free.
        GUILabel.GUIDraw(new Rect(rect.x, rect.y, rect.width, Screen.height / 18.09091f), column[numb], new Color32(140, 140, 140, 255), numb == 0 ? TextAnchor.MiddleCenter : TextAnchor.MiddleLeft, "Reg");
        GUIStyle style = new GUIStyle()
        {
            clipping = TextClipping.Clip,
            alignment = TextAnchor.MiddleLeft,
            normal = new GUIStyleState()
            {
                textColor = Color.white
            }
        };
        for (int line = 0; line < lines.Count; line++)
        {
            // The same visibility test as the row backgrounds, so text and backgrounds stay in
            // step.
            if (GetRectLine(line).yMax < rect.yMax && GetRectLine(line).y >= rect.y + GetRectLine(line).height - 1)
            {
                // Each string array needs at least column.Length entries. Appending string.Empty
                // turns a null cell into an empty string.
                GUILabel.GUIDraw(new Rect(rect.x, GetRectLine(line).y, rect.width, GetRectLine(line).height), lines[line][numb] + string.Empty, numb == 0 ? TextAnchor.MiddleCenter : TextAnchor.MiddleLeft, "Reg", 0.9f);
            }
        }
    }

    /// <summary>
    /// x is the table's left edge plus the widths of all earlier columns: widths [50, 200, 100]
    /// give column 2 at x + 250 with width 100.
    /// </summary>
    Rect GetRectangle(int column)
    {
        float x = Rectangle.x;
        for (int numb = 0; numb < column; numb++)
        {
            x += sizeColumn[numb];
        }
        return new Rect(x, Rectangle.y, sizeColumn[column], Rectangle.height);
    }

    Rect GetRectLine(int line)
    {
        return new Rect(Rectangle.x, Rectangle.y + (line - scroll) * (Screen.height / 17.55882f) + Screen.height / 17.55882f, Rectangle.width - Screen.width / 59.73333f, Screen.height / 17.55882f);
    }
}

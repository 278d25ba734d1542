/*
 * Keeps shared static GUI state, including a stack of message boxes. AddMessage pushes a box,
 * makes it current and raises messageShowed; RemoveMessage pops the current box and falls back to
 * the newest remaining one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Controls : MonoBehaviour
{
    public static List<GUIObject> objects = new List<GUIObject>();
    public static bool messageShowed = false;
    public static List<GUIObject> objectExeption = new List<GUIObject>();

    private static List<GUIMessageBox> messages = new List<GUIMessageBox>();
    public static GUIMessageBox currentMessageBox = null;

    void OnGUI()
    {
    }


    /// <summary>
    /// Добавление сообщения
    /// </summary>
    /// <param name="messageBox">Сообщение</param>
    public static void AddMessage(GUIMessageBox messageBox)
    {
        messages.Add(messageBox);
        messageShowed = true;
        currentMessageBox = messageBox;
        // A box without a container is still added and shown; only the container call is skipped.
        if (currentMessageBox.Container != null)
        {
            currentMessageBox.Container.AddExeption();
        }
    }
    /// <summary>
    /// Удаление последнего сообщения
    /// </summary>
    public static void RemoveMessage()
    {
        messages.Remove(currentMessageBox);
        
        if (messages.Count == 0)
        {
            messageShowed = false;
            currentMessageBox = null;
        }
        else
        {
            // Example: boxes A then B, remove B, so A becomes current again.
            currentMessageBox = messages[messages.Count - 1];
        }
    }

}

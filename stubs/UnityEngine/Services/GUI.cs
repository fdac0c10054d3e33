// Stand-in for UnityEngine's immediate-mode GUI (the Unity engine is not here): nothing is drawn, but
// controls answer the injected mouse: a control is clicked when mouse button 0 went down this frame
// inside its Rect, in GUI coordinates (y from the top, relative to the enclosing groups and windows).
// OnGUI runs once a frame, so Event.current reports that frame's mouse event: MouseUp, else MouseDown,
// else Repaint, and Used once a button took the click. A click in a text field gives it the keyboard (a
// click elsewhere takes it away): it takes Input.inputString and Backspace.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Used = 12 }

    public enum FocusType { Keyboard = 1, Passive = 2 }

    public class Event
    {
        public static Event current { get; } = new Event();
        internal bool used;
        public EventType type => used ? EventType.Used : Input.GetMouseButtonUp(0) ? EventType.MouseUp : Input.GetMouseButtonDown(0) ? EventType.MouseDown : EventType.Repaint;
        public EventType GetTypeForControl(int controlID) => type;
    }

    public static class GUIUtility
    {
        static int lastId;
        public static int GetControlID(FocusType focus) => ++lastId;
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static readonly Stack<(float x, float y)> origins = new Stack<(float, float)>();
        static float ox, oy, dragX, dragY;
        static int windowId, dragId = -1;
        static Rect? focus; // the text field with the keyboard, by its Rect

        static float AbsX => Input.mousePosition.x;
        static float AbsY => Screen.height - Input.mousePosition.y;
        internal static float MouseX => AbsX - ox;
        internal static float MouseY => AbsY - oy;

        static bool Clicked(Rect r) => Input.GetMouseButtonDown(0) && MouseX >= r.x && MouseX < r.x + r.width && MouseY >= r.y && MouseY < r.y + r.height;

        public static bool Button(Rect position, string text)
        {
            if (!Clicked(position)) return false;
            Event.current.used = true;
            return true;
        }
        public static void Label(Rect position, string text) { }
        public static bool Toggle(Rect position, bool value, string text) => Clicked(position) ? !value : value;
        public static string TextField(Rect position, string text) => TextArea(position, text, int.MaxValue);

        public static string TextArea(Rect position, string text, int maxLength)
        {
            if (Input.GetMouseButtonDown(0)) focus = Clicked(position) ? position : focus == position ? null : focus;
            if (focus != position) return text;
            text = (text ?? "") + Input.inputString;
            if (Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
            return text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        // Cells share the Rect: xCount columns, as many rows as needed.
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            if (!Clicked(position)) return selected;
            int rows = (texts.Length + xCount - 1) / xCount;
            int i = (int)((MouseY - position.y) / (position.height / rows)) * xCount + (int)((MouseX - position.x) / (position.width / xCount));
            return i < texts.Length ? i : selected;
        }

        public static void BeginGroup(Rect position)
        {
            origins.Push((ox, oy));
            ox += position.x;
            oy += position.y;
        }

        public static void EndGroup() => (ox, oy) = origins.Pop();

        // A window dragged by its DragWindow area follows the held mouse button; the moved Rect is returned.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            if (dragId == id && Input.GetMouseButton(0))
            {
                clientRect.x += AbsX - dragX;
                clientRect.y += AbsY - dragY;
                (dragX, dragY) = (AbsX, AbsY);
            }
            else if (dragId == id) dragId = -1;
            windowId = id;
            BeginGroup(clientRect);
            func(id);
            EndGroup();
            return clientRect;
        }

        public static void DragWindow(Rect position)
        {
            if (!Clicked(position)) return;
            dragId = windowId;
            (dragX, dragY) = (AbsX, AbsY);
        }
    }
}

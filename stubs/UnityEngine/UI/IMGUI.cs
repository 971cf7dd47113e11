// Stand-in for Unity's immediate-mode GUI (not Unity's code): GUI.Button, Toggle, TextField, Window... draw
// nothing; each call is recorded for the host's screen print, and a control returns what the host clicked
// or typed into it (see UnityStandIn.HostInput for how controls are named).
using UnityStandIn;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color { get; set; } = Color.white;

        static string Name(Texture t) { return t == null ? "" : string.IsNullOrEmpty(t.name) ? "(texture)" : t.name; }

        public static void Label(Rect position, string text) { HostInput.GuiLabel("Label", position, text); }
        public static void Label(Rect position, Texture image) { HostInput.GuiLabel("Label", position, Name(image)); }

        public static bool Button(Rect position, string text) { return HostInput.GuiClicked("Button", position, text, null); }
        public static bool Button(Rect position, Texture image) { return HostInput.GuiClicked("Button", position, Name(image), null); }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return HostInput.GuiClicked("Toggle", position, text, value ? "on" : "off") ? !value : value;
        }

        public static string TextField(Rect position, string text) { return HostInput.GuiField("TextField", position, text, -1); }
        public static string TextField(Rect position, string text, int maxLength) { return HostInput.GuiField("TextField", position, text, maxLength); }
        public static string TextArea(Rect position, string text) { return HostInput.GuiField("TextArea", position, text, -1); }
        public static string PasswordField(Rect position, string password, char maskChar) { return HostInput.GuiField("PasswordField", position, password, -1); }
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return HostInput.GuiField("PasswordField", position, password, maxLength); }

        /// <summary>Calls the window function at once, its controls placed relative to the window.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            HostInput.GuiLabel("Window", clientRect, text);
            HostInput.GuiPush(clientRect.position);
            try { func(id); }
            finally { HostInput.GuiPop(); }
            return clientRect;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            HostInput.GuiPush(position.position - scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() { HostInput.GuiPop(); }
    }
}

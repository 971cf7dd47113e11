// Stand-in for the touch input and the screen (not Unity's code): the host's taps, typing, drags and keys,
// delivered frame by frame as Unity's input module would, and the `screen` print of what is shown (and heard).
//
// PATH is a GameObject path or name as GameObject.Find takes it ("Canvas/Panel/OK"), "PATH#n" the n-th active object
// at a path several share (the screen print shows them so); when no active object
// has it, it names an IMGUI control of the last OnGUI pass: a Button, Toggle, Label or Window by its text (an
// image button by its texture's name; "X#2" is the second control with the text "X"), and a TextField,
// TextArea or PasswordField by the text of the nearest Label, Button, Toggle or Window title drawn before it
// ("login"), with "#2", "#3"... for the second and later fields after the same text ("Load From SA:#2"),
// or else by its current text. The screen print shows each control under the name that finds it.
//
// Tap: pointer down on the object's screen-rect centre in the next frame, up (and click) in the one after.
// The events go to the named object even where another covers it (the scene stand-ins have no layout); only a
// disabled canvas or a CanvasGroup that does not block raycasts, on it or a parent, stops them (logged).
// Type: a tap, then in the next frame the text replaces the field's text (onValueChanged) and the field
// ends editing (onEndEdit); an IMGUI field returns the text from its call in that frame.
// Drag: down at (x1, y1) on the object, a move just past the drag threshold (where a finger's drag begins), five
// frames of moves to (x2, y2), up there; the drop goes to the topmost raycast-target graphic under the end point.
// Coordinates are screen pixels, origin bottom-left.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    /// <summary>A component of a plug-in stand-in that shows something the screen print should name (a native view).</summary>
    public interface IHostShown
    {
        string Shown { get; }
    }

    public static class HostInput
    {
        class GuiControl { public string Kind, Label, Text; public Rect Rect; }

        static List<GuiControl> s_pass = new List<GuiControl>(), s_lastPass = new List<GuiControl>();
        static readonly Stack<Vector2> s_offset = new Stack<Vector2>();
        static string s_lastLabel;
        static int s_labelUses;
        static int s_clickIndex = -1, s_typeIndex = -1;
        static string s_clickLabel, s_typeLabel, s_typeText;
        static PointerEventData s_pointer;
        const int DragSteps = 5;

        static HostInput()
        {
            Host.OnFrameEnd(EndFrame);
            Host.OnReset(() => { s_pass.Clear(); s_lastPass.Clear(); s_offset.Clear(); s_clickIndex = s_typeIndex = -1; s_pointer = null; });
        }

        static void EndFrame()
        {
            s_lastPass = s_pass;
            s_pass = new List<GuiControl>();
            s_offset.Clear();
            s_lastLabel = null; s_labelUses = 0;
            s_clickIndex = s_typeIndex = -1;
        }

        // ---- host commands ----

        public static bool Tap(string path)
        {
            GameObject go = FindObject(path);
            if (go != null)
            {
                Vector2 p = Center(go);
                Input.Queue(() => Down(go, p));
                Input.Queue(() => Up(p));
                return true;
            }
            int i = FindGui(path, false);
            if (i < 0) return false;
            GuiControl c = s_lastPass[i];
            Vector2 sp = GuiScreenPoint(c.Rect);
            Input.Queue(() => Input.SetMouse(sp, true));
            Input.Queue(() => { Input.SetMouse(sp, false); s_clickIndex = i; s_clickLabel = c.Label; });
            return true;
        }

        public static bool Type(string path, string text)
        {
            GameObject go = FindObject(path);
            if (go != null)
            {
                Vector2 p = Center(go);
                Input.Queue(() => Down(go, p));
                Input.Queue(() => Up(p));
                Input.Queue(() => TypeInto(go, text));
                return true;
            }
            int i = FindGui(path, true);
            if (i < 0) return false;
            GuiControl c = s_lastPass[i];
            Vector2 sp = GuiScreenPoint(c.Rect);
            Input.Queue(() => Input.SetMouse(sp, true));
            Input.Queue(() => { Input.SetMouse(sp, false); s_typeIndex = i; s_typeLabel = c.Label; s_typeText = text; });
            return true;
        }

        public static bool Drag(string path, float x1, float y1, float x2, float y2)
        {
            GameObject go = FindObject(path);
            if (go == null) return false;
            Vector2 a = new Vector2(x1, y1), b = new Vector2(x2, y2);
            Input.Queue(() => Down(go, a));
            float start = (System != null ? System.pixelDragThreshold : 10) + 1f, length = (b - a).magnitude;
            if (length > start) Input.Queue(() => Move(a + (b - a) * (start / length)));
            for (int i = 1; i <= DragSteps; i++)
            {
                Vector2 p = Vector2.Lerp(a, b, (float)i / DragSteps);
                Input.Queue(() => Move(p));
            }
            Input.Queue(() => Up(b));
            return true;
        }

        /// <summary>A key press: down in the next frame, up in the one after (Escape also cancels, through the EventSystem).</summary>
        public static bool Key(string name)
        {
            KeyCode k = Input.Parse(name);
            if (k == KeyCode.None) return false;
            Input.PressKey(k);
            return true;
        }

        // ---- pointer events, as the input module sends them ----

        static EventSystem System { get { return EventSystem.current; } }

        static GameObject FindObject(string path)
        {
            GameObject go = GameObject.Find(path);
            int hash = path.LastIndexOf('#'), n;
            if (go != null || hash <= 0 || !int.TryParse(path.Substring(hash + 1), out n)) return go;
            foreach (Transform t in Hierarchy())
                if (Path(t) == path.Substring(0, hash) && --n == 0) return t.gameObject;
            return null;
        }

        static Vector2 Center(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            if (rt == null) return new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            return RectTransformUtility.ScreenRect(rt).center;
        }

        static bool Usable(GameObject go) { return go != null && go.activeInHierarchy; }

        /// <summary>Why a pointer cannot reach the object (a disabled canvas, a CanvasGroup not blocking raycasts), or null.</summary>
        static string Blocked(GameObject go)
        {
            bool groups = true;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && !c.enabled) return "its canvas " + t.name + " is disabled";
                if (!groups) continue;
                foreach (CanvasGroup cg in t.GetComponents<CanvasGroup>())
                {
                    if (!cg.enabled) continue;
                    if (!cg.blocksRaycasts) return "CanvasGroup on " + t.name + " does not block raycasts";
                    if (cg.ignoreParentGroups) groups = false;
                }
            }
            return null;
        }

        static void Down(GameObject target, Vector2 p)
        {
            Input.SetMouse(p, true);
            if (!Usable(target)) return;
            string why = Blocked(target);
            if (why != null) { Debug.LogWarning("pointer on " + target.name + " reaches nothing: " + why); return; }
            var ped = new PointerEventData(System) { pointerId = -1, button = PointerEventData.InputButton.Left, position = p, pressPosition = p };
            s_pointer = ped;
            var hit = new RaycastResult { gameObject = target, screenPosition = p };
            ped.pointerCurrentRaycast = hit; ped.pointerPressRaycast = hit;
            Enter(ped, target);
            ped.eligibleForClick = true;
            ped.useDragThreshold = true;
            if (System != null && ExecuteEvents.GetEventHandler<ISelectHandler>(target) != System.currentSelectedGameObject)
                System.SetSelectedGameObject(null, ped);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, ped, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            ped.clickCount = 1;
            ped.clickTime = Time.unscaledTime;
            ped.pointerPress = pressed;
            ped.rawPointerPress = target;
            ped.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (ped.pointerDrag != null) ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.initializePotentialDrag);
        }

        static void Move(Vector2 p)
        {
            Input.SetMouse(p, true);
            PointerEventData ped = s_pointer;
            if (ped == null) return;
            ped.delta = p - ped.position;
            ped.position = p;
            ped.pointerCurrentRaycast = TopAt(p);
            if (ped.pointerDrag == null) return;
            if (!ped.dragging)
            {
                float threshold = System != null ? System.pixelDragThreshold : 10;
                if (!ped.useDragThreshold || (ped.pressPosition - p).sqrMagnitude >= threshold * threshold)
                {
                    ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.beginDragHandler);
                    ped.dragging = true;
                }
            }
            if (!ped.dragging) return;
            if (ped.pointerPress != ped.pointerDrag)
            {
                ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerUpHandler);
                ped.eligibleForClick = false;
                ped.pointerPress = null;
                ped.rawPointerPress = null;
            }
            ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.dragHandler);
        }

        static void Up(Vector2 p)
        {
            Input.SetMouse(p, false);
            PointerEventData ped = s_pointer;
            s_pointer = null;
            if (ped == null) return;
            ped.delta = p - ped.position;
            ped.position = p;
            // A tap is over the object it pressed; a drag ends over whatever is under the end point.
            GameObject over = ped.dragging ? TopAt(p).gameObject : ped.rawPointerPress;
            ped.pointerCurrentRaycast = new RaycastResult { gameObject = over, screenPosition = p };
            ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (ped.pointerPress != null && ped.pointerPress == clickHandler && ped.eligibleForClick)
                ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerClickHandler);
            if (ped.pointerDrag != null && ped.dragging)
                ExecuteEvents.ExecuteHierarchy(over, ped, ExecuteEvents.dropHandler);
            ped.eligibleForClick = false;
            ped.pointerPress = null;
            ped.rawPointerPress = null;
            if (ped.pointerDrag != null && ped.dragging) ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.endDragHandler);
            ped.dragging = false;
            ped.pointerDrag = null;
            Exit(ped);
        }

        static void Enter(PointerEventData ped, GameObject target)
        {
            ped.pointerEnter = target;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, ped, ExecuteEvents.pointerEnterHandler);
                ped.hovered.Add(t.gameObject);
            }
        }

        static void Exit(PointerEventData ped)
        {
            foreach (GameObject g in ped.hovered.ToArray()) ExecuteEvents.Execute(g, ped, ExecuteEvents.pointerExitHandler);
            ped.hovered.Clear();
            ped.pointerEnter = null;
        }

        static void TypeInto(GameObject go, string text)
        {
            InputField f = go.GetComponentInParent<InputField>() ?? go.GetComponentInChildren<InputField>();
            if (f != null) { f.text = text; f.DeactivateInputField(); return; }
            TMP_InputField t = go.GetComponentInParent<TMP_InputField>() ?? go.GetComponentInChildren<TMP_InputField>();
            if (t != null) { t.text = text; t.DeactivateInputField(); return; }
            Debug.LogWarning("type: " + go.name + " has no input field");
        }

        // ---- raycast ----

        static void Walk(Transform t, List<Transform> into)
        {
            if (!t.gameObject.activeSelf) return;
            into.Add(t);
            foreach (Transform c in t) Walk(c, into);
        }

        /// <summary>Every active object, in hierarchy (drawing) order.</summary>
        static List<Transform> Hierarchy()
        {
            var list = new List<Transform>();
            foreach (GameObject root in Host.RootObjects()) Walk(root.transform, list);
            return list;
        }

        static bool Visible(Graphic g, Vector2 p, out Canvas root)
        {
            root = null;
            if (!g.isActiveAndEnabled || !g.raycastTarget) return false;
            Canvas canvas = g.canvas;
            if (canvas == null) return false;
            root = canvas.rootCanvas;
            Camera cam = root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
            if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, p, cam)) return false;
            bool groups = true;
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && !c.enabled) return false;
                Mask m = t.GetComponent<Mask>();
                if (m != null && !m.IsRaycastLocationValid(p, cam)) return false;
                if (!groups) continue;
                foreach (CanvasGroup cg in t.GetComponents<CanvasGroup>())
                {
                    if (!cg.enabled) continue;
                    if (!cg.blocksRaycasts) return false;
                    if (cg.ignoreParentGroups) groups = false;
                }
            }
            return true;
        }

        /// <summary>The active raycast-target graphics under the screen point, topmost (drawn last) first.</summary>
        internal static List<RaycastResult> RaycastAt(Vector2 p)
        {
            var hits = new List<KeyValuePair<int, RaycastResult>>();
            int order = 0;
            foreach (Transform t in Hierarchy())
            {
                order++;
                foreach (Graphic g in t.GetComponents<Graphic>())
                {
                    Canvas root;
                    if (!Visible(g, p, out root)) continue;
                    hits.Add(new KeyValuePair<int, RaycastResult>(root.DrawOrder, new RaycastResult
                    {
                        gameObject = g.gameObject, depth = order, sortingOrder = root.sortingOrder, screenPosition = p,
                        worldPosition = g.transform.position
                    }));
                    break;
                }
            }
            return hits.OrderByDescending(h => h.Key).ThenByDescending(h => h.Value.depth).Select(h => h.Value).ToList();
        }

        static RaycastResult TopAt(Vector2 p) { return RaycastAt(p).FirstOrDefault(); }

        // ---- IMGUI ----

        internal static void GuiPush(Vector2 offset) { s_offset.Push((s_offset.Count > 0 ? s_offset.Peek() : Vector2.zero) + offset); }
        internal static void GuiPop() { if (s_offset.Count > 0) s_offset.Pop(); }

        static GuiControl Record(string kind, Rect r, string label, string text)
        {
            Vector2 o = s_offset.Count > 0 ? s_offset.Peek() : Vector2.zero;
            var c = new GuiControl { Kind = kind, Label = label ?? "", Text = text, Rect = new Rect(r.x + o.x, r.y + o.y, r.width, r.height) };
            s_pass.Add(c);
            return c;
        }

        internal static void GuiLabel(string kind, Rect r, string text)
        {
            Record(kind, r, text, null);
            s_lastLabel = text ?? ""; s_labelUses = 0;
        }

        /// <summary>A Button or Toggle: true in the pass where the host clicked it.</summary>
        internal static bool GuiClicked(string kind, Rect r, string label, string state)
        {
            int index = s_pass.Count;
            Record(kind, r, label, state);
            s_lastLabel = label ?? ""; s_labelUses = 0;
            if (s_clickIndex < 0 || label != s_clickLabel || index < s_clickIndex) return false;
            s_clickIndex = -1;
            return true;
        }

        internal static string GuiField(string kind, Rect r, string text, int maxLength)
        {
            int index = s_pass.Count;
            string label = s_lastLabel ?? "";
            s_labelUses++;
            GuiControl c = Record(kind, r, s_labelUses > 1 ? label + "#" + s_labelUses : label, text ?? "");
            if (s_typeIndex < 0 || c.Label != s_typeLabel || index < s_typeIndex) return text;
            s_typeIndex = -1;
            string typed = maxLength > 0 && s_typeText.Length > maxLength ? s_typeText.Substring(0, maxLength) : s_typeText;
            c.Text = typed;
            return typed;
        }

        static bool IsField(GuiControl c) { return c.Kind == "TextField" || c.Kind == "TextArea" || c.Kind == "PasswordField"; }

        /// <summary>The control of the last pass the host named: fields by name then by text, others by their text.</summary>
        static int FindGui(string name, bool field)
        {
            int i = s_lastPass.FindIndex(c => IsField(c) == field && c.Label == name);
            if (i < 0 && field) i = s_lastPass.FindIndex(c => IsField(c) && c.Text == name);
            if (i < 0 && !field) i = s_lastPass.FindIndex(c => IsField(c) && (c.Label == name || c.Text == name));
            int hash = name.LastIndexOf('#'), n;
            if (i < 0 && !field && hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
            {
                string label = name.Substring(0, hash);
                for (int k = 0; k < s_lastPass.Count && i < 0; k++)
                    if (!IsField(s_lastPass[k]) && s_lastPass[k].Label == label && --n == 0) i = k;
            }
            return i;
        }

        static Vector2 GuiScreenPoint(Rect r) { return new Vector2(r.center.x, UnityEngine.Screen.height - r.center.y); }

        // ---- screen print ----

        static string Quote(string s) { return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "").Replace("\"", "\\\"") + "\""; }

        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

        static string AssetName(Object o, Texture fallback)
        {
            if (o == null) return "none";
            if (!string.IsNullOrEmpty(o.name)) return o.name;
            return fallback != null && !string.IsNullOrEmpty(fallback.name) ? fallback.name : "(unnamed)";
        }

        static bool On(Behaviour b) { return b != null && b.enabled; }

        /// <summary>Every active object with what it shows, indented by depth, then the controls of the last OnGUI pass.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            var paths = new Dictionary<string, int>();
            foreach (Transform t in Hierarchy())
            {
                int depth = 0, n;
                for (Transform p = t.parent; p != null; p = p.parent) depth++;
                paths.TryGetValue(Path(t), out n);
                paths[Path(t)] = ++n;
                sb.Append(' ', depth * 2).Append(Path(t)).Append(n > 1 ? "#" + n : "");
                GameObject go = t.gameObject;
                int turned = Mathf.RoundToInt(Mathf.Repeat(t.localEulerAngles.z + 180f, 360f) - 180f);
                if (turned != 0) sb.Append(" rotation=").Append(turned);
                Text text = go.GetComponent<Text>();
                if (On(text)) sb.Append(" text=").Append(Quote(text.text));
                TMP_Text tmp = go.GetComponent<TMP_Text>();
                if (On(tmp)) sb.Append(" text=").Append(Quote(tmp.text));
                Image image = go.GetComponent<Image>();
                if (On(image) && image.overrideSprite != null) sb.Append(" image=").Append(AssetName(image.overrideSprite, image.overrideSprite.texture));
                RawImage raw = go.GetComponent<RawImage>();
                if (On(raw) && raw.texture != null) sb.Append(" texture=").Append(AssetName(raw.texture, null));
                Button button = go.GetComponent<Button>();
                if (On(button)) sb.Append(button.IsInteractable() ? " [button]" : " [button disabled]");
                Toggle toggle = go.GetComponent<Toggle>();
                if (On(toggle)) sb.Append(" toggle=").Append(toggle.isOn ? "on" : "off").Append(toggle.IsInteractable() ? "" : " disabled");
                Slider slider = go.GetComponent<Slider>();
                if (On(slider)) sb.Append(" slider=").Append(slider.value.ToString(CultureInfo.InvariantCulture))
                    .Append(" [").Append(slider.minValue.ToString(CultureInfo.InvariantCulture)).Append("..").Append(slider.maxValue.ToString(CultureInfo.InvariantCulture)).Append("]");
                Dropdown drop = go.GetComponent<Dropdown>();
                if (On(drop)) sb.Append(" dropdown=").Append(drop.value).Append(drop.options.Count > drop.value && drop.value >= 0 ? " " + Quote(drop.options[drop.value].text) : "");
                InputField field = go.GetComponent<InputField>();
                if (On(field)) sb.Append(" input=").Append(Quote(field.text));
                TMP_InputField tfield = go.GetComponent<TMP_InputField>();
                if (On(tfield)) sb.Append(" input=").Append(Quote(tfield.text));
                AudioSource audio = go.GetComponent<AudioSource>();
                if (audio != null && audio.clip != null && audio.isPlaying)
                    sb.Append(" playing=").Append(Quote(audio.clip.name)).Append(' ').Append(audio.time.ToString("0.0", CultureInfo.InvariantCulture))
                        .Append('/').Append(audio.clip.length.ToString("0.0", CultureInfo.InvariantCulture)).Append('s');
                foreach (IHostShown shown in go.GetComponents<IHostShown>())
                    if (On(shown as Behaviour) && shown.Shown != null) sb.Append(' ').Append(shown.Shown);
                sb.Append('\n');
            }
            if (s_lastPass.Count > 0)
            {
                sb.Append("[OnGUI]\n");
                var seen = new Dictionary<string, int>();
                foreach (GuiControl c in s_lastPass)
                {
                    int n = 0;
                    if (!IsField(c)) { seen.TryGetValue(c.Label, out n); seen[c.Label] = ++n; }
                    sb.Append("  ").Append(c.Kind).Append(' ').Append(Quote(n > 1 ? c.Label + "#" + n : c.Label));
                    if (c.Text != null) sb.Append(IsField(c) ? " = " + Quote(c.Kind == "PasswordField" ? new string('*', c.Text.Length) : c.Text) : " " + c.Text);
                    sb.Append('\n');
                }
            }
            return sb.ToString();
        }
    }
}

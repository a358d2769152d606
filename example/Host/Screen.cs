/*
 * The screen and input of the start: the visible UI printed as text, typed commands turned into
 * clicks, input-field text and key presses.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public sealed class Screen
    {
        public Action<string> Print = Console.WriteLine;

        /// <summary>Runs one typed command; returns the seconds to wait before the next, or -1 to quit.</summary>
        public double Run(string line)
        {
            string[] p = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return 0;
            switch (p[0].ToLowerInvariant())
            {
                case "show": Show(p.Length > 1 ? line.Trim().Substring(5).Trim() : ""); return 0;
                case "click": Click(p.Length > 1 ? line.Trim().Substring(6).Trim() : ""); return 0;
                case "type":
                    if (p.Length < 2) { Print("usage: type NAME TEXT"); return 0; }
                    // a name may hold spaces ("InputField (1)"): the longest leading words that name a field
                    string[] w = line.Trim().Substring(4).Trim().Split(' ');
                    int n = w.Length;
                    while (n > 1 && Field(string.Join(" ", w, 0, n)) == null) n--;
                    Type(string.Join(" ", w, 0, n), string.Join(" ", w, n, w.Length - n));
                    return 0;
                case "key":
                    KeyCode k;
                    if (p.Length > 1 && Enum.TryParse(p[1], true, out k)) Input.Press(k); else Print("unknown key");
                    return 0;
                case "hold":
                    double held;
                    if (p.Length < 2 || !Hold(p[1])) return 0;
                    return p.Length > 2 && double.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out held) ? held : 1;
                case "hover":
                    if (p.Length > 1) Hover(p[1]);
                    return 0;
                case "drag":
                    float dx = 0, dy = 0;
                    string[] d = p.Length > 2 ? p[2].Split(' ') : new string[0];
                    if (d.Length < 2 || !float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                        || !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)) { Print("usage: drag NAME DX DY"); return 0; }
                    return Drag(p[1], dx, dy);
                case "wait":
                    double s;
                    return p.Length > 1 && double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s) ? s : 1;
                case "quit": return -1;
                default: Print("commands: show [path] | click NAME | hold NAME SECONDS | hover NAME | drag NAME DX DY | type NAME TEXT | key KEY | wait SECONDS | quit"); return 0;
            }
        }

        static bool Under(GameObject go, string path)
        {
            return path.Length == 0 || ("/" + Engine.PathOf(go) + "/").Contains("/" + path.Trim('/') + "/");
        }
        static bool EndsWith(GameObject go, string name)
        {
            string path = "/" + Engine.PathOf(go);
            return path.EndsWith("/" + name.Trim('/'), StringComparison.Ordinal);
        }

        public void Show(string path)
        {
            foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy && Under(g, path)))
            {
                string where = Engine.PathOf(go);
                var input = go.GetComponents<InputField>().FirstOrDefault(f => f.enabled);
                var text = go.GetComponents<Text>().FirstOrDefault(t => t.enabled);
                var toggle = go.GetComponents<Toggle>().FirstOrDefault(t => t.enabled);
                var button = go.GetComponents<Button>().FirstOrDefault(b => b.enabled);
                if (input != null) Print(where + " [input] " + input.text);
                else if (text != null && text.text.Length > 0) Print(where + ": " + text.text.Replace("\n", " / "));
                var scroll = go.GetComponents<ScrollRect>().FirstOrDefault(r => r.enabled);
                if (scroll != null) Print(where + " [scroll] " + scroll.horizontalNormalizedPosition.ToString("0.00", CultureInfo.InvariantCulture)
                    + ", " + scroll.verticalNormalizedPosition.ToString("0.00", CultureInfo.InvariantCulture));
                if (toggle != null) Print(where + (toggle.isOn ? " [x]" : " [ ]"));
                else if (button != null && button.interactable && path.Length > 0) Print(where + " [button]");
            }
            if (path.Length > 0)
                foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy && EndsWith(g, path))) Print(State(go));
            else
                foreach (var s in GUI.Drawn) Print("[gui] " + s);
        }

        /// <summary>The object a path names: its transform, and the fill, sort order or highlight its scene components change.</summary>
        static string State(GameObject go)
        {
            Transform t = go.transform;
            string s = Engine.PathOf(go) + " @ pos " + t.localPosition + " rot " + t.localEulerAngles + " scale " + t.localScale;
            var image = go.GetComponents<Image>().FirstOrDefault();
            var canvas = go.GetComponents<Canvas>().FirstOrDefault(c => c.overrideSorting);
            var ho = go.GetComponents<HighlightableObject>().FirstOrDefault();
            if (image != null) s += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            if (canvas != null) s += " order " + canvas.sortingOrder;
            if (ho != null) s += " highlight " + (ho.constantly ? ho.constantColor.ToString() : "off") + (ho.flashing ? " flashing" : "") + (ho.occluder ? " occluder" : "");
            return s;
        }

        public bool Click(string name)
        {
            int nth = 1, hash = name.LastIndexOf('#');          // "item(Clone)#3": the third of that name
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash); else nth = 1;
            var go = Engine.Objects.Where(g => g.activeInHierarchy && EndsWith(g, name)
                && g.GetComponents<IPointerClickHandler>().Length > 0).Skip(nth - 1).FirstOrDefault();
            Leave();
            if (go == null && GUI.Press(name)) return true;                // a button drawn by OnGUI
            if (go == null) { Print("no active button or toggle named " + name); return false; }
            ExecuteEvents.Click(go);
            return true;
        }

        /// <summary>The first active object whose path ends in NAME and that takes the events of T (null: none).</summary>
        static GameObject Handling<T>(string name)
        {
            return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && EndsWith(g, name) && g.GetComponents<T>().Length > 0);
        }

        GameObject pressed;

        /// <summary>Puts the pointer down on the active control whose path ends in NAME (a scroll arrow); Release lifts it.</summary>
        public bool Hold(string name)
        {
            Release();
            pressed = Handling<IPointerDownHandler>(name);
            if (pressed == null) { Print("no active control to hold named " + name); return false; }
            foreach (var h in pressed.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData(null) { pointerPress = pressed });
            return true;
        }

        /// <summary>Lifts the pointer that Hold put down (the start calls it when the hold's seconds are over).</summary>
        public void Release()
        {
            if (pressed == null) return;
            foreach (var h in pressed.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData(null) { pointerPress = pressed });
            pressed = null;
        }

        GameObject hovered;

        /// <summary>Rests the pointer on the active control whose path ends in NAME; it leaves at the next hover or click.</summary>
        public bool Hover(string name)
        {
            Leave();
            hovered = Handling<IPointerEnterHandler>(name);
            if (hovered == null) { Print("no active control to hover named " + name); return false; }
            foreach (var h in hovered.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData(null) { pointerEnter = hovered });
            return true;
        }

        void Leave()
        {
            if (hovered == null) return;
            foreach (var h in hovered.GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData(null) { pointerEnter = hovered });
            hovered = null;
        }

        /// <summary>Drags the active scroll list whose path ends in NAME by (dx, dy) as a finger would, 20 points a frame; returns the drag's seconds.</summary>
        public double Drag(string name, float dx, float dy)
        {
            var go = Handling<IDragHandler>(name);
            if (go == null) { Print("no active scroll list named " + name); return 0; }
            int steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) / 20f));
            var finger = go.AddComponent<Finger>();
            finger.Step = new Vector2(dx / steps, dy / steps);
            finger.Steps = steps;
            return steps / 30.0;
        }

        static InputField Field(string name)
        {
            return Engine.Objects.Where(g => g.activeInHierarchy && EndsWith(g, name))
                .Select(g => g.GetComponents<InputField>().FirstOrDefault()).FirstOrDefault(f => f != null);
        }

        public bool Type(string name, string text)
        {
            var field = Field(name);
            if (field == null) { Print("no active input field named " + name); return false; }
            field.Type(text);
            return true;
        }
    }

    /// <summary>A finger on a scroll list: one drag step a frame, then it lifts.</summary>
    public sealed class Finger : MonoBehaviour
    {
        public Vector2 Step;
        public int Steps;

        void Update()
        {
            foreach (var h in GetComponents<IDragHandler>()) h.OnDrag(new PointerEventData(null) { delta = Step });
            if (--Steps <= 0) Destroy(this);
        }
    }
}

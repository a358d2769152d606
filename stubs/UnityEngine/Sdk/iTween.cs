// Stand-in for the iTween tweening library: only the members src/ calls. Like the real one, each
// tween is an iTween component added to the tweened object and driven by its Update (game time,
// or real time with "ignoretimescale"). Hash keys and callback names are matched case-insensitively;
// callbacks go by name to the target object (or the "...target" object given), each receiver
// getting the value converted to the type it declares (float, double, int, Vector3, ...).
// RotateTo tweens the literal angle given (no shortest-path wrap), as the callers' turn counts expect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these seven of iTween's ease types exist; Launch turns any other name, such as
    /// "easeOutBounce" given as a string, into easeOutExpo.
    /// </summary>
    public enum EaseType { easeInOutSine, easeInOutQuart, easeOutQuart, easeOutExpo, easeInCirc, easeInOutBack, linear }
    public enum LoopType { none, loop, pingPong }

    Dictionary<string, object> args;
    string type;                    // value, move, scale, rotate, punchscale, punchrotation, shake
    string method;                  // to, by, (empty for the rest)
    float time, delay, elapsed;
    EaseType ease;
    LoopType loop;
    bool isLocal, realTime, begun, reverse;
    double fromD, toD;              // ValueTo with numbers
    Vector3 from, to, amount;       // the rest (and ValueTo with vectors)
    bool vectorValue;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleBy(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), "scale", "by"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punchscale", ""); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, "punchrotation", ""); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", ""); }

    static void Launch(GameObject target, Hashtable h, string type, string method)
    {
        var t = target.AddComponent<iTween>();
        t.type = type; t.method = method;
        t.args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in h) t.args[e.Key.ToString()] = e.Value;
        // Only "time" sets the length; iTween's "speed", "path", "looktarget" and "orienttopath"
        // keys are not read here.
        t.time = t.Float("time", 1f);
        t.delay = t.Float("delay", 0f);
        t.isLocal = t.Has("islocal") && (bool)t.args["islocal"];
        t.realTime = t.Has("ignoretimescale") && (bool)t.args["ignoretimescale"];
        t.ease = Parse(t.Get("easetype"), EaseType.easeOutExpo);
        t.loop = Parse(t.Get("looptype"), LoopType.none);
    }

    static T Parse<T>(object v, T fallback) where T : struct
    {
        if (v is T e) return e;
        T r;
        return v != null && Enum.TryParse(v.ToString(), true, out r) ? r : fallback;
    }
    bool Has(string k) { return args.ContainsKey(k) && args[k] != null; }
    object Get(string k) { object v; return args.TryGetValue(k, out v) ? v : null; }
    float Float(string k, float d) { return Has(k) ? Convert.ToSingle(args[k]) : d; }

    void Update()
    {
        if (args == null) return;
        float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!begun)
        {
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; }
            begun = true;
            if (Conflicts()) { Destroy(this); args = null; return; }
            Begin();
            CallBack("onstart", null);
        }
        elapsed += dt;
        if (time > 0 && elapsed < time) { Apply(elapsed / time); CallBack("onupdate", Value()); return; }
        Apply(1f);
        if (type == "value") CallBack("onupdate", Value());
        var done = args;
        if (loop == LoopType.none) { Destroy(this); args = null; }
        else { elapsed = 0; if (loop == LoopType.pingPong) reverse = !reverse; }
        CallBack("oncomplete", null, done);
    }

    // A new tween of the same kind on the object replaces the running one, unless it asks for the very
    // same thing (then the new one is dropped, so a call repeated every frame does not restart it).
    // Value tweens never conflict.
    bool Conflicts()
    {
        if (type == "value") return false;
        foreach (var o in GetComponents<iTween>())
        {
            if (o == this || !o.begun || o.args == null || o.type != type || o.method != method) continue;
            if (o.args.Count == args.Count && args.All(kv => o.args.ContainsKey(kv.Key) && Equals(o.args[kv.Key], kv.Value))) return true;
            Destroy(o); o.args = null;
        }
        return false;
    }

    Vector3 Axes(Vector3 v, string whole)
    {
        if (Has(whole)) return args[whole] is Transform t ? (whole == "rotation" ? t.eulerAngles : t.position) : (Vector3)args[whole];
        return new Vector3(Float("x", v.x), Float("y", v.y), Float("z", v.z));
    }

    void Begin()
    {
        var tr = transform;
        switch (type)
        {
            case "value":
                object f = Get("from"), t = Get("to");
                // Only numbers, Vector2 and Vector3 are tweened; iTween's ValueTo also takes Color
                // and Rect, which this stub does not handle.
                vectorValue = f is Vector3 || f is Vector2;
                if (vectorValue) { from = f is Vector2 a ? (Vector3)a : (Vector3)f; to = t is Vector2 b ? (Vector3)b : (Vector3)t; }
                else { fromD = Convert.ToDouble(f); toD = Convert.ToDouble(t); }
                break;
            case "move":
                from = isLocal ? tr.localPosition : tr.position;
                to = Axes(from, "position");
                break;
            case "scale":
                from = tr.localScale;
                to = method == "by" ? Vector3.Scale(from, (Vector3)args["amount"]) : Axes(from, "scale");
                break;
            case "rotate":
                from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                to = Axes(from, "rotation");
                break;
            default: // punches and shakes: offsets around where the object is now, ending back there
                from = type == "punchscale" ? tr.localScale : type == "punchrotation" ? tr.localEulerAngles : isLocal ? tr.localPosition : tr.position;
                amount = Has("amount") ? (Vector3)args["amount"] : new Vector3(Float("x", 0), Float("y", 0), Float("z", 0));
                break;
        }
    }

    double eased;
    void Apply(float p)
    {
        var tr = transform;
        if (reverse) p = 1f - p;
        eased = Ease(ease, p);
        float e = (float)eased;
        switch (type)
        {
            case "value": break;
            case "move": if (isLocal) tr.localPosition = Vector3.LerpUnclamped(from, to, e); else tr.position = Vector3.LerpUnclamped(from, to, e); break;
            case "scale": tr.localScale = Vector3.LerpUnclamped(from, to, e); break;
            case "rotate": if (isLocal) tr.localEulerAngles = Vector3.LerpUnclamped(from, to, e); else tr.eulerAngles = Vector3.LerpUnclamped(from, to, e); break;
            case "punchscale": tr.localScale = from + Punch(amount, p); break;
            case "punchrotation": tr.localEulerAngles = from + Punch(amount, p); break;
            case "shake":
                var d = p >= 1f ? Vector3.zero : new Vector3(amount.x * UnityEngine.Random.Range(-1f, 1f), amount.y * UnityEngine.Random.Range(-1f, 1f), amount.z * UnityEngine.Random.Range(-1f, 1f)) * (1f - p);
                if (isLocal) tr.localPosition = from + d; else tr.position = from + d;
                break;
        }
    }

    object Value()
    {
        if (type != "value") return null;
        if (vectorValue) return Vector3.LerpUnclamped(from, to, (float)eased);
        return fromD + (toD - fromD) * eased;
    }

    static Vector3 Punch(Vector3 a, float p)
    {
        if (p <= 0f || p >= 1f) return Vector3.zero;
        float k = Mathf.Pow(2, -10 * p) * Mathf.Sin(p * 2 * Mathf.PI / 0.3f);
        return a * k;
    }

    static double Ease(EaseType e, double t)
    {
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Math.Pow(2, -10 * t);
            case EaseType.easeInCirc: return 1 - Math.Sqrt(1 - t * t);
            case EaseType.easeOutQuart: return 1 - Math.Pow(1 - t, 4);
            case EaseType.easeInOutQuart: return t < 0.5 ? 8 * t * t * t * t : 1 - 8 * Math.Pow(1 - t, 4);
            case EaseType.easeInOutSine: return -(Math.Cos(Math.PI * t) - 1) / 2;
            case EaseType.easeInOutBack:
                const double s = 1.70158 * 1.525;
                return t < 0.5 ? (Math.Pow(2 * t, 2) * ((s + 1) * 2 * t - s)) / 2
                               : (Math.Pow(2 * t - 2, 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2;
        }
        return t;
    }

    // onstart / onupdate / oncomplete: the named method on every script of the target object.
    void CallBack(string kind, object value, Dictionary<string, object> a = null)
    {
        a = a ?? args;
        object name, target, arg;
        if (!a.TryGetValue(kind, out name) || !(name is string) || (string)name == "") return;
        target = a.TryGetValue(kind + "target", out target) ? target as GameObject ?? gameObject : gameObject;
        arg = value ?? (a.TryGetValue(kind + "params", out arg) ? arg : null);
        var go = (GameObject)target;
        if (go == null) return;
        foreach (var mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb is iTween) continue;
            var real = MethodName(mb.GetType(), (string)name);
            if (real != null) Engine.CallByName(mb, real, arg, true);
        }
    }

    static string MethodName(Type t, string name)
    {
        for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length <= 1) return m.Name;
        return null;
    }
}

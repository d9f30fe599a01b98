// Stand-in for iTween (not iTween's code): a tween is a component on its target that moves a value over
// frames from Engine.Frame, sends onstart/onupdate/oncomplete by SendMessage and removes itself.
// Argument names are case-insensitive, as in iTween.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInExpo, easeOutExpo, easeOutQuad, easeInOutSine, easeOutBack, easeOutElastic }

    enum Kind { Value, Move, Scale, Wait }

    Kind kind;
    Hashtable args;
    object from, to;
    Vector3[] path;
    float time = 1, delay, elapsed;
    bool begun, local, pingPong, loop, backwards;
    EaseType ease = EaseType.easeOutExpo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 original = target.transform.localScale;
        target.transform.localScale = (Vector3)Lower(args)["scale"];
        Hashtable a = Lower(args);
        a["scale"] = original;
        Launch(target, a, Kind.Scale);
    }

    /// <summary>Calls oncomplete after time (and delay) seconds.</summary>
    public static void CallBackLater(GameObject target, Hashtable args) { Launch(target, args, Kind.Wait); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) Destroy(t);
    }

    /// <summary>
    /// Draws nothing, where iTween draws the path as gizmo lines.
    /// </summary>
    public static void DrawPath(Transform[] path) { }

    static Hashtable Lower(Hashtable args)
    {
        Hashtable h = new Hashtable();
        foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return h;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = Lower(args);
        t.time = Convert.ToSingle(t.args["time"] ?? 1f);
        t.delay = Convert.ToSingle(t.args["delay"] ?? 0f);
        t.local = t.args["islocal"] is bool && (bool)t.args["islocal"];
        object e = t.args["easetype"];
        if (e is EaseType) t.ease = (EaseType)e;
        else if (e != null) t.ease = (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
        string loopType = (t.args["looptype"] ?? string.Empty).ToString().ToLowerInvariant();
        t.pingPong = loopType == "pingpong";
        t.loop = loopType == "loop";
    }

    void Update()
    {
        if (args == null) return;
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!begun) Begin();
        elapsed += Time.deltaTime;
        float p = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        Apply(Ease(backwards ? 1 - p : p));
        if (p < 1) return;
        if (pingPong || loop)
        {
            elapsed = 0;
            if (pingPong) backwards = !backwards;
            return;
        }
        Callback("oncomplete");
        args = null;
        Destroy(this);
    }

    void Begin()
    {
        begun = true;
        Transform t = transform;
        switch (kind)
        {
            case Kind.Value:
                from = args["from"];
                to = args["to"];
                break;
            case Kind.Move:
                from = local ? t.localPosition : t.position;
                path = args["path"] as Vector3[];
                to = args.ContainsKey("position") ? args["position"] : path != null ? path[path.Length - 1] : (object)Axes((Vector3)from);
                break;
            case Kind.Scale:
                from = t.localScale;
                to = args.ContainsKey("scale") ? args["scale"] : Axes(t.localScale);
                break;
        }
        if (to is Transform) to = local ? ((Transform)to).localPosition : ((Transform)to).position;
        Callback("onstart");
    }

    Vector3 Axes(Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    void Apply(float e)
    {
        if (kind == Kind.Wait) return;
        object v = Between(e);
        if (kind == Kind.Value) Callback("onupdate", v);
        else if (kind == Kind.Scale) transform.localScale = (Vector3)v;
        else if (local) transform.localPosition = (Vector3)v;
        else transform.position = (Vector3)v;
    }

    object Between(float e)
    {
        // Moves along straight segments between the points, unlike iTween, which follows a smooth
        // curve through them.
        if (path != null && path.Length > 1)
        {
            float f = e * (path.Length - 1);
            int i = Math.Min((int)f, path.Length - 2);
            return Vector3.Lerp(path[i], path[i + 1], f - i);
        }
        if (to is Vector3) return (Vector3)from + ((Vector3)to - (Vector3)from) * e;
        if (to is Vector2) return (Vector2)from + ((Vector2)to - (Vector2)from) * e;
        if (to is Color) return (Color)from + ((Color)to - (Color)from) * e;
        float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
        float v = a + (b - a) * e;
        // whole numbers in, whole numbers out (the counters' onupdate handlers take an int)
        return from is int && to is int ? (object)(int)Math.Round(v) : v;
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            case EaseType.easeOutQuad: return -t * (t - 2);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
            case EaseType.easeOutBack:
                float s = 1.70158f;
                t -= 1;
                return t * t * ((s + 1) * t + s) + 1;
            default:
                if (t == 0 || t == 1) return t;
                return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * (2 * Mathf.PI) / 0.3f) + 1;
        }
    }

    void Callback(string name) { Callback(name, args[name + "params"]); }

    void Callback(string name, object value)
    {
        object method = args[name];
        if (method == null) return;
        GameObject target = args[name + "target"] as GameObject ?? gameObject;
        target.SendMessage(method.ToString(), value, SendMessageOptions.DontRequireReceiver);
    }
}

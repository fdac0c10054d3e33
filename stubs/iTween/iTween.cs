// Stand-in for the iTween plug-in (iTween is not here): each tween is an iTween component on the tweened object that
// moves, scales, rotates, shakes or counts a value in its Update, sends its onstart/onupdate/oncomplete messages by
// name, and removes itself when done. Hash keys are read case-insensitively.
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// This stub has only these ease types, while iTween's EaseType has many more, such as linear
    /// and easeInQuad.
    /// </summary>
    public enum EaseType
    {
        easeInQuart, easeInQuint, easeInExpo, easeOutQuint, easeOutExpo, easeOutCirc, easeOutBack, easeOutBounce,
        easeInOutQuart, easeInOutExpo, easeInOutCirc, easeInOutBack, spring
    }

    public static class Defaults { public static bool useRealTime; }

    string kind;
    Hashtable args;
    float time, delay, elapsed;
    bool local;
    Func<float, float> curve;
    Vector3 origin;
    Action<float> apply;

    /// <summary>
    /// With an odd count of arguments the last one is silently dropped here, whereas iTween's Hash
    /// logs an error and returns null.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    static iTween Launch(GameObject go, Hashtable args, string kind)
    {
        if (kind != "value")
            foreach (var old in go.GetComponents<iTween>())
                if (old.kind == kind) old.End();
        var t = go.AddComponent<iTween>();
        t.kind = kind;
        t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        t.time = t.args.Contains("time") ? Convert.ToSingle(t.args["time"]) : 1f;
        t.delay = t.args.Contains("delay") ? Convert.ToSingle(t.args["delay"]) : 0f;
        t.local = t.args.Contains("islocal") && Convert.ToBoolean(t.args["islocal"]);
        object e = t.args["easetype"];
        EaseType ease = e is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : e is EaseType et ? et : EaseType.easeOutExpo;
        if (ease == EaseType.spring) t.curve = p => 1f - Mathf.Cos(p * Mathf.PI * 4.5f) * Mathf.Pow(1f - p, 3f);
        else { var de = (Ease)Enum.Parse(typeof(Ease), ease.ToString().Substring(4)); t.curve = p => EaseMath.Evaluate(de, p); }
        return t;
    }

    public static void MoveTo(GameObject go, Hashtable args) => Launch(go, args, "moveTo");
    public static void MoveTo(GameObject go, Vector3 position, float time) => MoveTo(go, Hash("position", position, "time", time));
    public static void MoveAdd(GameObject go, Vector3 amount, float time) => Launch(go, Hash("amount", amount, "time", time), "moveAdd");
    public static void ScaleTo(GameObject go, Hashtable args) => Launch(go, args, "scaleTo");
    public static void RotateTo(GameObject go, Hashtable args) => Launch(go, args, "rotateTo");
    public static void RotateTo(GameObject go, Vector3 rotation, float time) => RotateTo(go, Hash("rotation", rotation, "time", time));
    public static void ShakePosition(GameObject go, Hashtable args) => Launch(go, args, "shakePosition");
    public static void ShakeRotation(GameObject go, Hashtable args) => Launch(go, args, "shakeRotation");
    public static void ValueTo(GameObject go, Hashtable args) => Launch(go, args, "value");

    // The object jumps to the given scale now and scales back to the one it had.
    public static void ScaleFrom(GameObject go, Hashtable args)
    {
        var t = Launch(go, args, "scaleFrom");
        t.origin = go.transform.localScale;
        go.transform.localScale = t.Target(t.origin, "scale");
    }

    public static void Pause(GameObject go) { foreach (var t in go.GetComponents<iTween>()) t.enabled = false; }
    public static void Resume(GameObject go) { foreach (var t in go.GetComponents<iTween>()) t.enabled = true; }
    public static void Stop(GameObject go) { foreach (var t in go.GetComponents<iTween>()) t.End(); }

    // Stops this tween where it is (a shake puts its object back first) and removes it.
    void End()
    {
        if (apply != null && kind.StartsWith("shake")) apply(1f);
        enabled = false;
        Destroy(this);
    }

    // The vector under key (start if absent), with any of the x, y, z keys replacing that axis.
    Vector3 Target(Vector3 start, string key)
    {
        Vector3 v = args.Contains(key) ? (Vector3)args[key] : start;
        if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    void Begin()
    {
        Transform tr = transform;
        Func<Vector3> get; Action<Vector3> set;
        if (kind.StartsWith("scale")) { get = () => tr.localScale; set = v => tr.localScale = v; }
        else if (kind.StartsWith("rotate") || kind == "shakeRotation")
        {
            if (local) { get = () => tr.localEulerAngles; set = v => tr.localEulerAngles = v; }
            else { get = () => tr.eulerAngles; set = v => tr.eulerAngles = v; }
        }
        else if (local) { get = () => tr.localPosition; set = v => tr.localPosition = v; }
        else { get = () => tr.position; set = v => tr.position = v; }

        Vector3 a = get(), b = a;
        switch (kind)
        {
            case "moveTo": b = Target(a, "position"); break;
            case "moveAdd": b = a + (Vector3)args["amount"]; break;
            case "scaleTo": b = Target(a, "scale"); break;
            case "scaleFrom": b = origin; break;
            case "rotateTo":   // each angle turns the short way round
                Vector3 r = Target(a, "rotation");
                b = a + new Vector3(Mathf.DeltaAngle(a.x, r.x), Mathf.DeltaAngle(a.y, r.y), Mathf.DeltaAngle(a.z, r.z));
                break;
            case "shakePosition": case "shakeRotation":   // random offsets within amount, shrinking to none
                Vector3 m = Target(Vector3.zero, "amount");
                apply = p => set(p >= 1f ? a : a + new Vector3(m.x * UnityEngine.Random.Range(-1f, 1f),
                    m.y * UnityEngine.Random.Range(-1f, 1f), m.z * UnityEngine.Random.Range(-1f, 1f)) * (1f - p));
                return;
            case "value":   // onupdate receives the value itself
                object from = args["from"], to = args["to"];
                if (from is Vector2 fa) { Vector2 tb = (Vector2)to; apply = p => Send("onupdate", fa + (tb - fa) * curve(p)); }
                else { float fx = Convert.ToSingle(from), tx = Convert.ToSingle(to); apply = p => Send("onupdate", fx + (tx - fx) * curve(p)); }
                return;
        }
        apply = p => set(a + (b - a) * curve(p));
    }

    void Send(string callback, object arg)
    {
        if (!(args[callback] is string message)) return;
        GameObject target = args[callback + "target"] as GameObject ?? gameObject;
        if (target) target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        elapsed += Defaults.useRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < delay) return;
        if (apply == null) { Begin(); Send("onstart", args["onstartparams"]); }
        float p = time > 0f ? Mathf.Min(1f, (elapsed - delay) / time) : 1f;
        apply(p);
        if (kind != "value") Send("onupdate", args["onupdateparams"]);
        if (p >= 1f) { Destroy(this); Send("oncomplete", args["oncompleteparams"]); }
    }
}

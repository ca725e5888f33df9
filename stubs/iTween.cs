// Stand-in for iTween: a small working replacement. A tween is a component on its object that moves
// or scales it over scaled frame time and ends exactly on its target; a new move, or a new scale,
// replaces the one running. Every ease runs linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    bool scaling, done;
    Vector3 from, to;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Tween(target, false, target.transform.position, position, time);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.position;
        Tween(target, false, now, Pick(args, now), Convert.ToSingle(args["time"]));
    }

    /// <summary>Puts the object at position and tweens it back to where it was.</summary>
    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        Vector3 back = target.transform.position;
        target.transform.position = position;
        Tween(target, false, position, back, time);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Tween(target, true, target.transform.localScale, scale, time);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localScale;
        Tween(target, true, now, Pick(args, now), Convert.ToSingle(args["time"]));
    }

    static Vector3 Pick(Hashtable args, Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    static void Tween(GameObject target, bool scaling, Vector3 from, Vector3 to, float time)
    {
        iTween tween = Array.Find(target.GetComponents<iTween>(), t => t.scaling == scaling) ?? target.AddComponent<iTween>();
        tween.scaling = scaling;
        tween.from = from;
        tween.to = to;
        tween.time = time;
        tween.elapsed = 0;
        tween.done = false;
    }

    void Update()
    {
        if (done) return;
        elapsed += Time.deltaTime;
        done = elapsed >= time;
        Vector3 v = done ? to : from + (to - from) * (elapsed / time);
        if (scaling) transform.localScale = v;
        else transform.position = v;
    }
}

// Stand-in for LeanTween (2.x): tweens and delayed calls run by the frame loop on scaled time (Time.deltaTime).
// They live on a hidden driver object kept with DontDestroyOnLoad, so they vanish with it when every object
// is destroyed; a new driver is made on the next use. Only the overloads the game calls are declared
// (delayedCall without the Action<object> form, which would make an anonymous method ambiguous).
using System;
using System.Collections.Generic;

using UnityEngine;

public class LeanTween
{
    static LeanTweenDriver driver;

    static LTDescr Add(LTDescr d)
    {
        if (driver == null)
        {
            GameObject go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<LeanTweenDriver>();
        }
        driver.tweens.Add(d);
        return d;
    }

    static LTDescr Vector(LTDescr.Kind kind, GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = new LTDescr();
        d.kind = kind;
        d.gameObject = gameObject;
        d.to = to;
        d.time = time;
        return Add(d);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = new LTDescr();
        d.kind = LTDescr.Kind.Value;
        d.gameObject = gameObject;
        d.onUpdate = callOnUpdate;
        d.from = new Vector3(from, 0f, 0f);
        d.to = new Vector3(to, 0f, 0f);
        d.time = time;
        return Add(d);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Vector(LTDescr.Kind.Scale, gameObject, to, time);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Vector(LTDescr.Kind.Move, gameObject, to, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Vector(LTDescr.Kind.MoveLocal, gameObject, to, time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Vector(LTDescr.Kind.MoveLocalY, gameObject, new Vector3(0f, to, 0f), time);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(null, delayTime, callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr d = new LTDescr();
        d.kind = LTDescr.Kind.DelayedCall;
        d.gameObject = gameObject;
        d.time = delayTime;
        d.onComplete = callback;
        return Add(d);
    }

    public static bool isTweening(GameObject gameObject)
    {
        if (driver == null)
            return false;

        for (int i = 0; i < driver.tweens.Count; ++i)
        {
            if ((object)driver.tweens[i].gameObject == (object)gameObject)
                return true;
        }
        return false;
    }

    // Drops every tween of the object without completing it.
    public static void cancel(GameObject gameObject)
    {
        if (driver == null)
            return;

        for (int i = driver.tweens.Count - 1; i >= 0; --i)
        {
            LTDescr d = driver.tweens[i];
            if ((object)d.gameObject == (object)gameObject)
            {
                d.removed = true;
                driver.tweens.RemoveAt(i);
            }
        }
    }
}

// The hidden object that advances the tweens once a frame.
class LeanTweenDriver : MonoBehaviour
{
    public List<LTDescr> tweens = new List<LTDescr>();

    void Update()
    {
        float dt = Time.deltaTime;
        // A copy, as callbacks may start or cancel tweens; tweens started meanwhile run from the next frame.
        List<LTDescr> now = new List<LTDescr>(tweens);
        for (int i = 0; i < now.Count; ++i)
        {
            LTDescr d = now[i];
            if (d.removed)
                continue;

            // A tween whose object was destroyed is dropped without completing.
            if ((object)d.gameObject != null && d.gameObject == null)
            {
                d.removed = true;
                tweens.Remove(d);
                continue;
            }

            bool end = d.Update(dt);
            // Its own update callback may have cancelled it.
            if (end && !d.removed)
            {
                d.removed = true;
                tweens.Remove(d);
                if (d.onComplete != null)
                    d.onComplete();
            }
        }
    }
}

// Stand-in for LeanTween's LTDescr: one running tween (or delayed call) and its fluent setters.
using System;

using UnityEngine;

public class LTDescr
{
    internal enum Kind
    {
        Value,
        Scale,
        Move,
        MoveLocal,
        MoveLocalY,
        DelayedCall,
    }

    internal Kind kind;
    internal GameObject gameObject;     // null for a delayed call not tied to an object
    internal float time;
    internal float passed;
    internal bool started;
    internal bool removed;
    internal Vector3 from;
    internal Vector3 to;
    internal Action<float> onUpdate;
    internal Action onComplete;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool pingPong;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    // Advances the tween by dt seconds and writes its target; returns true when it has ended.
    internal bool Update(float dt)
    {
        if (!started)
        {
            started = true;
            switch (kind)
            {
                case Kind.Scale: from = gameObject.transform.localScale; break;
                case Kind.Move: from = gameObject.transform.position; break;
                case Kind.MoveLocal: from = gameObject.transform.localPosition; break;
                case Kind.MoveLocalY: from = new Vector3(0f, gameObject.transform.localPosition.y, 0f); break;
            }
        }

        passed += dt;
        bool end = passed >= time;
        float ratio = end ? 1f : Ease(ease, passed / time);
        Apply(end ? to : from + (to - from) * ratio);

        if (end && pingPong)
        {
            Vector3 swap = from;
            from = to;
            to = swap;
            passed = 0f;
            return false;
        }
        return end;
    }

    void Apply(Vector3 v)
    {
        switch (kind)
        {
            case Kind.Value:
                if (onUpdate != null)
                    onUpdate(v.x);
                break;
            case Kind.Scale:
                gameObject.transform.localScale = v;
                break;
            case Kind.Move:
                gameObject.transform.position = v;
                break;
            case Kind.MoveLocal:
                gameObject.transform.localPosition = v;
                break;
            case Kind.MoveLocalY:
                Vector3 p = gameObject.transform.localPosition;
                gameObject.transform.localPosition = new Vector3(p.x, v.y, p.z);
                break;
        }
    }

    /// <summary>
    /// Only the curves named in LeanTweenType are computed here, while LeanTween itself offers many
    /// more easing types.
    /// </summary>
    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutQuad:
                return t * (2f - t);
            case LeanTweenType.easeInCirc:
                return 1f - (float)Math.Sqrt(1f - t * t);
            case LeanTweenType.easeOutCirc:
                return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
            case LeanTweenType.easeOutExpo:
                return 1f - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeOutBack:
                float s = 1.70158f;
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            case LeanTweenType.easeOutBounce:
                if (t < 1f / 2.75f)
                    return 7.5625f * t * t;
                if (t < 2f / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    return 7.5625f * t * t + 0.75f;
                }
                if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    return 7.5625f * t * t + 0.9375f;
                }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
        }
        return t;
    }
}

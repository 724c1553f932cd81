// Stand-in for NGUI's UITweener: plays from its start to its end over duration seconds of unscaled time
// (RealTime, as NGUI tweens ignore the time scale by default) while enabled, then disables itself and raises
// onFinished. Only the Once style and forward play are here.
using System;
using System.Collections.Generic;

using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseOut,
    }

    public Method method = Method.Linear;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor = 0f;

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void ResetToBeginning()
    {
        mFactor = 0f;
        Sample(mFactor);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        mFactor += (duration > 0f) ? RealTime.deltaTime / duration : 1f;

        if (mFactor >= 1f)
        {
            mFactor = 1f;
            Sample(mFactor);
            // Disabled first, so a finished callback may play it again.
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor);
        }
    }

    void Sample(float factor)
    {
        float val = factor;
        if (method == Method.EaseOut)
        {
            val = (float)Math.Sin(0.5 * Math.PI * factor);
        }
        OnUpdate(val);
    }

    protected abstract void OnUpdate(float factor);
}

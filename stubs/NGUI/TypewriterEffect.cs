// Stand-in for NGUI's TypewriterEffect: types the text of the UILabel on its object, charsPerSecond
// characters per second of unscaled time (RealTime), then raises onFinished once. It starts over from the
// label's current text when enabled and on ResetToBeginning.
using System.Collections.Generic;

using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    UILabel mLabel;
    string mFullText = "";
    int mCurrentOffset = 0;
    float mNextChar = 0f;
    bool mReset = true;
    bool mActive = false;

    public void ResetToBeginning()
    {
        mReset = true;
    }

    void OnEnable()
    {
        mReset = true;
    }

    void Update()
    {
        if (mReset)
        {
            mReset = false;
            mActive = true;
            mLabel = GetComponent<UILabel>();
            mFullText = mLabel.text;
            mCurrentOffset = 0;
            mNextChar = RealTime.time;
        }

        if (!mActive)
            return;

        while (mCurrentOffset < mFullText.Length && mNextChar <= RealTime.time)
        {
            ++mCurrentOffset;
            mNextChar += 1f / charsPerSecond;
        }

        mLabel.text = mFullText.Substring(0, mCurrentOffset);

        if (mCurrentOffset >= mFullText.Length)
        {
            mActive = false;
            EventDelegate.Execute(onFinished);
        }
    }
}

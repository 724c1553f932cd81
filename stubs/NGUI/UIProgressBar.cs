// Stand-in for NGUI's UIProgressBar: keeps its value (0..1) and alpha.
public class UIProgressBar : UIWidgetContainer
{
    float mValue = 1f;
    float mAlpha = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = value; }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}

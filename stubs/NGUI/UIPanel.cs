// Stand-in for NGUI's UIPanel: keeps the alpha that fades the whole panel.
public class UIPanel : UIRect
{
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}

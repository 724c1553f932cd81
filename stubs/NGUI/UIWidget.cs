// Stand-in for NGUI's UIWidget: keeps its color (alpha is the color's alpha), pivot and depth. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        Left,
        Center,
    }

    Color mColor = new Color(1f, 1f, 1f, 1f);

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public Pivot pivot
    {
        get;
        set;
    }

    public int depth
    {
        get;
        set;
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }
}

// Stand-in for NGUI's UILabel: keeps its text (colour markup such as "[FFDDAF]" stays in the string) and
// its effect and gradient colors.
using UnityEngine;

public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }

    public Color effectColor
    {
        get;
        set;
    }

    public Color gradientBottom
    {
        get;
        set;
    }
}

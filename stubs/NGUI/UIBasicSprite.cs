// Stand-in for NGUI's UIBasicSprite: the common base of UISprite and UITexture, keeping its fill amount.
public class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = value; }
    }
}

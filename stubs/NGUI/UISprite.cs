// Stand-in for NGUI's UISprite: keeps the name of the atlas sprite it shows.
public class UISprite : UIBasicSprite
{
    public string spriteName
    {
        get;
        set;
    }
}

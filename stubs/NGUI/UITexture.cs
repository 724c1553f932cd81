// Stand-in for NGUI's UITexture with the project's own addition selectTextureNum (the index of the texture
// to show); the number is kept, no texture is loaded.
public class UITexture : UIBasicSprite
{
    public int selectTextureNum
    {
        get;
        set;
    }
}

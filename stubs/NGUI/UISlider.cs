// Stand-in for NGUI's UISlider: a UIProgressBar (the game uses only its value and alpha).
public class UISlider : UIProgressBar
{
}

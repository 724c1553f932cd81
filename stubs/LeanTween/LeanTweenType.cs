// Stand-in for LeanTween's LeanTweenType: the easing curves the game names.
public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInCirc,
    easeOutCirc,
    easeOutExpo,
    easeOutBounce,
    easeOutBack,
}

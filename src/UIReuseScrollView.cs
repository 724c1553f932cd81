using UnityEngine;

/// <summary>
/// The scrolling part of a reuse scroll view, on the same object as its GUITestScrollView. Turning
/// it off (enabled = false) locks the list in place; the quest list stays locked until Tuto_5.
/// </summary>
public class UIReuseScrollView : UIScrollView
{
}

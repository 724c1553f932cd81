// Stand-in for NGUI's UIScrollView: the part of a scroll view that drags its panel. Dragging is not
// simulated here; turning it off (enabled = false) is what locks a list.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

// Stand-in for NGUI's UIWidgetContainer: the base of UIProgressBar and UITable.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

// Stand-in for NGUI's UIDragCamera: the game only fetches it as a component (drags come through UIEventListener).
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
}

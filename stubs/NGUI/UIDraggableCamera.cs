// Stand-in for NGUI's UIDraggableCamera: the game only fetches and stores it as a component.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
}

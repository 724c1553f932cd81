// Stand-in for NGUI's UICamera: marks a camera as the UI's event camera; mainCamera is the camera of the
// first enabled one (null while the scene has none, as in NGUI).
using System.Collections.Generic;

using UnityEngine;

public class UICamera : MonoBehaviour
{
    static List<UICamera> list = new List<UICamera>();

    public static Camera mainCamera
    {
        get
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] != null)
                    return list[i].GetComponent<Camera>();
            }
            return null;
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}

// Stand-in for NGUI's UITextList: keeps the lines added to it.
using System.Collections.Generic;

using UnityEngine;

public class UITextList : MonoBehaviour
{
    List<string> mLines = new List<string>();

    public void Add(string text)
    {
        mLines.Add(text);
    }
}

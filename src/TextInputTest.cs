using UnityEngine;

/// <summary>
/// Fills "Chat Area" with 50 lines whose colour tags alternate white and grey.
/// </summary>
public class TextInputTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        UITextList chat = GameObject.Find("Chat Area").GetComponent<UITextList>();

        for (int i = 0; i < 50; ++i)
        {
            // "[-]" ends the colour tag opened at the start of the line.
            chat.Add(((i % 2 == 0) ? "[FFFFFF]" : "[AAAAAA]") +
                       "This is an example paragraph for the text list, testing line " + i + "[-]");
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

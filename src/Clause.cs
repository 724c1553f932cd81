/*
 * Runs the agreement screen: a top mark and a bottom mark are each toggled by their check box or
 * OK sprite. Once both marks are visible, a one-byte file named Clause is written and the data
 * load scene opens. On Android, Update handles the back key.
 */
using UnityEngine;

public class Clause : MonoBehaviour {
    UISprite m_TopCheckSprite;
    UISprite m_BottomCheckSprite;

    UITitlePopup TitlePopup;

    void Start () {
        GameObject top = GameObject.Find("Clause Top Group");
        GameObject bottom = GameObject.Find("Clause Bottom Group");
        // Only these child names are wired; a group's check box and OK sprite share one handler
        // and behave the same.
        foreach (var t in top.GetComponentsInChildren<Transform>())
        {
            switch (t.name)
            {
                case "Top Check Box Sprite": UIEventListener.Get(t.gameObject).onClick = OnClickSprite; break;
                case "Top Check Sprite":
                    m_TopCheckSprite = t.GetComponent<UISprite>();
                    break;
                case "Top Ok Sprite": UIEventListener.Get(t.gameObject).onClick = OnClickSprite; break;
            }
        }

        foreach (var t in bottom.GetComponentsInChildren<Transform>())
        {
            switch (t.name)
            {
                case "Bottom Check Box Sprite": UIEventListener.Get(t.gameObject).onClick = OnClickSprite; break;
                case "Bottom Check Sprite":
                    m_BottomCheckSprite = t.GetComponent<UISprite>();
                    break;
                case "Bottom Ok Sprite": UIEventListener.Get(t.gameObject).onClick = OnClickSprite; break;
            }
        }

        // Both marks start hidden, so each must be clicked before Check moves on.
        m_TopCheckSprite.gameObject.SetActive(false);
        m_BottomCheckSprite.gameObject.SetActive(false);

        TitlePopup = new UITitlePopup();
        TitlePopup.Initialize();
    }

    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Top Check Box Sprite": Check(false); break;
            case "Top Ok Sprite": Check(false); break;
            case "Bottom Check Box Sprite": Check(true); break;
            case "Bottom Ok Sprite": Check(true); break;
        }
        
    }

    /// <summary>
    /// A type of false toggles the top mark and true toggles the bottom one; a second click hides
    /// the mark again.
    /// </summary>
    void Check(bool type)
    {
        if (type == false)
        {
            if (m_TopCheckSprite.gameObject.activeSelf == false)
                m_TopCheckSprite.gameObject.SetActive(true);
            else
                m_TopCheckSprite.gameObject.SetActive(false);
        }
        else
        {
            if (m_BottomCheckSprite.gameObject.activeSelf == false)
                m_BottomCheckSprite.gameObject.SetActive(true);
            else
                m_BottomCheckSprite.gameObject.SetActive(false);
        }

        // The order of checking does not matter; the scene change happens on whichever click
        // leaves both marks shown.
        if(m_TopCheckSprite.gameObject.activeSelf == true && m_BottomCheckSprite.gameObject.activeSelf == true)
        {
            byte[] even = new byte[1]{1};
            Util.ByteArrayToFile("Clause", even);
            UnitySingleTon<SceneMgr>.Instance.Go(SceneType.DataLoad, true); 
        }
     
    }
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The back key first closes the UI popped from the top of the active stack; only
                // when the stack is empty does it open the title popup.
                if (SingleTon<UIActiveMgr>.Instance.UIActiveStack.Count > 0)
                {
                    UIBase ui =  SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
                    ui.Close();
                }
                else
                {
                    TitlePopup.SetActive(true, "게임을 종료하시겠습니까?", true);
                }
            }
        }
    }
}

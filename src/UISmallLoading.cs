/*
 * Small loading overlay: Initialize caches the spinner sprite under "Small Loading Panel" and
 * hides the panel, SetActive either shows the panel or calls Close, and Update spins the sprite
 * while Active is true.
 */
using UnityEngine;


public class UISmallLoading : UIBase
{
    private UIPanel m_ObjectPanel;
    private UISprite m_LoadingSprite;

    public override bool Initialize()
    {
        MainPanel = GameObject.Find("Small Loading Panel").GetComponent<UIPanel>();
        foreach (Transform child in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (child.name)
            {
                case "Object Panel":
                    m_ObjectPanel = child.GetComponent<UIPanel>();
                    break;
                case "Loading Sprite":
                    m_LoadingSprite = child.GetComponent<UISprite>();
                    break;
            }
        }
        MainPanel.gameObject.SetActive(false);
        IsInitialize = true;
        return IsInitialize;
    }

    public override void OnLanguage(object sender, System.EventArgs e)
    {        
    }

    /// <summary>
    /// Showing only activates MainPanel, while hiding goes through the base class Close.
    /// </summary>
    public bool SetActive(bool isActive)
    {
        if (isActive)
        {
            MainPanel.gameObject.SetActive(isActive);
        }
        else
        {
            Close();
        }        
        return true;
    }

    public void Update()
    {
        if(!Active)
        {
            return;
        }
        // The rate is 180 degrees per second of NGUI's RealTime clock, so a full turn takes 2
        // seconds; z decreases each frame.
        var angle = RealTime.deltaTime * 180f;
        m_LoadingSprite.transform.localEulerAngles = new Vector3(0f, 0f, m_LoadingSprite.transform.localEulerAngles.z - angle);
    }
}

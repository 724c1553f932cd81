/*
 * Base for the panels. Subclasses assign MainPanel in Initialize, the constructor subscribes
 * OnLanguage to PlayerMgr's Languaged event, and Close hides MainPanel.
 */
using UnityEngine;

abstract public class UIBase
{
    protected UIPanel MainPanel;
    protected bool IsInitialize;

    public abstract bool Initialize();
    public abstract void OnLanguage(object sender, System.EventArgs e);

    protected UIBase()
    {
        SingleTon<PlayerMgr>.Instance.Languaged += OnLanguage;
    }

    public virtual bool Active
    {
        get
        {
            // This reports false until Initialize assigns MainPanel.
            if (MainPanel != null)
                return MainPanel.gameObject.activeSelf;
            else
                return false;
        }
    }

    public virtual bool Close()
    {
        MainPanel.gameObject.SetActive(false);

        return true;
    }
}

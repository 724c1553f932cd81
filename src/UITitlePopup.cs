using System;
using UnityEngine;

/// <summary>
/// Confirmation popup: Initialize binds its child widgets by name, SetActive opens or closes it
/// while keeping UIActiveMgr's stack in step, and both Yes and No sprites report to OnClickSprite.
/// </summary>
public class UITitlePopup : UIBase {

    private UIPanel m_ObjectPanel;
    private UILabel m_MessageLabel;
    private UILabel m_YesLabel;
    private UILabel m_NoLabel;

    public override bool Initialize() {
        MainPanel = GameObject.Find("Title Popup Panel").GetComponent<UIPanel>();

        // Children are matched by exact GameObject name, so a renamed child leaves its field null
        // or its sprite without a click handler, and SetActive(true) then throws on the null
        // label.
        foreach (Transform child in MainPanel.GetComponentsInChildren<Transform>()) {
            switch(child.name) {
                case "Object Panel":
                    m_ObjectPanel = child.gameObject.GetComponent<UIPanel>();
                break;
                case "Message Label":
                    m_MessageLabel = child.GetComponent<UILabel>();
                break;
                case "Yes Sprite":
                    // Both sprites share one handler, which tells them apart by the clicked
                    // object's name.
                    UIEventListener.Get(child.gameObject).onClick = this.OnClickSprite;
                break;
                case "No Sprite":
                    UIEventListener.Get(child.gameObject).onClick = this.OnClickSprite;
                break;
                case "Yes Label":
                    m_YesLabel = child.GetComponent<UILabel>();
                break;
                case "No Label":
                    m_NoLabel = child.GetComponent<UILabel>();
                break;
            }
        }

        // The panel starts hidden until SetActive(true) is called.
        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;
        return IsInitialize;
    }

    public override void OnLanguage(object sender, System.EventArgs e) {
    }

    /// <summary>
    /// Opening pushes this popup onto UIActiveStack and closing pops the top entry, so open and
    /// close calls must pair up.
    /// </summary>
    public bool SetActive(bool isActive, string message = "", bool isKorea = false) {
        if(isActive) {
            // With isKorea the labels get fixed literals instead of text looked up from DBMgr.
            if(isKorea) {
                m_YesLabel.text = "예";
                m_NoLabel.text = "아니오";
            }
            else {
                m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000044);    
                m_NoLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000045);
            }

            MainPanel.gameObject.SetActive(isActive);

            // Scale is reset to zero on every open, so the 0.3-second easeOutExpo tween always
            // grows the box from nothing to full size.
            m_ObjectPanel.transform.localScale = Vector3.zero;
            m_MessageLabel.text = message;
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3F).setEase(LeanTweenType.easeOutExpo);

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        } else {
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();
        }

        return true;
    }

    private void OnClickSprite(GameObject obj) {
        switch(obj.name) {
            case "Yes Sprite":
                // The popup closes first, popping the stack, and then SceneMgr is asked to start
                // quitting with false.
                SetActive(false);

                UnitySingleTon<SceneMgr>.Instance.StartQuit(false);
            break;
            case "No Sprite":
                SetActive(false);
            break;
        }
    }
}

/*
 * Runs the options screen. Initialize looks up the panel's labels by name, routes every button
 * sprite to OnClickSprite and hides the panel. SetActive(true) reads the player id, sound flags,
 * login state and alarm setting from the singleton managers to set the labels, then scales the box
 * in and pushes this screen on UIActiveMgr's stack; SetActive(false) pops the stack and closes.
 * Each button either flips a setting on SoundMgr, PlayerMgr or GPGSMgr and updates its label in
 * place, or hands off to another UI such as the language window or the shared yes/no popup.
 */
using UnityEngine;
using System;

public class UIOption : UIBase
{
    private UIPanel m_ObjectPanel;

    private UILabel m_TitleLabel;
    private UILabel m_GameIDLabel;
    private UILabel m_LanguageLabel;
    private UILabel m_SaveLabel;
    private UILabel m_LoadLabel;
    private UILabel m_CSLabel;
    private UILabel m_LogoutLabel;
    private UILabel m_SoundEffectNoneLabel;
    private UILabel m_BGSoundNoneLabel;

    private UISprite m_PushSprite;
    private UILabel m_PushLabel;

    public override bool Initialize()
    {
        // GameObject.Find and GetComponentsInChildren without includeInactive only see active
        // objects, so the panel and its children must be active when this runs; the panel is
        // hidden at the end.
        MainPanel = GameObject.Find("Option Panel").GetComponent<UIPanel>();

        foreach (Transform item in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (item.name)
            {
                case "Object Panel":
                    m_ObjectPanel = item.gameObject.GetComponent<UIPanel>();
                    break;

                case "Title Label":
                    m_TitleLabel = item.gameObject.GetComponent<UILabel>();
                    break;

                case "GameID Label":
                    m_GameIDLabel = item.gameObject.GetComponent<UILabel>();
                    break;

                case "Language Label":
                    m_LanguageLabel = item.gameObject.GetComponent<UILabel>();
                    break;

                case "Save Label":
                    m_SaveLabel = item.gameObject.GetComponent<UILabel>();
                    break;

                case "Load Label":
                    m_LoadLabel = item.gameObject.GetComponent<UILabel>();
                    break;

                case "CS Label":
                    m_CSLabel = item.gameObject.GetComponent<UILabel>();
                    break;

                case "Logout Label":
                    m_LogoutLabel = item.gameObject.GetComponent<UILabel>();
                    break;

                case "Sound Effect None Label":
                    m_SoundEffectNoneLabel = item.GetComponent<UILabel>();
                    break;

                case "BG Sound None Label":
                    m_BGSoundNoneLabel = item.GetComponent<UILabel>();
                    break;

                case "Push Label":
                    m_PushLabel = item.GetComponent<UILabel>();
                    break;

                // All button sprites share one handler, which tells them apart by GameObject name,
                // so a sprite renamed in the scene must also be renamed in OnClickSprite.
                case "Sound Effect Sprite":
                case "BG Sound Sprite":
                case "Language Sprite":
                case "Save Sprite":
                case "Load Sprite":
                case "CS Sprite":
                case "Logout Sprite":
                case "Push Sprite":
                case "Esc Sprite":
                    UIEventListener.Get(item.gameObject).onClick = OnClickSprite;
                    break;


            }
        }

        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;

        return IsInitialize;
    }

    /// <summary>
    /// Shows the id label directly with the given id; the next SetActive(true) rewrites it from
    /// PlayerMgr.RalviLorUserId.
    /// </summary>
    public void SetGameIdLabel(string ralviLorUserId)
    {
        m_GameIDLabel.gameObject.SetActive(true);

        m_GameIDLabel.text = "GameID : " + ralviLorUserId;
    }

    public bool SetActive(bool isActive)
    {
        if( isActive )
        {
            // Only an exactly empty id hides the label; any other value is shown after the "GameID
            // : " prefix.
            if (SingleTon<PlayerMgr>.Instance.RalviLorUserId == string.Empty)
            {
                m_GameIDLabel.gameObject.SetActive(false);
            }
            else
            {
                m_GameIDLabel.gameObject.SetActive(true);
                m_GameIDLabel.text = "GameID : " + SingleTon<PlayerMgr>.Instance.RalviLorUserId;
            }

            // The sound toggles pair crosswise: IsSoundEffect drives m_BGSoundNoneLabel and
            // IsBGSound drives m_SoundEffectNoneLabel, and OnClickSprite keeps the same pairing so
            // the shown state matches the flags.
            if( UnitySingleTon<SoundMgr>.Instance.IsSoundEffect )
            {
                m_BGSoundNoneLabel.gameObject.SetActive(false);
            }
            else
            {
                m_BGSoundNoneLabel.gameObject.SetActive(true);
            }

            if (UnitySingleTon<SoundMgr>.Instance.IsBGSound)
            {
                m_SoundEffectNoneLabel.gameObject.SetActive(false);
            }
            else
            {
                m_SoundEffectNoneLabel.gameObject.SetActive(true);
            }

            // Texts are written before the panel is activated, so it already shows the current
            // login and alarm wording when it appears.
            Refresh();

            MainPanel.gameObject.SetActive(isActive);
            m_ObjectPanel.transform.localScale = Vector3.zero;

            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);
            // Every open pushes once; the close branch pops whatever is on top without checking
            // that it is this screen, so screens must close in the reverse order they opened.
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();

            Close();
        }

        return true;
    }

    public void Refresh()
    {
        m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000156);
        m_CSLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000157);

        // The button text follows login state, with one text id while signed out and another while
        // signed in; OnClickSprite sets the same ids after logging in or out.
        if(SingleTon<GPGSMgr>.Instance.IsLogin == false)
        {
            m_LogoutLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000815);
        }
        else
        {
            m_LogoutLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000158);
        }

        // Alarm 0 picks one text and any other value picks the other; the Push button only ever
        // stores 0 or 1.
        if( SingleTon<PlayerMgr>.Instance.Alarm == 0 )
        {
            m_PushLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000906);
        }
        else
        {
            m_PushLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000907);
        }
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
        Refresh();
    }

    private void OnSubMit(GameObject obj)
    {
        switch (obj.name)
        {
            case "Input Soldier":
                break;

            case "Input Item":
                break;
        }
    }

    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Sound Effect Sprite":
                // Toggles background music: besides flipping IsBGSound it stops or starts playback
                // at once, so the change is heard without reopening the screen.
                if(UnitySingleTon<SoundMgr>.Instance.IsBGSound)
                {
                    m_SoundEffectNoneLabel.gameObject.SetActive(true);
                    UnitySingleTon<SoundMgr>.Instance.IsBGSound = false;
                    UnitySingleTon<SoundMgr>.Instance.StopBG();
                }
                else
                {
                    m_SoundEffectNoneLabel.gameObject.SetActive(false);
                    UnitySingleTon<SoundMgr>.Instance.IsBGSound = true;
                    UnitySingleTon<SoundMgr>.Instance.PlayBG();
                }
                break;

            case "BG Sound Sprite":
                // Only the IsSoundEffect flag changes here; no sound is started or stopped.
                if (UnitySingleTon<SoundMgr>.Instance.IsSoundEffect)
                {
                    m_BGSoundNoneLabel.gameObject.SetActive(true);
                    UnitySingleTon<SoundMgr>.Instance.IsSoundEffect = false;
                }
                else
                {
                    m_BGSoundNoneLabel.gameObject.SetActive(false);
                    UnitySingleTon<SoundMgr>.Instance.IsSoundEffect = true;
                }
                break;

            case "Language Sprite":
                // Opens the language window without closing this screen.
                UnitySingleTon<UIMgr>.Instance.Language.SetActive(true);
                break;

            case "Save Sprite":
                // Save and Load take no action in this method; they open UIMgr's shared Popup with
                // a text id and a UiYesNoPopupType value, and what follows is left to that popup.
                UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, 
                    SingleTon<DBMgr>.Instance.GetText(1000000809), null, UiYesNoPopupType.CloudSave);
                break;

            case "Load Sprite":
                UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, 
                    SingleTon<DBMgr>.Instance.GetText(1000000810), null, UiYesNoPopupType.CloudLoad);
                break;

            case "CS Sprite":
                UnitySingleTon<ConfigMgr>.Instance.SendCreateUserID();
                break;

            case "Push Sprite":
                // Flips Alarm between 0 and 1 and sets the matching text directly rather than
                // through Refresh.
                if (SingleTon<PlayerMgr>.Instance.Alarm == 0)
                {
                    SingleTon<PlayerMgr>.Instance.Alarm = 1;
                    m_PushLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000907);
                }
                else
                {
                    SingleTon<PlayerMgr>.Instance.Alarm = 0;
                    m_PushLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000906);
                }
                break;

            case "Logout Sprite":
                if(SingleTon<GPGSMgr>.Instance.IsLogin == false)
                {
                    // Login is asynchronous: the label changes only when the callback reports
                    // success, and a failure opens the system comment popup with another text
                    // while the label keeps the signed-out text.
                    SingleTon<GPGSMgr>.Instance.LoginGPGS((success) =>
                    {
                        if( success == true)
                        {
                            m_LogoutLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000158);
                        }
                        else
                        {
                            UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true,
    SingleTon<DBMgr>.Instance.GetText(1000000816));
                        }
                    });
                }
                else
                {
                    // Logout is treated as immediate; the label switches to the signed-out text
                    // right after the call.
                    SingleTon<GPGSMgr>.Instance.LogoutGPGS();
                    m_LogoutLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000815);
                }
                break;

            case "Esc Sprite":
                // Closes through SetActive(false) so the active stack is popped along with the
                // close.
                SetActive(false);
                break;
        }
    }
}

/*
 * Shows a modal yes/no confirmation popup and carries out the confirmed action. Initialize finds
 * the child widgets by their GameObject names and gives all three buttons one click handler.
 * SetActive(true) stores a payload and a UiYesNoPopupType, then plays an open animation and pushes
 * the popup on the shared UIActiveMgr stack. SetActive(false) pops that stack. OnClickSprite uses
 * the stored type to decide what "Yes" does, mostly by spending currency or calling PlayerMgr,
 * GPGSMgr or SceneMgr.
 */
using System;
using UnityEngine;

public class UIPopup : UIBase
{
    private UIPanel m_ObjectPanel;
    private UILabel m_MessageLabel;
    private UISprite m_YesSprite;
    private UISprite m_NoSprite;
    private UISprite m_MoreGameSprite;
    private UILabel m_YesLabel;
    private UILabel m_NoLabel;

    /// <summary>
    /// Payload passed to SetActive(true). The Yes handler casts it with "as" to the class its popup
    /// type expects, so a payload of any other class arrives there as null.
    /// </summary>
    private object m_Obj;
    /// <summary>
    /// Kept after the popup closes, so SetActive(false) can still tell whether the quit popup's
    /// middle ad must be hidden.
    /// </summary>
    private UiYesNoPopupType m_PopupType;

    /// <summary>
    /// Must run before any SetActive(true) call. A widget whose name is not found leaves its field
    /// null, and opening the popup then throws at the first use of that field.
    /// </summary>
    public override bool Initialize()
    {
        m_Obj = null;
        m_PopupType = UiYesNoPopupType.None;

        MainPanel = GameObject.Find("Popup Panel").GetComponent<UIPanel>();
        // GetComponentsInChildren<Transform>() includes MainPanel's own transform but skips
        // children that are inactive at this point. If two children share a name, the last one
        // visited overwrites the field.
        foreach (Transform ContentChild in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (ContentChild.name)
            {
                case "Object Panel":
                    m_ObjectPanel = ContentChild.gameObject.GetComponent<UIPanel>();
                    break;
                case "Message Label":
                    m_MessageLabel = ContentChild.GetComponent<UILabel>();
                    break;
                case "Yes Sprite":
                    m_YesSprite = ContentChild.GetComponent<UISprite>();
                    // All three buttons share OnClickSprite, which tells them apart by GameObject
                    // name. Renaming a sprite in the scene therefore breaks both the lookup here
                    // and the click dispatch.
                    UIEventListener.Get(ContentChild.gameObject).onClick = OnClickSprite;
                    break;
                case "No Sprite":
                    m_NoSprite = ContentChild.GetComponent<UISprite>();
                    UIEventListener.Get(ContentChild.gameObject).onClick = OnClickSprite;
                    break;
                case "More Game Sprite":
                    m_MoreGameSprite = ContentChild.GetComponent<UISprite>();
                    UIEventListener.Get(ContentChild.gameObject).onClick = OnClickSprite;
                    break;
                case "Yes Label":
                    m_YesLabel = ContentChild.GetComponent<UILabel>();
                    break;
                case "No Label":
                    m_NoLabel = ContentChild.GetComponent<UILabel>();
                    break;
            }

        }

        // Keeps the popup hidden until SetActive(true).
        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;
        return IsInitialize;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
        
    }

    /// <summary>
    /// Always returns true. Every open must be matched by exactly one close, because each call
    /// pushes or pops one entry on the shared UIActiveMgr stack.
    /// </summary>
    public bool SetActive(bool isActive, string message = "", object obj = null, UiYesNoPopupType type = UiYesNoPopupType.None)
    {
        if (isActive == true)
        {
            // Button texts are read from DBMgr on every open, since OnLanguage does nothing.
            m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000044);
            m_NoLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000045);

            m_Obj = obj;
            m_PopupType = type;

            // Only the quit confirmation shows the middle ad, moves the panel 200 units down and
            // shows the extra "More Game" button. Every other type resets the position and hides
            // that button.
            if (m_PopupType == UiYesNoPopupType.ApplicationQuit)
            {
                UnitySingleTon<Admob>.Instance.ShowMiddle();
                MainPanel.transform.localPosition = new Vector3(0, -200, 0);
                m_MoreGameSprite.gameObject.SetActive(true);
            }
            else
            {
                MainPanel.transform.localPosition = Vector3.zero;
                m_MoreGameSprite.gameObject.SetActive(false);
            }
            MainPanel.gameObject.SetActive(isActive);

            // The panel starts at zero scale and then tweens to full size. The tween time is
            // scaled by the player's time scale, so a NowTimeScale of 2 makes the animation last
            // 0.6 seconds.
            m_ObjectPanel.transform.localScale = Vector3.zero;

            m_MessageLabel.text = message;

            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            // Pops the top entry without checking that it is this popup, so it relies on this
            // popup having been pushed last.
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();

            if (m_PopupType == UiYesNoPopupType.ApplicationQuit)
            {
                UnitySingleTon<Admob>.Instance.HideMiddle();
            }
        }
        
        return true;
    }

    /// <summary>
    /// For the SoldierBuy, SoldierEnchant, ItemCell and SoldierSell types, this handler never calls
    /// SetActive(false).
    /// </summary>
    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Yes Sprite":
                switch (m_PopupType)
                {
                    case UiYesNoPopupType.SoldierBuy:
                        SingleTon<PlayerMgr>.Instance.SoldierBuyGo(m_Obj as SoldierCellData);
                        break;
                    case UiYesNoPopupType.SoldierEnchant:
                        SingleTon<PlayerMgr>.Instance.SoldierEnchant(m_Obj as SoldierCellData);
                        break;
                    case UiYesNoPopupType.ItemCell:
                        SingleTon<PlayerMgr>.Instance.ItemSell(m_Obj as ItemCellData);
                        break;
                    case UiYesNoPopupType.BoxBuy:
                        // SetGoods returns false when the Carat deduction does not happen, and
                        // then no box is granted. The popup closes either way.
                        bool bBoxBuy = SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Minus, 190);
                        if (bBoxBuy == true)
                        {
                            // Builds a box for DB id 101 that is already successful and open, with
                            // its end time set to now, and hands it straight to RewardBox.
                            DBBox DBitem = SingleTon<DBMgr>.Instance.Get<DBBox>(101);
                            BoxCellData boxCellData = new BoxCellData(DBitem);
                            boxCellData.Success = true;
                            boxCellData.Open = true;
                            boxCellData.EndTime = DateTime.Now;
                            boxCellData.Explan = false;

                            SingleTon<PlayerMgr>.Instance.RewardBox(boxCellData, true, true);
                        }

                        SetActive(false);

                        break;
                    case UiYesNoPopupType.PayGoldBuy:
                        bool bPayGold = SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Minus, 100);
                        if (bPayGold == true)
                        {
                            // The gold reward is twenty times AllQuestGold. For example, an
                            // AllQuestGold of 500 pays out 10,000 gold.
                            BigInteger PayGold = SingleTon<PlayerMgr>.Instance.AllQuestGold * 20;
                            Debug.Log("Pay : " + Util.ParseString(PayGold));
                            SingleTon<PlayerMgr>.Instance.SetGold(GoodsType.Gold, SpendType.Plus, PayGold);
                            UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000098));
                        }

                        SetActive(false);

                        break;
                    case UiYesNoPopupType.PayX3Buy:
                        bool bPayExpGold = SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Minus, 100);
                        if (bPayExpGold == true)
                        {
                            SingleTon<PlayerMgr>.Instance.RewardTime(3);
                        }

                        SetActive(false);

                        break;
                    case UiYesNoPopupType.SoldierSell:
                        SingleTon<PlayerMgr>.Instance.SoldierSell(m_Obj as SoldierCellData);
                        break;
                    case UiYesNoPopupType.CloudSave:
                        // Saving is refused, with a message, while TutorialCompare(128) returns
                        // false. The early return skips the cloud save.
                        if (SingleTon<PlayerMgr>.Instance.TutorialCompare(128) == false)
                        {
                            UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000823));
                            SetActive(false);
                            return;
                        }

                        SingleTon<GPGSMgr>.Instance.SaveToCloud();
                        SetActive(false);

                        break;
                    case UiYesNoPopupType.CloudLoad:
                        SingleTon<GPGSMgr>.Instance.LoadFromCloud();
                        SetActive(false);

                        break;
                    case UiYesNoPopupType.RemoveBox:
                        SingleTon<PlayerMgr>.Instance.RemoveBox(m_Obj as BoxCellData);
                        SetActive(false);

                        break;

                    case UiYesNoPopupType.RefreshSoldierList:
                        // Spends 5 Carat first. The soldier buy popup reopens with a confirmation
                        // message only if SoldierBuyListChange then reports a change.
                        bool bRefreshSoldierList = SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Minus, 5);
                        if (bRefreshSoldierList == true)
                        {
                            bool SoldierBuyChange = SingleTon<PlayerMgr>.Instance.SoldierBuyListChange(false);
                            if (SoldierBuyChange == true)
                            {
                                UnitySingleTon<UIMgr>.Instance.SoldierBuyPopup.SetActive(true, true);
                                UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000149));
                            }

                        }
                        SetActive(false);

                        break;

                    case UiYesNoPopupType.Review:
                        string RateURL = "https://play.google.com/store/apps/details?id=com.example.game&hl=ko";
                        Application.OpenURL(RateURL);
                        SetActive(false);
                        break;
                    case UiYesNoPopupType.ApplicationQuit:
                        // Hands control to SceneMgr.StartQuit without closing the popup or popping
                        // the UI stack.
                        UnitySingleTon<SceneMgr>.Instance.StartQuit(true);
                        break;
                }

                break;
            case "No Sprite":
                SetActive(false);
                break;
            case "More Game Sprite":
                // Builds the developer-page address with the escaped id and opens it. The popup
                // stays open.
                string strUrl= string.Format("http://play.google.com/store/apps/dev?id={0}", WWW.EscapeURL("0000000000000000000"));
                Application.OpenURL(strUrl);
                break;
        }
    }
}

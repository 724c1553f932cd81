/*
 * Soldier shop popup: lists the soldiers in PlayerMgr.SoldierBuy as cards, shows the player's
 * Carat and Honor, counts down to the automatic list change, and lets the player buy, inspect or
 * refresh. Initialize builds one SoldierBuyObject per "Soldier Buy Object" child and must run
 * before SetActive, Update or OnLanguage. SetActive(true) opens the panel, pushes it on
 * UIActiveStack and staggers each card's fade-in, while SetActive(false) pops the stack and
 * closes. Card clicks pass the card's SoldierCellData to the yes/no popup or the soldier status
 * view, and a refresh re-enters SetActive with Refresh true.
 */
using UnityEngine;
using System.Collections.Generic;


public class UISoldierBuyPopupPanel : UIBase
{
    /// <summary>
    /// One shop card: the outer Initialize fills in its widgets, its own Initialize hooks clicks,
    /// and SetActive binds a SoldierCellData and plays the card's delayed fade-in.
    /// </summary>
    public class SoldierBuyObject
    {
        public GameObject Obj;

        public UITexture IconTexture;
        public UITexture IconBGTexture;
        public UISprite StarSprite;

        public UISprite BuySprite;
        public UILabel BuyPriceLabel;
        public UISprite BuyGoodsSprite;

        public UISprite NameSprite;
        public UILabel NameLabel;

        public UISprite SoldOutSprite;
        public UISprite CoverSprite;

        /// <summary>
        /// This is the cell shown on the card; it stays null until SetActive(true) binds one, and
        /// it is passed as is to the popups on click.
        /// </summary>
        private SoldierCellData m_CellData;

        public bool Initialize()
        {
            m_CellData = null;
            // Both click handlers switch on the clicked object's name, so these objects must keep
            // the names "Icon Texture" and "Buy Sprite".
            UIEventListener.Get(IconTexture.gameObject).onClick = OnClickSprite;
            UIEventListener.Get(BuySprite.gameObject).onClick = OnClickSprite;
            return true;
        }

        /// <summary>
        /// Only the isActive true path does anything; false leaves the card exactly as it is.
        /// </summary>
        public void SetActive(bool isActive, SoldierCellData celldata = null, float delayedTime = 0f)
        {
            if (isActive)
            {
                m_CellData = celldata;

                // The widgets turn transparent at once so the card stays blank during the delay,
                // and the card data is written only after delayedTime has passed, from the
                // celldata captured by the closure.
                IconTexture.alpha = 0f;
                StarSprite.alpha = 0f;
                BuySprite.alpha = 0f;
                NameSprite.alpha = 0f;
                SoldOutSprite.alpha = 0f;
                CoverSprite.gameObject.SetActive(false);
                LeanTween.delayedCall(delayedTime, () =>
                {
                    IconTexture.selectTextureNum = celldata.DB.Icon;
                    // The background and star bar follow the rank: Rank 3 gives background index
                    // 44 and a fillAmount of 3/6 = 0.5, and Rank 6 fills the bar.
                    IconBGTexture.selectTextureNum = 41 + celldata.DB.Rank;
                    StarSprite.fillAmount = celldata.DB.Rank / 6f;

                    // Only Honor and Carat set a price; for any other GoodsType the goods sprite
                    // and price label keep what they showed before.
                    if (celldata.Type == GoodsType.Honor)
                    {
                        BuyGoodsSprite.spriteName = "Common_Money_Honor";
                        // The bracketed hex prefix is an NGUI color tag, so Honor prices are drawn
                        // in white and Carat prices in blue.
                        BuyPriceLabel.text = "[FFFFFF]" + celldata.DB.BuyHonorPrice;
                    }
                    else if (celldata.Type == GoodsType.Carat)
                    {
                        BuyGoodsSprite.spriteName = "Common_Money_Carat";
                        BuyPriceLabel.text = "[35B5FF]" + celldata.DB.BuyCaratPrice;
                    }

                    // This runs after the price branch, so a sold-out card's price text is
                    // replaced by the DB text and the card is covered.
                    if (celldata.SoldOut)
                    {
                        CoverSprite.gameObject.SetActive(true);
                        SoldOutSprite.gameObject.SetActive(true);
                        BuyPriceLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000043);
                    }
                    else
                    {
                        CoverSprite.gameObject.SetActive(false);
                        SoldOutSprite.gameObject.SetActive(false);
                    }
                    NameLabel.text = celldata.DB.Name;

                    // The five widgets zeroed above fade from 0 to 1 over 0.15 seconds times
                    // NowTimeScale, and the tween runs on the UIMgr object rather than on the
                    // card.
                    System.Action<float> act = (value) =>
                    {
                        IconTexture.alpha = value;
                        StarSprite.alpha = value;
                        BuySprite.alpha = value;
                        NameSprite.alpha = value;
                        SoldOutSprite.alpha = value;
                    };
                    LeanTween.value(UnitySingleTon<UIMgr>.Instance.gameObject, act, 0f, 1f, 0.15f * SingleTon<PlayerMgr>.Instance.NowTimeScale);                    
                });
            }
        }

        private void OnClickSprite(GameObject obj)
        {
            switch (obj.name)
            {
                case "Buy Sprite":
                    // Opens the shared yes/no popup in SoldierBuy mode with this card's cell, so
                    // the purchase itself is handled by that popup.
                    UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000047), m_CellData, UiYesNoPopupType.SoldierBuy);
                    break;
                case "Icon Texture":
                    UnitySingleTon<UIMgr>.Instance.SoldierStatus.SetActive(true, m_CellData);
                    break;
            }
        }
    }
    
    private UIPanel m_ObjectPanel;

    private UILabel m_NameLabel;
    private UISprite m_EscSprite;

    private UILabel m_PlayerCaratLabel;
    private UILabel m_PlayerHonorLabel;

    private UISprite m_RefreshSprite;
    private UILabel m_RefreshLabel;    
    
    private UILabel m_AutoRefreshNameLabel;
    private UILabel m_AutoRefreshTimeLabel;


    private List<SoldierBuyObject> m_SoldierBuyObjects;

    private UILabel m_TitleLabel;

    public override bool Initialize()
    {
        MainPanel = GameObject.Find("Soldier Buy Popup Panel").GetComponent<UIPanel>();
        m_SoldierBuyObjects = new List<SoldierBuyObject>();
        // Every active descendant is walked by name, and the order in which "Soldier Buy Object"
        // children are met sets their index in m_SoldierBuyObjects; SetActive matches that index
        // to PlayerMgr.SoldierBuy.
        foreach (Transform child in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (child.name)
            {
                case "Object Panel":
                    m_ObjectPanel = child.GetComponent<UIPanel>();
                    break;
                case "Title Label":
                    m_TitleLabel = child.GetComponent<UILabel>();
                    break;
                case "Name Label":
                    m_NameLabel = child.GetComponent<UILabel>();
                    break;
                case "Esc Sprite":
                    m_EscSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
                case "Player Carat Label":
                    m_PlayerCaratLabel = child.GetComponent<UILabel>();
                    break;
                case "Player Honor Label":
                    m_PlayerHonorLabel = child.GetComponent<UILabel>();
                    break;
                case "Refresh Sprite":
                    m_RefreshSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
                case "Refresh Label":
                    m_RefreshLabel = child.GetComponent<UILabel>();
                    break;
                case "Auto Refresh Name Label":
                    m_AutoRefreshNameLabel = child.GetComponent<UILabel>();
                    break;
                case "Auto Refresh Time Label":
                    m_AutoRefreshTimeLabel = child.GetComponent<UILabel>();
                    break;
                case "Soldier Buy Object":
                    var soldierbuy = new SoldierBuyObject();
                    soldierbuy.Obj = child.gameObject;
                    // A card's widgets are searched only among that card's own descendants, so
                    // every card can reuse the same child names.
                    foreach (Transform smalls in child.GetComponentsInChildren<Transform>())
                    {
                        if(smalls.name == "Icon Texture")
                        {
                            soldierbuy.IconTexture = smalls.GetComponent<UITexture>();
                        }
                        else if(smalls.name == "Icon BG Texture")
                        {
                            soldierbuy.IconBGTexture = smalls.GetComponent<UITexture>();
                        }
                        else if (smalls.name == "Star Sprite")
                        {
                            soldierbuy.StarSprite = smalls.GetComponent<UISprite>();
                        }
                        else if (smalls.name == "Buy Sprite")
                        {
                            soldierbuy.BuySprite = smalls.GetComponent<UISprite>();
                        }
                        else if (smalls.name == "Buy Price Label")
                        {
                            soldierbuy.BuyPriceLabel = smalls.GetComponent<UILabel>();
                        }
                        else if (smalls.name == "Buy Goods Sprite")
                        {
                            soldierbuy.BuyGoodsSprite = smalls.GetComponent<UISprite>();
                        }
                        else if (smalls.name == "Name Sprite")
                        {
                            soldierbuy.NameSprite = smalls.GetComponent<UISprite>();
                        }
                        else if (smalls.name == "Name Label")
                        {
                            soldierbuy.NameLabel = smalls.GetComponent<UILabel>();
                        }
                        else if(smalls.name == "Cover Sprite")
                        {
                            soldierbuy.CoverSprite = smalls.GetComponent<UISprite>();
                        }
                        else if (smalls.name == "Sold Out Sprite")
                        {
                            soldierbuy.SoldOutSprite = smalls.GetComponent<UISprite>();
                        }
                    }
                    // The card's clicks are hooked only after all its widgets are assigned,
                    // because its Initialize reads IconTexture and BuySprite.
                    soldierbuy.Initialize();
                    m_SoldierBuyObjects.Add(soldierbuy); 
                    break;
            }
        }
        // The panel is hidden after the lookups, since GameObject.Find and the default
        // GetComponentsInChildren skip inactive objects.
        MainPanel.gameObject.SetActive(false);
        IsInitialize = true;
        return IsInitialize;
    }

    /// <summary>
    /// Reapplies the two localized texts; SetActive also sets these same texts on each open.
    /// </summary>
    public override void OnLanguage(object sender, System.EventArgs e)
    {
        m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000161);
        m_AutoRefreshNameLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000127);
    }

    public void Update()
    {
        if (!IsInitialize)
        {
            return;
        }

        // Runs only while the panel is initialized and the panel object itself is active.
        if (!MainPanel.gameObject.activeSelf)
        {
            return;
        }

        // Time left until the automatic list change, computed as SoldierChangeTime minus GameTime.
        var gameTime = SingleTon<PlayerMgr>.Instance.SoldierChangeTime - SingleTon<PlayerMgr>.Instance.GameTime;
        // Once the time has run out, the first frame still shows the price text and writes
        // "00:00:00" to the timer. From the next frame the timer equals zero, so the refresh label
        // switches to the DB text with no price.
        if (gameTime.TotalSeconds < 0)
        {
            var zero = "00:00:00";
            if (m_AutoRefreshTimeLabel.text == zero)
            {
                m_RefreshLabel.text = "  " + SingleTon<DBMgr>.Instance.GetText(1000000127);
            }
            else
            {
                m_RefreshLabel.text = 5.ToString() + "  " + SingleTon<DBMgr>.Instance.GetText(1000000042);
                m_AutoRefreshTimeLabel.text = zero;
            }
        }
        else
        {
            // Adding a char to a string concatenates them, so 7 minutes becomes "07" and 4 min 7 s
            // left reads "00:04:07"; the hour field is always written as 00.
            var minute = gameTime.Minutes < 10 ? '0' + gameTime.Minutes.ToString() : gameTime.Minutes.ToString();
            var second = gameTime.Seconds < 10 ? '0' + gameTime.Seconds.ToString() : gameTime.Seconds.ToString();
            m_AutoRefreshTimeLabel.text = "00:" + minute + ':' + second;

            // While time remains, the refresh label shows the fixed price 5 followed by a DB text.
            m_RefreshLabel.text = 5.ToString() + "  " + SingleTon<DBMgr>.Instance.GetText(1000000042);
        }        
    }

    public void UpdateGoods()
    {
        m_PlayerCaratLabel.text = SingleTon<PlayerMgr>.Instance.Carat.ToString();
        m_PlayerHonorLabel.text = SingleTon<PlayerMgr>.Instance.Honor.ToString();
    }

    /// <summary>
    /// Refresh true is the re-entry path after a refresh: it skips activation, the tutorial step,
    /// the open tween and the stack push, and only updates goods and replays the cards.
    /// </summary>
    public bool SetActive(bool isActive, bool Refresh = false)
    {
        if (isActive)
        {
            m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000161);
            m_AutoRefreshNameLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000127);

            if (!Refresh)
            {
                MainPanel.gameObject.SetActive(isActive);

                // When TutorialCompare(128) returns false, opening the shop advances the tutorial
                // with Tuto_8.
                if (!SingleTon<PlayerMgr>.Instance.TutorialCompare(128))
                {
                    SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_8);
                }

                m_ObjectPanel.transform.localScale = Vector3.zero;
                LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

                // Each open pushes this panel once and SetActive(false) pops once, so opens and
                // closes must stay paired.
                SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
            }

            UpdateGoods();

            // Card delays are staggered: with NowTimeScale 1 and three cells the delays are 0.30,
            // 0.45 and 0.60 seconds, and each is followed by its own 0.15 s fade.
            float total = 0.15f * SingleTon<PlayerMgr>.Instance.NowTimeScale;
            // The loop indexes m_SoldierBuyObjects with SoldierBuy's indices, so SoldierBuy must
            // not hold more entries than there are card objects; any extra card objects are left
            // untouched.
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.SoldierBuy.Count; i++)
            {
                // Each entry must be a SoldierCellData, because the card reads celldata.DB inside
                // its delayed closure.
                var cell = SingleTon<PlayerMgr>.Instance.SoldierBuy[i] as SoldierCellData;
                total += 0.15f * SingleTon<PlayerMgr>.Instance.NowTimeScale;
                m_SoldierBuyObjects[i].SetActive(true, cell, total);
            }
        }
        else
        {
            // Pops without checking what is on top, relying on the push made when this panel was
            // opened.
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();
        }
        return true;
    }
    
    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Esc Sprite":
                SetActive(false);                           
                break;
            case "Refresh Sprite":
                {
                    // Uses the same remaining-time span as Update; while it is positive,
                    // refreshing needs confirmation through the yes/no popup in RefreshSoldierList
                    // mode.
                    var gameTime = SingleTon<PlayerMgr>.Instance.SoldierChangeTime - SingleTon<PlayerMgr>.Instance.GameTime;
                    if (gameTime.TotalSeconds > 0)
                    {
                        UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000019), null, UiYesNoPopupType.RefreshSoldierList);
                    }
                    else
                    {
                        // After the timer has run out the list changes right away, and the cards
                        // are redrawn through the Refresh path only when SoldierBuyListChange
                        // reports success.
                        var result = SingleTon<PlayerMgr>.Instance.SoldierBuyListChange(true);
                        if (result)
                        {
                            SetActive(true, true);
                        }
                    }
                }
                break;
        }
    }
}

/*
 * Drives the box inventory popup and the box-opening reward sequence. Initialize binds child
 * widgets by GameObject name and hides both panels. SetActive shows the list, fills it from
 * PlayerMgr.Box and pushes this UI on the UI stack. BoxRewardAction is a state machine: Start
 * shows the closed box, a background tap (or the back button through IsBackButtonAct) opens it,
 * and the honor, carat and item reveals follow in turn, each crediting the player when its scale
 * tween completes. TapLabelEvent loops the tap hint while the box waits, and the Get button ends
 * the sequence through End.
 */
using System.Linq;
using UnityEngine;

public class UIBox : UIBase
{
    #region Component Value
    private GUITestScrollView m_ScrollView;
    private UILabel m_TitleLabel;

    private UIPanel m_BoxRewardPanel;
    private UISprite m_BoxRewardBGSprite;
    private UISprite m_BoxSprite;
    private TweenAlpha m_BoxSpriteAlpha;
    private UISprite m_LightSprite;
    private UISprite m_CircleSprite;
    private UILabel m_TapLeftLabel;
    private TweenAlpha m_TapLeftAlpha;
    private UISprite m_GoodsSprite;
    private UILabel m_RewardLabel;
    private UISprite m_GetSprite;
    private UILabel m_GetLabel;
    private UITexture m_IconTexture;
    private GameObject m_RewardObject;
    #endregion

    #region Variable
    
    /// <summary>
    /// Current step of the reward sequence; None means no sequence is running, which
    /// IsBackButtonAct checks before it acts.
    /// </summary>
    private UIBoxRewardState m_BoxRewardState;
    /// <summary>
    /// Phase of the blinking tap hint, advanced by TapLabelEvent each time the hint's alpha tween
    /// finishes.
    /// </summary>
    private UIBoxRewardTapState m_BoxRewardTapState;

    public BoxDropComponent BoxDrop;

    /// <summary>
    /// Set only when a SingleCarat reveal finishes its tween, and cleared when the Get button uses
    /// it to show one interstitial ad.
    /// </summary>
    private bool IsShowInterstitial;
    #endregion

    #region Class
    private UIPanel m_ObjectPanel;

    /// <summary>
    /// Immutable description of one box's contents; a zero Carat or ItemIndex makes the sequence
    /// skip that reveal, while Honor is always revealed.
    /// </summary>
    public class RewardInfo
    {
        public RewardInfo(int boxindex, int honor, int carat, int itemindex)
        {
            BoxIndex = boxindex;
            Honor = honor;
            Carat = carat;
            ItemIndex = itemindex;
        }

        public int BoxIndex { get; private set; }
        public int Honor { get; private set; }
        public int Carat { get; private set; }
        public int ItemIndex { get; private set; }
    }

    private RewardInfo m_RewardInfo;
    #endregion

    #region Initialize
    public override bool Initialize()
    {
        // Looks up both panels by scene name and walks every descendant Transform, the panel
        // itself included, matching exact object names; a renamed object leaves its field null.
        MainPanel = GameObject.Find("Box Panel").GetComponent<UIPanel>();

        var children = MainPanel.GetComponentsInChildren<Transform>();
        using (var enumerator = children.AsEnumerable().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var go = enumerator.Current;
                switch (go.name)
                {
                    case "Object Panel":
                        m_ObjectPanel = go.gameObject.GetComponent<UIPanel>();
                        break;
                    case "Scroll View":
                        m_ScrollView = go.GetComponent<GUITestScrollView>();
                        break;
                    case "Title Label":
                        m_TitleLabel = go.GetComponent<UILabel>();
                        break;
                    case "Esc Sprite":
                        // The Esc button, the reward background and the Get button all share
                        // OnClickSprite, which dispatches on the clicked object's name.
                        UIEventListener.Get(go.gameObject).onClick = OnClickSprite;
                        break;
                }
            }
        }

        BoxDrop = GameObject.Find("Box Drop Sprite").GetComponent<BoxDropComponent>();

        m_BoxRewardPanel = GameObject.Find("Box Reward Panel").GetComponent<UIPanel>();

        var BoxRewardChildren = m_BoxRewardPanel.GetComponentsInChildren<Transform>();
        using (var enumerator = BoxRewardChildren.AsEnumerable().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var go = enumerator.Current;
                switch (go.name)
                {
                    case "Box Reward BG Sprite":
                        m_BoxRewardBGSprite = go.GetComponent<UISprite>();
                        UIEventListener.Get(go.gameObject).onClick = OnClickSprite;
                        break;
                    case "Box Sprite":
                        m_BoxSprite = go.GetComponent<UISprite>();
                        m_BoxSpriteAlpha = go.GetComponent<TweenAlpha>();
                        // Kept disabled so the box fade plays only once TapClick enables it.
                        m_BoxSpriteAlpha.enabled = false;
                        break;
                    case "Light Sprite":
                        m_LightSprite = go.GetComponent<UISprite>();
                        break;
                    case "Circle Sprite":
                        m_CircleSprite = go.GetComponent<UISprite>();
                        break;
                    case "Tap Left Label":
                        m_TapLeftLabel = go.GetComponent<UILabel>();
                        m_TapLeftAlpha = go.GetComponent<TweenAlpha>();
                        m_TapLeftAlpha.method = UITweener.Method.EaseOut;
                        // Each time the hint finishes a fade, TapLabelEvent sets up the next fade
                        // and replays it, so the hint keeps blinking.
                        m_TapLeftAlpha.AddOnFinished(TapLabelEvent);
                        break;
                    case "Goods Sprite":
                        m_GoodsSprite = go.GetComponent<UISprite>();
                        break;
                    case "Reward Label":
                        m_RewardLabel = go.GetComponent<UILabel>();
                        break;
                    case "Get Sprite":
                        m_GetSprite = go.GetComponent<UISprite>();
                        UIEventListener.Get(go.gameObject).onClick = OnClickSprite;
                        break;
                    case "Get Label":
                        m_GetLabel = go.GetComponent<UILabel>();
                        break;
                    case "Icon Texture":
                        m_IconTexture = go.GetComponent<UITexture>();
                        break;
                    case "Reward Object":
                        m_RewardObject = go.gameObject;
                        break;
                }
            }
        }

        m_BoxRewardState = UIBoxRewardState.None;
        m_BoxRewardTapState = UIBoxRewardTapState.None;

        // Both panels start hidden; SetActive and BoxRewardAction show them on demand.
        m_BoxRewardPanel.gameObject.SetActive(false);

        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;
        return IsInitialize;
    }
    #endregion

    #region Language
    public override void OnLanguage(object sender, System.EventArgs e)
    {
    }
    #endregion

    #region Func
    /// <summary>
    /// Showing refills the list, pops the object panel in from zero scale over 0.3 seconds times
    /// PlayerMgr.NowTimeScale, and pushes this UI on UIActiveStack. Hiding pops the stack's top
    /// entry, so it expects this UI to be the latest one pushed.
    /// </summary>
    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            MainPanel.gameObject.SetActive(isActive);
            ScrollSetting();

            this.m_ObjectPanel.transform.localScale = Vector3.zero;
            LeanTween.scale(this.m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();
        }
    }

    private void SlotUpdate()
    {
        // Shows one less than the number of Box entries against a fixed 30; for example, 5 entries
        // produce " : 4/30" after the localized title. The char '/' is appended as text because
        // the left operand is already a string.
        var count = SingleTon<PlayerMgr>.Instance.Box.Count() - 1;
        m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000076) + 
                            " : " + 
                            count + 
                            '/' + 
                            30;
    }

    public void ScrollSetting()
    {
        // Can be called before Initialize; it then does nothing because the widgets are not bound
        // yet.
        if (IsInitialize == false)
            return;

        m_ScrollView.RemoveAll();

        foreach (IReuseCellData var in SingleTon<PlayerMgr>.Instance.Box)
        {
            // Entries that are not BoxCellData become null under "as" and are skipped, so only box
            // cells reach the scroll view, while SlotUpdate still counts every entry.
            var cellData = var as BoxCellData;
            if (cellData == null) 
                continue;

            m_ScrollView.Add(cellData);
        }

        SlotUpdate();
    }

    #region back button 
    /// <summary>
    /// The getter has side effects: when it returns true it has already advanced the reward
    /// sequence, so a true result means the back press was consumed.
    /// </summary>
    public bool IsBackButtonAct
    {
        get
        {
            if (m_BoxRewardPanel.gameObject.activeSelf == false)
                return false;

            if (m_BoxRewardState == UIBoxRewardState.None)
                return false;

            // A visible Get button means the last reveal is done, so back acts like pressing Get,
            // except that it skips the interstitial check in OnClickSprite.
            if (m_GetSprite.gameObject.activeSelf)
            {
                BoxRewardAction(UIBoxRewardState.End);
                return true;
            }

            // While the box is closed or between reveals, back acts like tapping the background.
            // It returns true even when TapClick ignores the tap because a tween is running, and
            // it returns false during a RewardItem pop-in.
            if (m_BoxRewardState == UIBoxRewardState.Start ||
                m_BoxRewardState == UIBoxRewardState.RewardHonor ||
                m_BoxRewardState == UIBoxRewardState.RewardCarat)
            {
                BoxRewardAction(UIBoxRewardState.TapClick);
                return true;
            }

            return false;
        }
    }
    #endregion

    #region Box Reward
    /// <summary>
    /// Single entry point for every reward step. Each case sets its own widgets, and the next step
    /// of the chained reveals comes from a tween callback or a later TapClick. Only Start,
    /// SingleCarat and SingleHonor read info, and they dereference it, so those calls need a
    /// non-null info; the other states use the RewardInfo stored by Start.
    /// </summary>
    public void BoxRewardAction(UIBoxRewardState state, RewardInfo info = null)
    {
        m_GetLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000016);
        switch (state)
        {
            case UIBoxRewardState.Start:
                m_BoxRewardState = state;
                m_RewardInfo = info;

                m_BoxRewardPanel.gameObject.SetActive(true);

                m_TapLeftLabel.gameObject.SetActive(true);
                m_BoxSprite.gameObject.SetActive(true);

                var boxnumber = info.BoxIndex;
                // Index 101 shows the "box_4" sprite for the closed box.
                if (boxnumber == 101)
                    boxnumber = 4;

                m_BoxSprite.spriteName = "box_" + boxnumber;
                m_BoxSprite.alpha = 1.0f;

                // Hides everything left over from a previous sequence so only the closed box and
                // the tap hint are visible.
                m_CircleSprite.gameObject.SetActive(false);
                m_LightSprite.gameObject.SetActive(false);
                m_GetSprite.gameObject.SetActive(false);
                m_GoodsSprite.gameObject.SetActive(false);
                m_RewardLabel.gameObject.SetActive(false);
                m_IconTexture.gameObject.SetActive(false);

                // Starts the hint with a 0.3 second fade-in; LeftStart tells TapLabelEvent that
                // the next finish ends this first fade-in.
                m_TapLeftAlpha.from = 0.0f;
                m_TapLeftAlpha.to = 1.0f;
                m_TapLeftAlpha.duration = 0.3f;
                m_TapLeftAlpha.ResetToBeginning();
                m_TapLeftAlpha.PlayForward();

                m_BoxRewardTapState = UIBoxRewardTapState.LeftStart;
                break;
            case UIBoxRewardState.TapClick:
                // Taps are ignored while the opening circle or a reward pop-in is animating, so a
                // quick double tap cannot skip a reveal before its tween credits the player.
                if (LeanTween.isTweening(m_CircleSprite.gameObject))
                    return;

                if (LeanTween.isTweening(m_RewardObject))
                    return;

                // After honor, the next tap shows carat if there is any, or else the item if there
                // is one; with neither, the tap does nothing and the Get button closes the
                // sequence.
                if (m_BoxRewardState == UIBoxRewardState.RewardHonor)
                {
                    if (m_RewardInfo.Carat != 0)
                        BoxRewardAction(UIBoxRewardState.RewardCarat);

                    else if (m_RewardInfo.ItemIndex != 0)
                        BoxRewardAction(UIBoxRewardState.RewardItem);

                    return;
                }

                if (m_BoxRewardState == UIBoxRewardState.RewardCarat)
                {
                    if (m_RewardInfo.ItemIndex != 0)
                        BoxRewardAction(UIBoxRewardState.RewardItem);

                    return;
                }

                // Only a closed box (Start) goes on to open; End, RewardItem and the Single states
                // ignore taps.
                if (m_BoxRewardState != UIBoxRewardState.Start)
                    return;

                m_TapLeftLabel.gameObject.SetActive(false);
                // Setting None stops the hint's phase cycle from advancing.
                m_BoxRewardTapState = UIBoxRewardTapState.None;
                m_CircleSprite.gameObject.SetActive(true);
                m_CircleSprite.transform.localScale = Vector3.zero;

                var wAnimTime = 1.0f;
                m_BoxSpriteAlpha.ResetToBeginning();
                m_BoxSpriteAlpha.enabled = true;
                // Uses the stored BoxIndex unchanged, so index 3 gives "box_3_open".
                m_BoxSprite.spriteName = "box_" + m_RewardInfo.BoxIndex + "_open";

                // The circle grows from 0 to 10 times its size over 1 second times NowTimeScale.
                // m_BoxRewardState stays Start meanwhile, and the isTweening guard above blocks
                // repeat opens until the callback starts the honor reveal.
                LeanTween.scale(m_CircleSprite.gameObject, 
                    new Vector3(10, 10, 10), 
                    wAnimTime * SingleTon<PlayerMgr>.Instance.NowTimeScale)
                    .setEase(LeanTweenType.linear)
                    .setOnComplete(() =>
                    {
                        this.BoxRewardAction(UIBoxRewardState.RewardHonor);
                    });
                break;
            case UIBoxRewardState.RewardHonor:
                // Honor is always revealed, even when the amount is zero.
                m_BoxRewardState = state;

                m_LightSprite.gameObject.SetActive(true);
                m_GoodsSprite.gameObject.SetActive(true);
                m_RewardLabel.gameObject.SetActive(true);

                m_GoodsSprite.spriteName = "Common_Money_Honor";
                m_RewardLabel.text = m_RewardInfo.Honor.ToString();
                m_RewardObject.transform.localScale = Vector3.zero;
                LeanTween.scale(m_RewardObject.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBack)
                    .setOnComplete(() =>
                    {
                        // Goods are credited only when the pop-in completes, so each reveal pays
                        // out once per tween.
                        SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Honor, SpendType.Plus, m_RewardInfo.Honor);

                        // The Get button appears only on the last reveal; otherwise the player
                        // must tap again to continue.
                        if (m_RewardInfo.Carat == 0 &&
                            m_RewardInfo.ItemIndex == 0)
                        {
                            m_GetSprite.gameObject.SetActive(true);
                        }
                    });
                break;
            case UIBoxRewardState.RewardCarat:
                m_BoxRewardState = state;

                // Reuses the goods sprite and label already shown by RewardHonor, swapping the
                // icon and the amount.
                m_GoodsSprite.spriteName = "Common_Money_Carat";
                m_RewardLabel.text = m_RewardInfo.Carat.ToString();
                m_RewardObject.transform.localScale = Vector3.zero;
                LeanTween.scale(m_RewardObject.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBack)
                    .setOnComplete(() =>
                    {
                        SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, m_RewardInfo.Carat);

                        if (m_RewardInfo.ItemIndex == 0)
                        {
                            m_GetSprite.gameObject.SetActive(true);
                        }
                    });
                break;
            case UIBoxRewardState.RewardItem:
                m_BoxRewardState = state;
                // Item rewards replace the goods icon with the item's texture and show a star plus
                // rank and name; for example, rank 3 gives "★3 " followed by the name.
                var item = SingleTon<DBMgr>.Instance.Get<DBItem>(m_RewardInfo.ItemIndex);

                m_GoodsSprite.gameObject.SetActive(false);
                m_IconTexture.gameObject.SetActive(true);

                m_IconTexture.selectTextureNum = item.Icon;
                m_RewardLabel.text = "★" + item.Rank + " " + item.Name;
                m_RewardObject.transform.localScale = Vector3.zero;
                LeanTween.scale(m_RewardObject.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBack)
                    .setOnComplete(() =>
                {
                    // An item is always the last reveal, so Get is shown unconditionally after the
                    // equip is added.
                    SingleTon<PlayerMgr>.Instance.AddEquip(item.Index);
                    m_GetSprite.gameObject.SetActive(true);
                });
                break;
            case UIBoxRewardState.End:
                // Clears the stored info and restores the box alpha that the opening fade changed,
                // then hides the panel.
                m_BoxRewardState = UIBoxRewardState.None;
                m_RewardInfo = null;
                m_BoxSprite.alpha = 1.0f;

                m_BoxRewardPanel.gameObject.SetActive(false);
                break;
            // Shows a lone carat amount without a box. Get is visible from the start, and
            // m_RewardInfo is not touched. This branch only displays the amount and does not call
            // SetGoods.
            case UIBoxRewardState.SingleCarat:
                m_BoxRewardPanel.gameObject.SetActive(true);

                m_GoodsSprite.gameObject.SetActive(true);
                m_GetSprite.gameObject.SetActive(true);
                m_IconTexture.gameObject.SetActive(false);

                m_BoxSprite.gameObject.SetActive(false);
                m_CircleSprite.gameObject.SetActive(false);
                m_TapLeftLabel.gameObject.SetActive(false);

                m_BoxRewardState = state;
                m_GoodsSprite.spriteName = "Common_Money_Carat";
                m_RewardLabel.text = info.Carat.ToString();
                m_RewardObject.transform.localScale = Vector3.zero;
                LeanTween.scale(m_RewardObject.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBack)
                    .setOnComplete(() => {
                        // Arms the interstitial for the next Get click; only this branch sets the
                        // flag.
                        IsShowInterstitial = true;
                        m_GetSprite.gameObject.SetActive(true);
                    });

                break;
            // Same flow as SingleCarat with the honor icon and amount, but it never arms the
            // interstitial and does not call SetGoods.
            case UIBoxRewardState.SingleHonor:
                m_BoxRewardPanel.gameObject.SetActive(true);

                m_GoodsSprite.gameObject.SetActive(true);
                m_GetSprite.gameObject.SetActive(true);
                m_IconTexture.gameObject.SetActive(false);

                m_BoxSprite.gameObject.SetActive(false);
                m_CircleSprite.gameObject.SetActive(false);
                m_TapLeftLabel.gameObject.SetActive(false);

                m_BoxRewardState = state;
                m_GoodsSprite.spriteName = "Common_Money_Honor";
                m_RewardLabel.text = info.Honor.ToString();
                m_RewardObject.transform.localScale = Vector3.zero;
                LeanTween.scale(m_RewardObject.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBack)
                    .setOnComplete(() => {
                        m_GetSprite.gameObject.SetActive(true);
                    });

                break;
        }
    }
    /// <summary>
    /// Runs each time the hint's alpha tween finishes and cycles four phases: fade out on the left;
    /// jump to x = 130, tilted -20 degrees, and fade in; fade out on the right; jump back to x =
    /// -130, tilted 20 degrees, and fade in. Each fade lasts 0.3 seconds, so one full left-right
    /// cycle takes 1.2 seconds.
    /// </summary>
    private void TapLabelEvent()
    {
        switch (m_BoxRewardTapState)
        {
            case UIBoxRewardTapState.LeftStart:
                m_TapLeftAlpha.from = 1.0f;
                m_TapLeftAlpha.to = 0.0f;
                m_TapLeftAlpha.duration = 0.3f;
                m_BoxRewardTapState = UIBoxRewardTapState.LeftEnd;
                break;
            case UIBoxRewardTapState.LeftEnd:
                m_TapLeftAlpha.from = 0.0f;
                m_TapLeftAlpha.to = 1.0f;
                m_TapLeftAlpha.duration = 0.3f;
                m_BoxRewardTapState = UIBoxRewardTapState.RightStart;
                // Keeps the current y and moves only horizontally, mirroring the position and tilt
                // that RightEnd sets.
                m_TapLeftLabel.gameObject.transform.localPosition = new Vector3(130, 
                                                                                m_TapLeftLabel.gameObject.transform.localPosition.y, 
                                                                                0);
                m_TapLeftLabel.gameObject.transform.localEulerAngles = new Vector3(0, 0, -20);

                break;
            case UIBoxRewardTapState.RightStart:
                m_TapLeftAlpha.from = 1.0f;
                m_TapLeftAlpha.to = 0.0f;
                m_TapLeftAlpha.duration = 0.3f;
                m_BoxRewardTapState = UIBoxRewardTapState.RightEnd;
                break;
            case UIBoxRewardTapState.RightEnd:
                m_TapLeftAlpha.from = 0.0f;
                m_TapLeftAlpha.to = 1.0f;
                m_TapLeftAlpha.duration = 0.3f;
                m_BoxRewardTapState = UIBoxRewardTapState.LeftStart;
                m_TapLeftLabel.gameObject.transform.localPosition = new Vector3(-130,
                                                                                m_TapLeftLabel.gameObject.transform.localPosition.y,
                                                                                0);
                m_TapLeftLabel.gameObject.transform.localEulerAngles = new Vector3(0, 0, 20);
                break;
        }

        // Replays the tween with whichever from/to values the switch just set, and the tween calls
        // this method again when it finishes.
        m_TapLeftAlpha.ResetToBeginning();
        m_TapLeftAlpha.PlayForward();
    }
    #endregion

    public void Update()
    {
        if (IsInitialize == false)
            return;

        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Box.Count; ++i)
        {
            var cellData = SingleTon<PlayerMgr>.Instance.Box[i] as BoxCellData;
            if (cellData == null) 
                continue;

            if (cellData.Open == false)
                continue;

            if (cellData.Success)
                continue;
        }
    }
    #endregion

    #region Event
    /// <summary>
    /// Dispatches by the clicked object's name, so the names here must match the ones bound in
    /// Initialize.
    /// </summary>
    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Box Reward BG Sprite":
                BoxRewardAction(UIBoxRewardState.TapClick);
                break;
            case "Get Sprite":
                // The flag is cleared after one ad, so later Get clicks close the panel without
                // showing another.
                if (IsShowInterstitial)
                {
                    UnitySingleTon<AdInterstitialHelper>.Instance.ShowInterstitial();
                    IsShowInterstitial = false;
                }
                BoxRewardAction(UIBoxRewardState.End);
                break;
            case "Item Sprite":
                UnitySingleTon<UIMgr>.Instance.Item.SetActive(true);
                break;
            case "Esc Sprite":
                SetActive(false);
                break;
        }
    }
    #endregion
}

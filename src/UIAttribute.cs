/*
 * Shows the attribute panel with carat and honor labels and a list of every AttributeCellData the
 * player has. Initialize binds the named children under "Attribute Panel" once and then hides it.
 * SetActive(true) tweens the panel in, writes both goods labels, rebuilds the list, clears
 * IsUpgrade and pushes the panel onto UIActiveMgr's stack. SetActive(false) pops the stack and
 * closes the panel, then opens the Soldier panel if IsUpgrade was set while this panel was open.
 * UpdateGoods either writes a value at once or counts a label from one value to another.
 */
using UnityEngine;

public class UIAttribute : UIBase
{
    #region Bind member variables

    // Object group
    UIPanel m_ObjectPanel;
    GUITestScrollView m_ScrollView;
    UILabel m_PlayerCaratLabel;
    UILabel m_PlayerHonorLabel;
    UILabel m_TitleLabel;

    #endregion Bind member variable

    /// <summary>
    /// This is reset to false on every open, so it must be set to true after opening and before
    /// closing for the Soldier panel to open.
    /// </summary>
    public bool IsUpgrade;

    public override bool Initialize()
    {
        #region Bind objects

        // Find only sees active objects, so Initialize must run before the panel is hidden below.
        MainPanel = GameObject.Find("Attribute Panel").GetComponent<UIPanel>();
        Transform[] transformKeys = MainPanel.GetComponentsInChildren<Transform>();

        for (int i = 0; i < transformKeys.Length; i += 1)
        {
            Transform trans = transformKeys[i];
            switch (trans.name)
            {
                case "Object Panel":
                    m_ObjectPanel = trans.gameObject.GetComponent<UIPanel>();
                    break;
                case "Scroll View":
                    m_ScrollView = trans.GetComponent<GUITestScrollView>();
                    break;
                case "Player Carat Label":
                    m_PlayerCaratLabel = trans.GetComponent<UILabel>();
                    break;
                case "Player Honor Label":
                    m_PlayerHonorLabel = trans.GetComponent<UILabel>();
                    break;
                case "Esc Sprite":
                    UIEventListener.Get(trans.gameObject).onClick = OnClick;
                    break;
                case "Title Label":
                    m_TitleLabel = trans.GetComponent<UILabel>();
                    break;
            }
        }
        #endregion Bind objects

        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;
        return IsInitialize;
    }

    public override void OnLanguage(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Execute writes before at once and ignores after. Tween counts from before to after, so
    /// leaving after at its default of 0 counts down to zero. Goods other than Carat and Honor
    /// change nothing.
    /// </summary>
    public void UpdateGoods(UIGoodsText type, GoodsType goods, int before, int after = 0)
    {
        switch (type)
        {
            case UIGoodsText.Execute:
                if (goods == GoodsType.Carat)
                    m_PlayerCaratLabel.text = before.ToString();
                else if (goods == GoodsType.Honor)
                    m_PlayerHonorLabel.text = before.ToString();
                break;
            case UIGoodsText.Tween:
                // The tweened float is truncated, so the label shows whole numbers; for example, a
                // tween from 100 to 250 that passes 174.6 shows 174.
                System.Action<float> callCarat = (float value) =>
                {
                    int val = (int)value;
                    m_PlayerCaratLabel.text = val.ToString();
                };

                System.Action<float> callHonor = (float value) =>
                {
                    int val = (int)value;
                    m_PlayerHonorLabel.text = val.ToString();
                };

                // The tween runs on UIMgr's game object rather than on this panel and lasts 0.3
                // seconds times NowTimeScale.
                if (goods == GoodsType.Carat)
                    LeanTween.value(UnitySingleTon<UIMgr>.Instance.gameObject, callCarat, before, after, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale);
                else if (goods == GoodsType.Honor)
                    LeanTween.value(UnitySingleTon<UIMgr>.Instance.gameObject, callHonor, before, after, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale);
                break;
            default:
                break;
        }
    }

    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            MainPanel.gameObject.SetActive(isActive);

            // Back2Idle Tween Animation
            m_ObjectPanel.transform.localScale = Vector3.zero;
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

            // Refresh
            UpdateGoods(UIGoodsText.Execute, GoodsType.Carat, SingleTon<PlayerMgr>.Instance.Carat, 0);
            UpdateGoods(UIGoodsText.Execute, GoodsType.Honor, SingleTon<PlayerMgr>.Instance.Honor, 0);
            ScrollSetting();

            IsUpgrade = false;

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            // This pops the top entry, whatever it is, so this panel must be the one pushed last.
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();

            // This is checked after Close, so the Soldier panel opens once this one is hidden.
            if (IsUpgrade)
            {
                UnitySingleTon<UIMgr>.Instance.Soldier.SetActive(SoldierScrollType.Soldier);
            }
        }
    }

    void OnClick(GameObject obj)
    {
        switch (obj.name)
        {
            // Esc Group
            case "Esc Sprite":
                SetActive(false);
                break;
            default:
                break;
        }
    }

    public void ScrollSetting()
    {
        if (IsInitialize == false)
            return;

        m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000154);
        m_ScrollView.RemoveAll();

        // No filter applies beyond the type check, unlike the achievement list; a null or wrongly
        // typed entry is skipped.
        foreach (var item in SingleTon<PlayerMgr>.Instance.Attribute)
        {
            AttributeCellData celldata = item as AttributeCellData;

            if (celldata == null)
                continue;

            m_ScrollView.Add(celldata);
        }
    }

    public void ScrollRefresh()
    {
        // This updates the cells already in the list, rather than rebuilding them with RemoveAll
        // and Add as ScrollSetting does.
        m_ScrollView.UpdateCellProgress("Refresh");
    }
}

/*
 * A reusable scroll-view cell that shows one shop entry, picked by the Num of its ShopCellData.
 * Awake binds the labels and sprites by child name and hooks the button. UpdateData stores the
 * data, and Refresh fills the fixed text and icons for that Num. Update then rewrites the
 * countdown and status labels every frame for entries 1, 3 and 4, but only while UIMgr is on the
 * Shop contents. A click on the button hands the stored entry to PlayerMgr.ShopBuy, and
 * ShopCellData carries the entry's number, display strings, tab, price currency and amount, and a
 * scroll index.
 */
using UnityEngine;

/// <summary>
/// 상점 셀
/// </summary>
public class ShopCell : UIReuseScrollViewCell
{
    /// <summary>
    /// Each widget field stays null when no child has the matching name, and Refresh and Update use
    /// these fields without checking them.
    /// </summary>
    UILabel m_ShopItemLabel;
    UILabel m_ShopItemSubLabel;
    UISprite m_IconSprite;
    UISprite m_ButtonSprite;
    UISprite m_ButtonInSprite;
    UILabel m_ButtonLabel;

    /// <summary>
    /// Null until UpdateData receives a ShopCellData, and Update checks it so the cell does nothing
    /// before it has data.
    /// </summary>
    ShopCellData m_CellData;

    public void Awake()
    {
        // With the default arguments, GetComponentsInChildren returns this object's own Transform
        // plus its active descendants, so a child that is inactive during Awake is never bound.
        Transform[] Children = GetComponentsInChildren<Transform>();

        foreach (Transform child in Children)
        {
            // Matching is by exact GameObject name, so if two descendants share a name, the one
            // returned later overwrites the earlier.
            switch (child.name)
            {
                case "Shop Item Label":
                    m_ShopItemLabel = child.GetComponent<UILabel>();
                    break;

                case "Shop Item Sub Label":
                    m_ShopItemSubLabel = child.GetComponent<UILabel>();
                    break;

                case "Icon Sprite":
                    m_IconSprite = child.GetComponent<UISprite>();
                    break;

                case "Button Sprite":
                    m_ButtonSprite = child.GetComponent<UISprite>();
                    // Only this child gets a click handler, and OnClickSprite dispatches on this
                    // same name, so renaming it in the prefab breaks both the binding and the
                    // purchase.
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;

                case "Button In Sprite":
                    m_ButtonInSprite = child.GetComponent<UISprite>();
                    break;

                case "Button Label":
                    m_ButtonLabel = child.GetComponent<UILabel>();
                    break;
            }

        }
        m_CellData = null;
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        // The as cast yields null for any other cell data type; the method then returns and the
        // recycled cell keeps showing its previous entry.
        ShopCellData _CellData = CellData as ShopCellData;
        if (_CellData == null)
            return;
        m_CellData = _CellData;
        Refresh();
    }

    /// <summary>
    /// Sets the icon, then the labels for Num. A Num outside 1 to 12 updates only the icon, and the
    /// label text left over from whatever entry this cell showed before stays in place. Entries 1,
    /// 3 and 4 leave the button text to Update.
    /// </summary>
    void Refresh()
    {
        m_IconSprite.spriteName = m_CellData.SpriteName;
        switch (m_CellData.Num)
        {
            case 1:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000131);
                m_ShopItemSubLabel.text = string.Empty;
                m_ButtonInSprite.spriteName = "movie";
                break;
            case 2:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000132);
                m_ShopItemSubLabel.text = string.Empty;
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = 100.ToString();
                break;
            case 3:
                // Entry 3 sets only the sub label here; the main label, button icon and button
                // text are written every frame by Update.
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000084);
                break;
            case 4:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000094);
                m_ShopItemSubLabel.text = string.Empty;
                m_ButtonInSprite.spriteName = "movie";
                // The sub label is cleared first and then overwritten with the AllQuestGold total
                // formatted by Util.ParseString.
                BigInteger quest = SingleTon<PlayerMgr>.Instance.AllQuestGold;
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000201) + " : " + Util.ParseString(quest);
                break;
            case 5:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000095);
                m_ShopItemSubLabel.text = string.Empty;
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = 100.ToString();
                BigInteger quest2 = SingleTon<PlayerMgr>.Instance.AllQuestGold;
                // The shown amount is twenty times AllQuestGold: a total of 1500 displays
                // ParseString(30000) after the text and " : ".
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000201) + " : " + Util.ParseString(quest2 * 20);
                break;
            case 6:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000093);
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000096);
                m_ButtonInSprite.spriteName = "movie";
                // Shows the remaining count out of 10: a FreeHonorCount of 3 gives " 7  /  10".
                m_ButtonLabel.text = " " + (10 - SingleTon<PlayerMgr>.Instance.FreeHonorCount) + "  /" + "  " + 10;
                break;
            case 7:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000134);
                m_ShopItemSubLabel.text = string.Empty;
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000824);
                break;
            case 8:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000135);
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000140);
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000824);
                break;
            case 9:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000136);
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000141);
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000824);
                break;
            case 10:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000137);
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000142);
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000824);
                break;
            case 11:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000138);
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000143);
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000824);
                break;
            case 12:
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000139);
                m_ShopItemSubLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000144);
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000824);
                break;
        }
    }

    /// <summary>
    /// Runs every frame, but returns early with no data or outside the Shop contents; Num values
    /// other than 1, 3 and 4 are left as Refresh set them.
    /// </summary>
    void Update()
    {
        if (m_CellData == null)
            return;
        if (UnitySingleTon<UIMgr>.Instance.ContentsState != ContentsState.Shop)
            return;
        switch (m_CellData.Num)
        {
            case 1:
                // Once GameSpeedTime reaches zero, the fixed text replaces the countdown and the
                // method returns.
                if (SingleTon<PlayerMgr>.Instance.GameSpeedTime <= 0)
                {
                    m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000097);
                    return;
                }

                // The int cast drops fractional seconds, and minutes are not wrapped into hours:
                // 125.7 gives "02 : 05", and 3725 gives "62 : 05".
                int realtime = (int)SingleTon<PlayerMgr>.Instance.GameSpeedTime;
                int min = realtime / 60;
                int seconds = realtime % 60;
                // Adding the char '0' to a string concatenates it, so single digits are padded to
                // two characters.
                string lastmin = (min < 10) ? '0' + min.ToString() : min.ToString();
                string lastseconds = (seconds < 10) ? '0' + seconds.ToString() : seconds.ToString();
                string Timeshape = lastmin + " : " + lastseconds;
                m_ButtonLabel.text = Timeshape;
                break;

            case 3:
                // The difference exposes TotalSeconds and Hours, Minutes and Seconds parts; a
                // value of zero or less means the wait is over.
                var remain_seconds_key = SingleTon<PlayerMgr>.Instance.LastFreeBoxTime - SingleTon<PlayerMgr>.Instance.GameTime;
                if (remain_seconds_key.TotalSeconds <= 0)
                {
                    // When ready, both labels show the same text with the key icon, and the early
                    // return skips the price shown below.
                    m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000133);
                    m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000133);
                    m_ButtonInSprite.spriteName = "Main_Top_Icon_key";
                    return;
                }

                // Each part is zero-padded: a wait of 1 h 5 m 9 s shows "[ 01 : 05 : 09 ]" after
                // the text.
                string hours = (remain_seconds_key.Hours < 10) ? '0' + remain_seconds_key.Hours.ToString() : remain_seconds_key.Hours.ToString();
                string minutes = (remain_seconds_key.Minutes < 10) ? '0' + remain_seconds_key.Minutes.ToString() : remain_seconds_key.Minutes.ToString();
                string seconds_key = (remain_seconds_key.Seconds < 10) ? '0' + remain_seconds_key.Seconds.ToString() : remain_seconds_key.Seconds.ToString();
                m_ShopItemLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000133) + "[ " + hours + " : " + minutes + " : " + seconds_key + " ]";
                // While waiting, the button shows the carat icon and a price of 190.
                m_ButtonInSprite.spriteName = "Common_Money_Carat";
                m_ButtonLabel.text = 190.ToString();
                break;

            case 4:
                // Same pattern for free gold; only the Minutes and Seconds parts are shown, for
                // example "04 : 30".
                var freeGoldTime = SingleTon<PlayerMgr>.Instance.FreeGoldTime - SingleTon<PlayerMgr>.Instance.GameTime;
                if (freeGoldTime.TotalSeconds <= 0)
                {
                    m_ButtonLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000097);
                    return;
                }

                string goldMins = (freeGoldTime.Minutes < 10) ? '0' + freeGoldTime.Minutes.ToString() : freeGoldTime.Minutes.ToString();
                string goldSeconds = (freeGoldTime.Seconds < 10) ? '0' + freeGoldTime.Seconds.ToString() : freeGoldTime.Seconds.ToString();
                string Timeshape2 = goldMins + " : " + goldSeconds;
                m_ButtonLabel.text = Timeshape2;
                break;
        }
    }

    void OnClickSprite(GameObject ptr)
    {
        switch (ptr.name)
        {
            case "Button Sprite":
                // The buying logic lives in PlayerMgr.ShopBuy, which receives the whole entry that
                // was stored last.
                SingleTon<PlayerMgr>.Instance.ShopBuy(m_CellData);
                break;
        }
    }
}

/// <summary>
/// Shop 셀의 데이터
/// </summary>
public class ShopCellData : IReuseCellData
{
    /// <summary>
    /// Num chooses the switch branch in ShopCell.Refresh and ShopCell.Update.
    /// </summary>
    public int Num;
    public string Name;
    public string Info;
    public string SpriteName;
    public ShopTabType Type;
    public bool IsFree;
    public GoodsType BuyGoods;
    public int BuyGoodsValue;

    public ShopCellData(int num, string name, string info, string spritename, ShopTabType type, bool isfree, GoodsType buygood, int buygoodsvalue)
    {
        Num = num;
        Name = name;
        Info = info;
        SpriteName = spritename;
        Type = type;
        IsFree = isfree;
        BuyGoods = buygood;
        BuyGoodsValue = buygoodsvalue;
    }

    /// <summary>
    /// Reads and writes the public field m_Index, which starts at 0.
    /// </summary>
    public int Index { get { return m_Index; } set { m_Index = value; } }
    public int m_Index = 0;
}

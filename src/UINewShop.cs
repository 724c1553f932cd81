/*
 * Builds and shows the shop. Initialize binds the title, the two tab sprites and labels, and the
 * scroll view under "Shop Group", then creates a fixed catalogue of twelve ShopCellData entries.
 * ScrollSetting localises the labels, colours the selected tab and fills the scroll view with that
 * tab's entries. It records the tab in m_TabType so that OnLanguage can redraw the same tab.
 * Clicking a tab sprite switches tabs, SetActive reopens on the Item tab, and InAppInitialize
 * separately fills a list of in-app product ids with price strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UINewShop : UIBase
{
    UILabel m_TitleLabel;
    UISprite m_ItemTabSprite;
    UISprite m_CaratTabSprite;

    UILabel m_ItemTabLabel;
    UILabel m_CaratTabLabel;

    /// <summary>
    /// The catalogue is built once in Initialize and is filtered by tab on each ScrollSetting call.
    /// </summary>
    List<ShopCellData> Cells;

    /// <summary>
    /// The last tab drawn; OnLanguage passes it back to ScrollSetting so a language change keeps
    /// the current tab.
    /// </summary>
    ShopTabType m_TabType;

    GUITestScrollView m_ScrollView;

    public UINewShop() { }

    public override bool Initialize()
    {
        GameObject root = GameObject.Find("Shop Group");
        Transform[] transforms = root.GetComponentsInChildren<Transform>();

        foreach (Transform trans in transforms)
        {
            switch (trans.name)
            {
                case "Title Label":
                    m_TitleLabel = trans.GetComponent<UILabel>();
                    break;
                case "Item Tab Sprite":
                    m_ItemTabSprite = trans.GetComponent<UISprite>();
                    UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
                    break;
                case "Carat Tab Sprite":
                    m_CaratTabSprite = trans.GetComponent<UISprite>();
                    UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
                    break;
                case "Item Tab Label":
                    m_ItemTabLabel = trans.GetComponent<UILabel>();
                    break;
                case "Carat Tab Label":
                    m_CaratTabLabel = trans.GetComponent<UILabel>();
                    break;
                case "Scroll View":
                    m_ScrollView = trans.GetComponent<GUITestScrollView>();
                    break;
            }
        }

        Cells = new List<ShopCellData>();

        // Indexes 1 to 6 are Item-tab goods and indexes 7 to 12 are Carat-tab goods. Each index
        // sets a title, notice, icon name, tab, free flag, currency and price.
        for (int i = 1; i <= 12; i++)
        {
            // The loop counter is passed to ShopCellData as the entry's index, starting at 1.
            int index = i;

            string title = string.Empty;
            string notice = string.Empty;
            string icon = string.Empty;

            // These defaults apply to any index the switch does not handle.
            ShopTabType type = ShopTabType.None;

            bool isFree = false;

            GoodsType goodsType = GoodsType.None;
            int price = 0;

            switch (index)
            {
                // Free entries pair GoodsType.None with a price of 0.
                case 1:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000131);
                    notice = string.Empty;
                    icon = "Menu_Top_Speedx2";
                    type = ShopTabType.Item;
                    isFree = true;
                    goodsType = GoodsType.None;
                    price = 0;
                    break;
                // Paid Item-tab entries cost 100 in Carat.
                case 2:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000132);
                    notice = string.Empty;
                    icon = "Menu_Top_Speedx3";
                    type = ShopTabType.Item;
                    isFree = false;
                    goodsType = GoodsType.Carat;
                    price = 100;
                    break;
                case 3:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000133);
                    notice = SingleTon<DBMgr>.Instance.GetText(1000000084);
                    icon = "box_4";
                    type = ShopTabType.Item;
                    isFree = true;
                    goodsType = GoodsType.None;
                    price = 0;
                    break;
                case 4:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000094);
                    notice = string.Empty;
                    icon = "Common_Money_Gold";
                    type = ShopTabType.Item;
                    isFree = true;
                    goodsType = GoodsType.None;
                    price = 0;
                    break;
                case 5:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000095);
                    notice = string.Empty;
                    icon = "Common_Money_Gold";
                    type = ShopTabType.Item;
                    isFree = false;
                    goodsType = GoodsType.Carat;
                    price = 100;
                    break;
                case 6:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000093);
                    notice = SingleTon<DBMgr>.Instance.GetText(1000000096);
                    icon = "Common_Money_Honor";
                    type = ShopTabType.Item;
                    isFree = true;
                    goodsType = GoodsType.None;
                    price = 0;
                    break;
                // Every Carat-tab entry is priced in Carat, rising from 110 to 13200.
                case 7:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000134);
                    notice = string.Empty;
                    icon = "Common_Money_Carat";
                    type = ShopTabType.Carat;
                    isFree = false;
                    goodsType = GoodsType.Carat;
                    price = 110;
                    break;
                case 8:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000135);
                    notice = SingleTon<DBMgr>.Instance.GetText(1000000140);
                    icon = "Common_Money_Carat";
                    type = ShopTabType.Carat;
                    isFree = false;
                    goodsType = GoodsType.Carat;
                    price = 561;
                    break;
                case 9:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000136);
                    notice = SingleTon<DBMgr>.Instance.GetText(1000000141);
                    icon = "Common_Money_Carat";
                    type = ShopTabType.Carat;
                    isFree = false;
                    goodsType = GoodsType.Carat;
                    price = 1155;
                    break;
                case 10:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000137);
                    notice = SingleTon<DBMgr>.Instance.GetText(1000000142);
                    icon = "Common_Money_Carat";
                    type = ShopTabType.Carat;
                    isFree = false;
                    goodsType = GoodsType.Carat;
                    price = 3630;
                    break;
                case 11:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000138);
                    notice = SingleTon<DBMgr>.Instance.GetText(1000000143);
                    icon = "Common_Money_Carat";
                    type = ShopTabType.Carat;
                    isFree = false;
                    goodsType = GoodsType.Carat;
                    price = 6325;
                    break;
                case 12:
                    title = SingleTon<DBMgr>.Instance.GetText(1000000139);
                    notice = SingleTon<DBMgr>.Instance.GetText(1000000144);
                    icon = "Common_Money_Carat";
                    type = ShopTabType.Carat;
                    isFree = false;
                    goodsType = GoodsType.Carat;
                    price = 13200;
                    break;
            }

            // Entries are added in index order, which is also their display order within a tab.
            ShopCellData data = new ShopCellData(index, title, notice, icon, type, isFree, goodsType, price);

            Cells.Add(data);
        }

        IsInitialize = true;

        return IsInitialize;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
        ScrollSetting(m_TabType);
    }

    /// <summary>
    /// Defaults to the Item tab. A type of None matches no catalogue entry, so the list is left
    /// empty.
    /// </summary>
    void ScrollSetting(ShopTabType type = ShopTabType.Item)
    {
        if (!IsInitialize)
        {
            return;
        }

        // All three labels are first reset to plain localised text, so a language change shows
        // even when neither tab branch below runs.
        m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000006);
        m_ItemTabLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000128);
        m_CaratTabLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000130);

        if (type == ShopTabType.Item)
        {
            // The inner assignment resets the label to plain text before the colour tag is
            // prefixed, so repeated tab switches never stack tags. The selected tab gets one
            // colour and the other tab gets the second colour.
            m_ItemTabLabel.text = "[FFD95E]" + (m_ItemTabLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000128));
            m_CaratTabLabel.text = "[FFFFFF]" + (m_CaratTabLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000130));
        }
        else if (type == ShopTabType.Carat)
        {
            m_ItemTabLabel.text = "[FFFFFF]" + (m_ItemTabLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000128));
            m_CaratTabLabel.text = "[FFD95E]" + (m_CaratTabLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000130));
        }

        // Clears the view and refills it with only the entries whose Type equals the chosen tab.
        m_ScrollView.RemoveAll();

        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i].Type != type)
            {
                continue;
            }

            m_ScrollView.Add(Cells[i]);
        }

        // The tab is stored after the refill so that OnLanguage redraws this tab.
        m_TabType = type;
    }

    void OnClickSprite(GameObject obj)
    {
        switch(obj.name)
        {
            case "Item Tab Sprite":
                ScrollSetting(ShopTabType.Item);
                break;
            case "Carat Tab Sprite":
                ScrollSetting(ShopTabType.Carat);
                break;
        }
    }

    public void SetActive(bool isActive)
    {
        // Ignores isActive and always reopens the shop on the Item tab.
        ScrollSetting(ShopTabType.Item);
    }

    public void InAppInitialize()
    {
        // The list is recreated on every call, so repeated calls do not duplicate entries. Prices
        // are kept as strings.
        InAppList = new List<InAppInfo>();

        InAppList.Add(new InAppInfo("rv_gold_1", "1100"));
        InAppList.Add(new InAppInfo("rv_gold_2", "5500"));
        InAppList.Add(new InAppInfo("rv_gold_3", "11000"));
        InAppList.Add(new InAppInfo("rv_gold_4", "33000"));
        InAppList.Add(new InAppInfo("rv_gold_5", "55000"));
        InAppList.Add(new InAppInfo("rv_gold_6", "99000"));

        AndroidJavaClass mainActivity = new AndroidJavaClass("com.obsadex.jquest");
    }

    List<InAppInfo> InAppList;

    /// <summary>
    /// Pairs a product id with its price text; the setters are private, so both values are fixed at
    /// construction.
    /// </summary>
    public class InAppInfo
    {
        public InAppInfo(string id, string price)
        {
            this.Id = id;
            this.Price = price;
        }

        public string Id { get; private set; }
        public string Price { get; private set; }
    }
}

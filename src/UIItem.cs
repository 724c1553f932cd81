/*
 * Runs the inventory screen. Initialize locates the sub group, scroll view and count label under
 * "Item Group" and hides the sub group. SetActive shows or hides that group and rebuilds the list
 * when showing it. ScrollSetting fills the scroll view, then refreshes the slot count; the list
 * puts the first Explan entry on top, followed by every other item in descending DB rank.
 */
using UnityEngine;
using System;
using System.Linq;

public class UIItem : UIBase
{
    GUITestScrollView m_ScrollView;
    UILabel m_NameLabel;

    public GameObject ItemSubGroup;

    public UIItem() { }

    public override bool Initialize()
    {
        GameObject root = GameObject.Find("Item Group");
        Transform[] transforms = root.GetComponentsInChildren<Transform>();
        foreach (Transform trans in transforms)
        {
            switch (trans.name)
            {
                case "Item Sub Group":
                    ItemSubGroup = trans.gameObject;
                    break;
                case "Item Scroll View":
                    m_ScrollView = trans.GetComponent<GUITestScrollView>();
                    break;
                case "Item Name Label":
                    m_NameLabel = trans.GetComponent<UILabel>();
                    break;
                case "Box Sprite":
                    UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
                    break;
            }
        }

        // The sub group starts hidden and stays that way until SetActive(true) is called.
        ItemSubGroup.SetActive(false);

        IsInitialize = true;

        return IsInitialize;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
        ScrollSetting();
    }

    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            if (!ItemSubGroup.activeSelf)
            {
                ItemSubGroup.SetActive(true);
            }

            ScrollSetting();
        }
        else
        {
            if (ItemSubGroup.activeSelf)
            {
                ItemSubGroup.SetActive(false);
            }
        }
    }

    void SlotUpdate()
    {
        // One is subtracted from the item count, so three entries in the list display as 2 against
        // the fixed 72.
        int count = SingleTon<PlayerMgr>.Instance.Item.Count() - 1;

        m_NameLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000074) + " : " + count + '/' + 72;
    }

    public void ScrollSetting()
    {
        if (!IsInitialize)
        {
            return;
        }

        m_ScrollView.RemoveAll();

        // The query is lazy: filtering and sorting happen only when the later loop enumerates it,
        // after any Explan entry has been added. Cast throws if an entry is not an ItemCellData.
        IOrderedEnumerable<ItemCellData> items = SingleTon<PlayerMgr>.Instance.Item.Cast<ItemCellData>()
                                                 .Where(item => item.Explan == false)
                                                 .OrderByDescending(item => item.DB.Rank);

        // Only the first Explan entry is added, so when one exists it heads the list.
        foreach (ItemCellData data in SingleTon<PlayerMgr>.Instance.Item)
        {
            if (data.Explan)
            {
                m_ScrollView.Add(data);
                break;
            }
        }

        foreach (ItemCellData item in items)
        {
            m_ScrollView.Add(item);
        }

        SlotUpdate();
    }

    public void UpdateCellRefresh()
    {
        // Passes "Refresh" to the scroll view's cell progress update without rebuilding the list.
        m_ScrollView.UpdateCellProgress("Refresh");
    }

    void OnClickSprite(GameObject obj)
    {

    }
}

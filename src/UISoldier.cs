/*
 * Runs the soldier screen, which switches one scroll view between the owned soldier list and a
 * storage list built from SoldierTeam, and opens the buy popup. SoldierScrollType records which
 * list is shown. SetActive changes it only for the two list modes, and the team button and
 * OnLanguage use it to toggle or rebuild. SoldierScrollSetting refills the view and SlotUpdate
 * writes the count against its capacity, while Buy only checks whether a soldier is affordable.
 */
using System;
using UnityEngine;
using System.Linq;

public class UISoldier : UIBase
{
    UISprite m_RevivalSprite;
    UISprite m_SoldierTeamSprite;
    UISprite m_SoldierBuySprite;
    UILabel m_SlotLabel;
    UILabel m_RevivalLabel;
    UILabel m_SoldierBuyLabel;
    public GUITestScrollView ScrollView;

    /// <summary>
    /// Starts as None from Initialize. While it is None, the team button toggles nothing and
    /// OnLanguage only refreshes the two button labels.
    /// </summary>
    public SoldierScrollType SoldierScrollType
    {
        get;
        private set;
    }

    public override bool Initialize()
    {
        foreach (Transform item in GameObject.Find("Soldier Group").GetComponentsInChildren<Transform>())
        {
            switch (item.name)
            {
            case "Soldier Scroll View":
                ScrollView = item.GetComponent<GUITestScrollView>();
                break;
            case "Soldier Buy Sprite":
                m_SoldierBuySprite = item.GetComponent<UISprite>();
                UIEventListener.Get(m_SoldierBuySprite.gameObject).onClick = OnClickSprite;
                break;
            case "Revival Sprite":
                m_RevivalSprite = item.GetComponent<UISprite>();
                UIEventListener.Get(m_RevivalSprite.gameObject).onClick = OnClickSprite;
                break;
            case "Soldier Team Sprite":
                m_SoldierTeamSprite = item.GetComponent<UISprite>();
                UIEventListener.Get(m_SoldierTeamSprite.gameObject).onClick = OnClickSprite;
                break;
            case "Slot Label":
                m_SlotLabel = item.GetComponent<UILabel>();
                break;
            case "Revival Label":
                m_RevivalLabel = item.GetComponent<UILabel>();
                break;
            case "Soldier Buy Label":
                m_SoldierBuyLabel = item.GetComponent<UILabel>();
                break;
            }
        }
        SoldierScrollType = SoldierScrollType.None;

        IsInitialize = true;
        return IsInitialize;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
        SoldierScrollSetting(SoldierScrollType);
    }

    /// <summary>
    /// Soldier capacity comes from PlayerMgr.SoldierSlot, while storage capacity is a fixed 110.
    /// Other types leave the label unchanged.
    /// </summary>
    void SlotUpdate(SoldierScrollType type, int count)
    {
        switch (type)
        {
        case SoldierScrollType.Soldier:
            m_SlotLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Soldier) +
                                " : " + count + '/' + SingleTon<PlayerMgr>.Instance.SoldierSlot;
            break;
        case SoldierScrollType.SoldierStorage:
            m_SlotLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Stroage_Soldier) +
                                " : " + count + '/' + 110;
            break;
        }
    }

    public SoldierScrollType GetSoldierScrollType
    {
        get
        {
            return SoldierScrollType;
        }
    }
    /// <summary>
    /// SoldierBuy only opens the popup and keeps the current type, so the recorded list mode and
    /// the team toggle survive opening the popup.
    /// </summary>
    public void SetActive(SoldierScrollType type)
    {
        switch (type)
        {
        case SoldierScrollType.Soldier:
            m_SoldierBuySprite.gameObject.SetActive(true);
            m_RevivalSprite.gameObject.SetActive(true);
            m_SoldierTeamSprite.gameObject.SetActive(true);

            m_SoldierTeamSprite.spriteName = "N_TopMenu_Left_CollectionChar";

            SoldierScrollSetting(type);

            this.SoldierScrollType = type;
            break;
        case SoldierScrollType.SoldierStorage:
            m_SoldierBuySprite.gameObject.SetActive(true);
            m_RevivalSprite.gameObject.SetActive(true);
            m_SoldierTeamSprite.gameObject.SetActive(true);

            m_SoldierTeamSprite.spriteName = "N_TopMenu_Left_CollectionEquip";

            SoldierScrollSetting(type);
            this.SoldierScrollType = type;
            break;
        case SoldierScrollType.SoldierBuy:
            SoldierScrollSetting(type);
            break;

        }
    }
    /// <summary>
    /// Sends LevelUpCheckCover to the scroll view's cells; the result is always true.
    /// </summary>
    public bool CheckCover()
    {
        ScrollView.UpdateCellProgress("LevelUpCheckCover");
        return true;
    }
    bool SoldierScrollSetting(SoldierScrollType type)
    {
        m_RevivalLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival);
        m_SoldierBuyLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Soldier_Buy);

        switch (type)
        {
        case SoldierScrollType.Soldier:
            ScrollView.RemoveAll();
            // Cast throws if any entry of Soldier is not SoldierCellData. Cells are added highest
            // DB.Rank first, and the slot count covers every soldier.
            var soldier = SingleTon<PlayerMgr>.Instance.Soldier.Cast<SoldierCellData>().OrderByDescending(item => item.DB.Rank);
            foreach (var item in soldier) 
            {
                ScrollView.Add(item);
            }

            SlotUpdate(type, soldier.Count());

            break;
        case SoldierScrollType.SoldierStorage:
            ScrollView.RemoveAll();

            // storage is a deferred LINQ query over entries whose Explan is false, so it is
            // re-evaluated by the foreach and again by Count.
            var storage = SingleTon<PlayerMgr>.Instance.SoldierTeam.Cast<SoldierCellData>().Where(item => item.Explan == false).
                                                               OrderByDescending(item => item.DB.Rank);
            // Only the first SoldierTeam entry with Explan true is added, and it goes ahead of the
            // ranked storage cells. It is not included in the slot count.
            foreach (SoldierCellData item in SingleTon<PlayerMgr>.Instance.SoldierTeam)
            {
                if (item.Explan == true)
                {
                    ScrollView.Add(item);
                    break;
                }
            }

            foreach (var item in storage)
            {
                ScrollView.Add(item);
            }

            // Every element of storage already has Explan false, so this equals storage.Count().
            int storageCount = storage.Count(s => s.Explan == false);
            SlotUpdate(type, storageCount);
            break;
        case SoldierScrollType.SoldierBuy:
            UnitySingleTon<UIMgr>.Instance.SoldierBuyPopup.SetActive(true, false);
            break;
        }
        return true;
    }
    /// <summary>
    /// Affordability check only; nothing is spent. A price equal to the balance passes, and any
    /// type other than Honor or Carat logs an error and returns false.
    /// </summary>
    public bool Buy(SoldierCellData celldata)
    {
        switch (celldata.Type)
        {
        case GoodsType.Honor:
            if (celldata.DB.BuyHonorPrice > SingleTon<PlayerMgr>.Instance.Honor)
                return false;
            break;
        case GoodsType.Carat:
            if (celldata.DB.BuyCaratPrice > SingleTon<PlayerMgr>.Instance.Carat)
                return false;
            break;
        default:
            Debug.LogError("UISoldier.Buy Error Not Type");
            return false;
        }

        return true;
    }
    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
        case "Soldier Buy Sprite":
            // Tutorial step 64 is recorded the first time the buy button is pressed.
            if (SingleTon<PlayerMgr>.Instance.TutorialCompare(64) == false)
            {
                SingleTon<PlayerMgr>.Instance.TutorialAdd(64);
            }

            SetActive(SoldierScrollType.SoldierBuy);
            break;
        case "Revival Sprite":
			// Revival opens only from stage 21 onward. Below that, the popup shows 21 in front of
			// the Close_Stage text.
			if (SingleTon<PlayerMgr>.Instance.Stage < 21)
				UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, 21 + SingleTon<DBMgr>.Instance.GetText((int)TextDB.Close_Stage));
			else
				UnitySingleTon<UIMgr>.Instance.Revival.SetActive(true);
            break;
        case "Soldier Team Sprite":
            // Toggles between the two lists; from None or any other type the press does nothing.
            if (this.SoldierScrollType == SoldierScrollType.Soldier)
                SetActive(SoldierScrollType.SoldierStorage);
            else if (this.SoldierScrollType == SoldierScrollType.SoldierStorage)
                SetActive(SoldierScrollType.Soldier);

            break;
        }
    }
    public void Update()
    {
    }
}

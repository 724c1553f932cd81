/*
 * Drives one reusable scroll-view row for an achievement. Awake finds the child widgets by their
 * object names and hooks the reward sprite's click. UpdateData then binds an AchievementCellData
 * and calls Refresh, which writes the title, icon, progress text and reward amount from it. The
 * cover sprite stays visible unless the achievement is completed but not yet rewarded, and a click
 * on the reward sprite asks PlayerMgr for the reward under that same condition.
 */
using UnityEngine;

public class AchievementCell : UIReuseScrollViewCell
{
    UILabel TitleLabel;
    UILabel ExplainLabel;
    UITexture IconTexture;
    UISprite RewardSprite;
    UILabel RewardLabel;
    UISprite CoverSprite;

    AchievementCellData m_CellData;

	// Use this for initialization
	public void Awake () 
	{
        // GetComponentsInChildren includes this object's own transform; a name that is not found
        // leaves its field null, and Refresh reads every field except RewardSprite.
        foreach (Transform child in this.GetComponentsInChildren<Transform>())
        {
            switch (child.name)
            {
                case "Title Label":
                    TitleLabel = child.GetComponent<UILabel>();
                    break;
                case "Explain Label":
                    ExplainLabel = child.GetComponent<UILabel>();
                    break;
                case "Icon Texture":
                    IconTexture = child.GetComponent<UITexture>();
                    break;
                case "Reward Sprite":
                    RewardSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(RewardSprite.gameObject).onClick = OnClickSprite;
                    break;
                case "Reward Label":
                    RewardLabel = child.GetComponent<UILabel>();
                    break;
                case "Cover Sprite":
                    CoverSprite = child.GetComponent<UISprite>();
                    break;
            }
        }
	}

    public override void UpdateData(IReuseCellData CellData)
    {
        AchievementCellData data = CellData as AchievementCellData;
        // Data of another type is ignored, and the previously bound data stays on screen.
        if (data == null)
        {
            return;
        }


        this.m_CellData = data;

        Refresh();
    }

    public void Refresh()
    {
        TitleLabel.text = m_CellData.DB.Name;
        IconTexture.selectTextureNum = m_CellData.DB.Icon;

        // Rows whose DB.Index is a multiple of 10 and that are already rewarded show as maxed,
        // e.g. Index 20 with Reward set gives "(MAX)" and a reward of 0; every other row shows
        // progress such as "(3/10)" and its carat reward.
        if (m_CellData.DB.Index % 10 == 0 && m_CellData.Reward)
        {
            ExplainLabel.text = m_CellData.DB.Explain + "(MAX)";
            RewardLabel.text = "0";
        }
        else
        {
            ExplainLabel.text = m_CellData.DB.Explain + " (" + m_CellData.Condition + "/" + m_CellData.DB.Count + ")";
            RewardLabel.text = m_CellData.DB.RewardCarat.ToString();
        }
        
        if (m_CellData.Success && !m_CellData.Reward)
        {
            CoverSprite.gameObject.SetActive(false);
        }
        else
        {
            CoverSprite.gameObject.SetActive(true);
        }
    }
    
    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Reward Sprite":
                if (m_CellData.Success && !m_CellData.Reward)
                {
                    SingleTon<PlayerMgr>.Instance.RewardAchievement(m_CellData, AchievementSubType.Normal);
                }
                break;
        }
    }
}

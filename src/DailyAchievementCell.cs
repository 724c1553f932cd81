/*
 * Shows one daily achievement with its reward and a single action button. The button's look and
 * text are chosen from Success, Condition and Reward. A click either claims the reward or opens
 * the screen where the achievement can be advanced, then closes the daily achievement window.
 * Fields are found by child name in Awake, and UpdateData must run before a click, since the
 * handler reads the stored data.
 */
using UnityEngine;

public class DailyAchievementCell : UIReuseScrollViewCell
{
	private UILabel m_TitleLabel;
	private UILabel m_ExplainLabel;
	private UITexture m_IconTexture;
	private UISprite m_RewardSprite;
	private UILabel m_RewardOneLabel;
	private UILabel m_RewardTwoLabel;
	private UILabel m_RewardCaratLabel;
	private UISprite m_CoverSprite;
	
	private AchievementCellData m_CellData;

	public DailyAchievementCell()
	{
	}
	
	public void Awake()
	{
		Transform[] nTransform = GetComponentsInChildren<Transform>();
		for(int i = 0; i < nTransform.Length; i++)
		{
			switch(nTransform[i].name)
			{
				case "Title Label"		: {m_TitleLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Explain Label"	: {m_ExplainLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Icon Texture"		: {m_IconTexture = nTransform[i].GetComponent<UITexture>(); break;}
				case "Reward Sprite"	: {m_RewardSprite = nTransform[i].GetComponent<UISprite>(); UIEventListener.Get(m_RewardSprite.gameObject).onClick = OnClickSprite; break;}
				case "Reward One Label"	: {m_RewardOneLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Reward Two Label"	: {m_RewardTwoLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Reward Carat Label"	: {m_RewardCaratLabel = nTransform[i].gameObject.GetComponent<UILabel>(); break;}
				case "Cover Sprite"	: {m_CoverSprite = nTransform[i].gameObject.GetComponent<UISprite>(); break;}
			}
		}
	}


	public override void UpdateData(IReuseCellData CellData)
	{
		AchievementCellData nData = CellData as AchievementCellData;
		if(nData == null) return;
		
		m_CellData = nData;
		
		m_TitleLabel.text	= nData.DB.Name;
		m_IconTexture.selectTextureNum = nData.DB.Icon;
		m_RewardCaratLabel.text	= nData.DB.RewardCarat.ToString();
		// Hidden on every update and shown again only in the claimed state, so a reused cell does
		// not keep a cover.
		m_CoverSprite.gameObject.SetActive(false);
		

		// No progress yet and some progress show the same button style and differ only in text.
		// Completed but unclaimed uses the other style with one centred label.
		if(nData.Success == false && nData.Condition == 0)
		{
			//오픈
			m_RewardSprite.spriteName		= "Common_Btn_A_01";
			m_RewardOneLabel.text			= SingleTon<DBMgr>.Instance.GetText(1000000059);
			m_RewardOneLabel.transform.localPosition	= new Vector3(0.0f, 15.0f, 0.0f);
			m_RewardTwoLabel.gameObject.SetActive(true);
			m_RewardTwoLabel.text			= SingleTon<DBMgr>.Instance.GetText(1000000062);
		}
		else if(nData.Success == false && nData.Condition > 0)
		{
			//진행률
			m_RewardSprite.spriteName					= "Common_Btn_A_01";
			m_RewardOneLabel.text						= SingleTon<DBMgr>.Instance.GetText(1000000060);
			m_RewardOneLabel.transform.localPosition	= new Vector3(0.0f, 15.0f, 0.0f);
			m_RewardTwoLabel.gameObject.SetActive(true);
			m_RewardTwoLabel.text						= SingleTon<DBMgr>.Instance.GetText(1000000062);
		}
		else if(nData.Success == true && nData.Reward == false)
		{
			//완료(보상o)
			m_RewardSprite.spriteName	= "Common_Btn_A_03";
			m_RewardOneLabel.text		= SingleTon<DBMgr>.Instance.GetText(1000000065);
			m_RewardOneLabel.transform.localPosition			= Vector3.zero;
			m_RewardTwoLabel.gameObject.SetActive(false);
		}
		else if(nData.Reward == true)
		{
			//완료(보상 x)
			m_RewardSprite.spriteName	= "Common_Btn_A_03";
			m_RewardOneLabel.text		= SingleTon<DBMgr>.Instance.GetText(1000000066);
			
			Vector3 nPos								= Vector3.zero;
			m_RewardOneLabel.transform.localPosition	= nPos;
			m_RewardTwoLabel.gameObject.SetActive(false);
			
			m_CoverSprite.gameObject.SetActive(true);
		}
		
		// For claimed achievements whose Index is a multiple of 10, such as 30, the count is
		// replaced by "(MAX)". All others show progress, such as "(3/5)" for Condition 3 of Count
		// 5.
		if(nData.DB.Index % 10 == 0 && nData.Reward == true)
		{
			m_ExplainLabel.text = nData.DB.Explain + "(MAX)";
		}
		else
		{
			m_ExplainLabel.text	= nData.DB.Explain + " (" + nData.Condition + "/" + nData.DB.Count + ")";
		}
	}
	
	
	void OnClickSprite(GameObject obj)
	{
		switch(obj.name)
		{
			case "Reward Sprite":
			{
				//보상이 있을때 보상만 가지고 
				//보상이 없을때 , 아이콘에 맞는 곳으로 이동 
				if(m_CellData.Success && !m_CellData.Reward)
				{	
					SingleTon<PlayerMgr>.Instance.RewardAchievement(m_CellData, AchievementSubType.Daily);
				}
				else if(!m_CellData.Success)
				{
					switch(m_CellData.DB.Type)
					{
						case AchievementType.SoldierLevel :
							UnitySingleTon<UIMgr>.Instance.SetContentsState(ContentsState.Soldier, false);
							break;
						case AchievementType.FreeBoxOpen :
							UnitySingleTon<UIMgr>.Instance.SetContentsState(ContentsState.Shop, false);
							break;
						case AchievementType.EnterDungeon :	
							UnitySingleTon<UIMgr>.Instance.SetContentsState(ContentsState.Dungeon, false);
							break;
						case AchievementType.BoxOpen:
							UnitySingleTon<UIMgr>.Instance.Box.SetActive(true);
							break;
						case AchievementType.Revival:
							// Revival is blocked below stage 21; the message is the text with 21
							// put in front.
							if(SingleTon<PlayerMgr>.Instance.Stage < 21)
							{
								UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, 21 + SingleTon<DBMgr>.Instance.GetText(1000000103));
							}
							else
							{
								UnitySingleTon<UIMgr>.Instance.Revival.SetActive(true);
							}
							break;
						case AchievementType.SoldierBuy:
							UnitySingleTon<UIMgr>.Instance.SoldierBuyPopup.SetActive(true, false);
							break;
						case AchievementType.Pvp:
							// Pvp opens nothing, but the window below still closes.
							break;
					}
					// The daily achievement window is closed after any navigation, so the target
					// screen is not covered.
					UnitySingleTon<UIMgr>.Instance.DailyAchievement.SetActive(false);
				}
				break;
			}
		}
	}
}

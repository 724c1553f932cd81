/*
 * Shows one dungeon entry with a sprite, a title with required level, and a reward range line. An
 * entry button checks, in order, the stage state, the highest soldier level and the entry cost. It
 * then loads the dungeon behind a loading screen. Each failed check shows a message and stops
 * before any later check.
 */
using UnityEngine;

public class DungeonCell : UIReuseScrollViewCell
{
	private UILabel m_TitleLabel;
	private UILabel m_SubLabel;
	private UILabel m_OpenLabel;
	private UISprite m_OpenSprite;
	private UISprite m_DungeonSprite;
	
	private DungeonCellData m_CellData;

	public DungeonCell()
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
				case "Open Label"		: {m_OpenLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Dungeon Sprite"	: {m_DungeonSprite = nTransform[i].GetComponent<UISprite>(); break;}
				case "Sub Label"		: {m_SubLabel = nTransform[i].GetComponent<UILabel>();	break;}
				case "Open Sprite"		: {m_OpenSprite = nTransform[i].GetComponent<UISprite>(); UIEventListener.Get(m_OpenSprite.gameObject).onClick = OnClickSprite; break;}
			}
		}
		
		m_CellData = null;
	}
	
	public override void UpdateData(IReuseCellData CellData)
	{
		DungeonCellData nData = CellData as DungeonCellData;
		if(nData == null) return;
		
		m_CellData = nData;
		
		Refresh();
	}
	
	void Refresh()
	{
		DBDungeon nDB = m_CellData.DB;
		
		// The title text id is the dungeon Index added to a base id, so Index 5 reads text
		// 1000000208.
		int nDungeonIndex			= 1000000203 + nDB.Index;
		
		// The sprite name is the lowercase type followed by the grade, for example "fire2" for a
		// Fire dungeon of grade 2.
		m_DungeonSprite.spriteName	= nDB.Type.ToString().ToLower() + nDB.Grade;
		m_TitleLabel.text			= SingleTon<DBMgr>.Instance.GetText(nDungeonIndex) + " [Lv." + nDB.Level + "]";
		
		switch(nDB.Type)
		{
			case DungeonType.Earth : 
				m_SubLabel.text			= SingleTon<DBMgr>.Instance.GetText(1000000146);
				break;
			case DungeonType.Grass :
				// Grass and Ice show their stored min and max reward values directly.
				m_SubLabel.text			= nDB.RewardMinValue + " ~ " + nDB.RewardMaxValue + " " + SingleTon<DBMgr>.Instance.GetText(1000000147); 
				break;
			case DungeonType.Ice :
				m_SubLabel.text			= nDB.RewardMinValue + " ~ " + nDB.RewardMaxValue + " " + SingleTon<DBMgr>.Instance.GetText(1000000172); 
				break;
			case DungeonType.Fire:
				int mMinReward = 0;
				int mMaxReward = 0;
				// Fire maps RewardMinValue codes 201 to 205 to fixed ranges; 203 shows "2 ~ 5",
				// and any other code shows "0 ~ 0".
				if(nDB.RewardMinValue == 201)
				{
					mMinReward = 1;
					mMaxReward = 4;
				}
				else if(nDB.RewardMinValue == 202)
				{
					mMinReward = 1;
					mMaxReward = 5;
				}
				else if(nDB.RewardMinValue == 203)
				{
					mMinReward = 2;
					mMaxReward = 5;
				}
				else if(nDB.RewardMinValue == 204)
				{
					mMinReward = 2;
					mMaxReward = 6;
				}
				else if(nDB.RewardMinValue == 205)
				{
					mMinReward = 3;
					mMaxReward = 6;
				}
				m_SubLabel.text = mMinReward + " ~ " + mMaxReward + " " + SingleTon<DBMgr>.Instance.GetText(1000000173);
				break;	
		}
		
		m_OpenLabel.text		= SingleTon<DBMgr>.Instance.GetText(1000000114);
	}		
	
	void OnClickSprite(GameObject obj)
	{
		switch(obj.name)
		{
			case "Open Sprite":
			{
				//던젼 입장
				if(UnitySingleTon<StageMgr>.Instance.State != StageState.Start)
				{
					UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000067));
					return;
				}
				
				//솔져레벨 체크 
				int nSoldierMaxLevel = 1;
				// Finds the highest level among the player's soldiers, skipping entries that are
				// not SoldierCellData. It starts at 1, so an empty list still counts as level 1.
				for(int i = 0; i < SingleTon<PlayerMgr>.Instance.Soldier.Count; i++)
				{
					SoldierCellData nmSoldier = SingleTon<PlayerMgr>.Instance.Soldier[i] as SoldierCellData;
					if(nmSoldier == null)
						continue;
					
					if(nmSoldier.Level > nSoldierMaxLevel)
					{
						nSoldierMaxLevel = nmSoldier.Level;
					}
				}
				
				// The dungeon's Level acts as a minimum; a level 10 dungeon needs at least one
				// soldier at level 10.
				if(nSoldierMaxLevel < m_CellData.DB.Level)
				{
					UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000821));
					return;
				}
				
				//입장 비용 체크 
				if(SingleTon<PlayerMgr>.Instance.CheckEnterDungeon() == false)
				{
					UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000085));
					return;
				}
				
				// Runs when the loading screen calls back. It sets up the dungeon from the cell's
				// current data, then hides loading and cancels the fade.
				System.Action fade = () =>
				{	
					UnitySingleTon<StageMgr>.Instance.TypeDungeonSetting(m_CellData);
					UnitySingleTon<UIMgr>.Instance.Loading.SetActive(false, null);
					UnitySingleTon<UIMgr>.Instance.CancelFade();
				};	
				
				UnitySingleTon<UIMgr>.Instance.Loading.SetActive(true, fade);
				break;
			}
		}
	}
}


/// <summary>
/// Row data for DungeonCell wrapping one DBDungeon entry.
/// </summary>
public class DungeonCellData : IReuseCellData
{
	public int				m_Index;
	public int				Index { get { return m_Index; } set { m_Index = value; } }
	
	public DBDungeon		DB;

	public DungeonCellData()
	{}
	
	public DungeonCellData(DBDungeon db)
	{
		DB		= db;
	}
}

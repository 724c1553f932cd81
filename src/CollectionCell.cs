/*
 * Shows a row of up to seven soldier or item icons, each with a rank background, from a list of DB
 * entries. Clicking an icon opens a preview popup for that entry. The icon's number comes from its
 * child name, while UpdateData indexes the lists by position. Both must agree with the child
 * hierarchy order, or the two will not match.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionCell : UIReuseScrollViewCell
{
	private List<UITexture> m_IconTextures;
	private List<UITexture> m_IconBGTexture; 	//rank
	
	private CollectionCellData m_CellData;
	
	public CollectionCell()
	{
	}
	
	public void Awake()
	{
		// The lists are filled in the order GetComponentsInChildren returns children, and that
		// order fixes which icon slot is index i.
		m_IconTextures = new List<UITexture>();
		m_IconBGTexture = new List<UITexture>();
		
		Transform[] nTransform = GetComponentsInChildren<Transform>();
		for(int i = 0;i < nTransform.Length; i++)
		{
			var name = nTransform[i].name;
			switch(name)
			{
				case "Icon Texture 0":
				case "Icon Texture 1":
				case "Icon Texture 2":
				case "Icon Texture 3":
				case "Icon Texture 4":
				case "Icon Texture 5":
				case "Icon Texture 6":
				{
					// Each icon also gets the click handler that reads its slot number from its
					// name.
					m_IconTextures.Add(nTransform[i].GetComponent<UITexture>()); 
					UIEventListener.Get(nTransform[i].gameObject).onClick = OnClickSprite; 
					break;
				}			
				
				case "Icon Texture BG 0":
				case "Icon Texture BG 1":
				case "Icon Texture BG 2":
				case "Icon Texture BG 3":
				case "Icon Texture BG 4":
				case "Icon Texture BG 5":
				case "Icon Texture BG 6":
				{
					m_IconBGTexture.Add(nTransform[i].GetComponent<UITexture>()); 
					break;
				}			
				
			}
		}
		
		m_CellData = null;
	}
	
	public override void UpdateData(IReuseCellData CellData)
	{
		CollectionCellData nData = CellData as CollectionCellData;
		if(nData == null) return;
		
		m_CellData = nData;
		
		// All backgrounds are hidden first, and the icons past the entries, so a reused cell with
		// fewer entries doesn't keep stale rank frames or icons that can be clicked.
		for(int i = 0; i < m_IconBGTexture.Count; i++)
			m_IconBGTexture[i].gameObject.SetActive(false);
		// An entry list longer than the icon lists would index past them, so DB.Count must not
		// exceed the seven slots.
		for(int i = 0; i < m_IconTextures.Count; i++)
			m_IconTextures[i].gameObject.SetActive(i < nData.DB.Count);
		
		for(int i =0; i < nData.DB.Count; i++)
		{
			// Type decides how each entry is cast. Rank is offset from 41 for the background, so
			// rank 2 selects texture 43.
			if(nData.Type == ContentsIndex.Soldier)
			{
				var db = nData.DB[i] as DBSoldier;
				m_IconTextures[i].selectTextureNum = db.Icon;
				m_IconBGTexture[i].selectTextureNum = 41 + db.Rank;
				m_IconBGTexture[i].gameObject.SetActive(true);
			}
			if(nData.Type == ContentsIndex.Item)
			{
				var db = nData.DB[i] as DBItem;
				m_IconTextures[i].selectTextureNum = db.Icon;
				m_IconBGTexture[i].selectTextureNum = 41 + db.Rank;
				m_IconBGTexture[i].gameObject.SetActive(true);
			}
		}
	}
	
	void OnClickSprite(GameObject obj)
	{
		switch(obj.name)
		{
			case "Icon Texture 0":
			case "Icon Texture 1":
			case "Icon Texture 2":
			case "Icon Texture 3":
			case "Icon Texture 4":
			case "Icon Texture 5":
			case "Icon Texture 6":
			{
				// "Icon Texture 3" splits into "Icon", "Texture", "3", so the entry at index 3 is
				// shown.
				var splits = obj.name.Split(new char[] { ' ' });
				int nIndex = int.Parse(splits[2]);

				if(m_CellData.Type == ContentsIndex.Soldier)
				{
					// Builds a throwaway preview at level 1 with no enchant, so the popup shows
					// base stats.
					SoldierCellData sd = new SoldierCellData();
					sd.DB = m_CellData.DB[nIndex] as DBSoldier;
					sd.Level = 1;
					sd.Enchant = 0;
					sd.ScrollType = SoldierScrollType.SoldierBuy;
					UnitySingleTon<UIMgr>.Instance.SoldierStatus.SetActive(true, sd);
				}
				else if(m_CellData.Type == ContentsIndex.Item)
				{
					// The item preview is shown at its skill's maximum level.
					var item =  new ItemCellData(m_CellData.DB[nIndex] as DBItem);
					item.Explan = false;
					var skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(item.DB.SkillIndex);
					
					if(skill != null)
					{
						item.Level = skill.MaxLevel;
						UnitySingleTon<UIMgr>.Instance.ItemInfoPopup.SetActive(true,item, true);
					}
					else
					{
						// With no matching skill, no popup opens and only the missing index is
						// logged.
						Log.Error("Not Found Skill Index ! " + item.DB.SkillIndex);
					}
				}
				break;
			}
		}
	}
}


/// <summary>
/// Row data for CollectionCell; Type tells the cell whether the entries in DB are soldiers or
/// items.
/// </summary>
public class CollectionCellData : IReuseCellData
{
	public int	m_Index;
	public int	Index { get { return m_Index; } set { m_Index = value; } }
	
	public ContentsIndex		Type;
	public List<IDB>			DB;
	public CollectionCellData()
	{}

	public CollectionCellData(List<IDB> db)
	{
		DB	= db;
	}

}

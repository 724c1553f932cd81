/*
 * Shows one owned item: icon, rank background, star fill, level, skill stat text and item count
 * toward the next level. Explanation rows hide all of that and show only text. The info button
 * opens the item info popup for the same data object, and UpdateData must run first so the cell
 * has data.
 */
using UnityEngine;

public class ItemCell : UIReuseScrollViewCell
{
	private UILabel m_NameLabel;
	private UILabel m_StatusLabel;
	private UITexture m_IconTexture;
	private UITexture m_IconBGTexture; 		//rank나누기
	private UISprite m_InfoSprite;
	private UILabel m_InfoLabel;
	private UILabel m_NeedLabel;
	private UISprite m_StarSprite;
	private UISprite m_ExplanSprite;
	private UILabel m_ExplanLabel;
	
	private GameObject m_CellObjects;
	
	private ItemCellData m_CellData;

	public ItemCell()
	{
	}

	public void Awake()
	{
		Transform[] nTransform = GetComponentsInChildren<Transform>();
		for(int i = 0; i < nTransform.Length; i++)
		{
			switch(nTransform[i].name)
			{
				case "Name Label"	: {m_NameLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Status Label" : {m_StatusLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Icon Texture"	: {m_IconTexture = nTransform[i].GetComponent<UITexture>(); break;}
				case "Icon BG Texture": {m_IconBGTexture = nTransform[i].GetComponent<UITexture>(); break;}
				case "Info Sprite"	: {m_InfoSprite = nTransform[i].GetComponent<UISprite>(); UIEventListener.Get(m_InfoSprite.gameObject).onClick = OnClickSprite; break;}
				case "Info Label"	: {m_InfoLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Need Label" 	: {m_NeedLabel = nTransform[i].GetComponent<UILabel>();	break;}
				case "Star Sprite" 	: {m_StarSprite = nTransform[i].GetComponent<UISprite>(); break;}
				case "Explan Sprite": {m_ExplanSprite = nTransform[i].GetComponent<UISprite>(); break;}
				case "Explan Label" : {m_ExplanLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Cell Objects"	: {m_CellObjects = nTransform[i].gameObject; break;}
			}
		}
		m_CellData = null;
	}

	public override void UpdateData(IReuseCellData CellData)
	{
		ItemCellData nData = CellData as ItemCellData;
		if(nData == null) return;
		
		m_CellData = nData;
		
		Refresh();
	}
	
	void Refresh()
	{
		// Explanation rows hide the whole cell group, and the else branch restores it for reused
		// cells.
		if(m_CellData.Explan)
		{
			m_CellObjects.SetActive(false);
			m_ExplanSprite.gameObject.SetActive(true);
			m_ExplanLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000087);
			return;
		}
		else {
			m_CellObjects.SetActive(true);
			m_ExplanSprite.gameObject.SetActive(false);
		}
		
		m_IconTexture.selectTextureNum = m_CellData.DB.Icon;
		// Rank is offset from 41 for the background texture, so rank 3 selects 44.
		m_IconBGTexture.selectTextureNum = 41 + m_CellData.DB.Rank;
		// Dividing by 6f keeps the fraction: rank 3 fills half the stars, rank 6 fills all of
		// them.
		m_StarSprite.fillAmount = m_CellData.DB.Rank / 6f;
		
		m_InfoLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000806);

		var skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(m_CellData.DB.SkillIndex);
		if(skill != null)
		{
			// The stat grows linearly with level. With Value 5, UpgradeValue 1.5 and level 3 it
			// gives "9.5", which is put into the skill name used as a format string.
			string nValue = string.Format("{0:0.0}", skill.Value + m_CellData.Level * skill.UpgradeValue);
			m_StatusLabel.text = string.Format(skill.Name, nValue);
		}

		// When the skill is missing, the item is treated as below max and the status label keeps
		// its previous text.
		if(skill != null && m_CellData.Level >= skill.MaxLevel)
		{
			m_NameLabel.text = "Lv.MAX " + m_CellData.DB.Name;
			m_NeedLabel.text = m_CellData.Count + "/MAX";
		}
		else
		{
			m_NameLabel.text = "Lv." + m_CellData.Level + " " + m_CellData.DB.Name;
			// Below max, the count is shown against the number needed for the next level, for
			// example "4/10".
			m_NeedLabel.text = m_CellData.Count + "/" + m_CellData.NeedLevelUpItemCount;
		}
	}
	
	private void OnClickSprite(GameObject obj)
	{
		switch(obj.name)
		{
			case "Info Sprite": {
				UnitySingleTon<UIMgr>.Instance.ItemInfoPopup.SetActive(true, m_CellData, false); break;
			}
		}
	}
}

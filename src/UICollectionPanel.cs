/*
 * Collection screen that lists either soldier or item collection entries in a GUITestScrollView.
 * Initialize binds widgets by child name and hides the panel. SetActive(true, type) shows it,
 * rebuilds the list through ScrollSetting, animates the panel in and pushes it onto UIActiveMgr's
 * stack; closing pops the stack.
 */
using UnityEngine;

public class UICollectionPanel : UIBase {
	// 컬렉션 팝업
	UIPanel m_ObjectPanel;
	UISprite m_EscSprite;

	UILabel m_TitleLabel;
	UISprite m_TitleIconSprite;

	GUITestScrollView m_ScrollView;

	public UICollectionPanel() {

	}

	public override bool Initialize() {
		// UI 초기화
		MainPanel = GameObject.Find("Collection Panel").GetComponent<UIPanel>();
		Transform[] arr = MainPanel.GetComponentsInChildren<Transform>();
		for (int i = 0; i < arr.Length; i++) {
			switch (arr[i].name) {
			
				case "Object Panel":
				m_ObjectPanel = arr[i].gameObject.GetComponent<UIPanel>();
				break;
				case "Title Label":
				m_TitleLabel = arr[i].gameObject.GetComponent<UILabel>();
				break;
				case "Title Icon Sprite":
				m_TitleIconSprite = arr[i].gameObject.GetComponent<UISprite>();
				break;
				case "Esc Sprite":
				m_EscSprite = arr[i].gameObject.GetComponent<UISprite>();
				UIEventListener.Get(arr[i].gameObject).onClick = OnClickSprite;
				break;
				case "Scroll View":
					m_ScrollView = arr[i].GetComponent<GUITestScrollView>();
					break;
			}
		}
        
		MainPanel.gameObject.SetActive(false);
		IsInitialize = true;
		return IsInitialize;
	}

	public override void OnLanguage(object sender, System.EventArgs e) {

	}

	public void ScrollSetting (ContentsIndex type) {
		// Before Initialize the widget fields are still null, so ScrollSetting does nothing.
		if(!this.IsInitialize)
			return;
        
		// Clearing first means switching between the soldier and item lists never mixes their
		// entries.
		m_ScrollView.RemoveAll();
        
		// For ContentsIndex.None or any other value the view stays empty, and the title text and
		// icon keep their previous values.
		switch(type) {
		
			case ContentsIndex.Soldier:
			m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000052);
			m_TitleIconSprite.spriteName = "N_TopMenu_Left_CollectionChar";
			foreach(IReuseCellData celldata in SingleTon<PlayerMgr>.Instance.CollectionSoldier) {
				CollectionCellData cell = celldata as CollectionCellData;
				// Entries that are not CollectionCellData are left out of the view.
				if(cell == null) continue;
				m_ScrollView.Add(cell);
			}
			break;
			
			case ContentsIndex.Item:
			m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000053);
			m_TitleIconSprite.spriteName = "N_TopMenu_Left_CollectionEquip";
			foreach(IReuseCellData celldata in SingleTon<PlayerMgr>.Instance.CollectionItem) {
				CollectionCellData cell = celldata as CollectionCellData;
				if(cell == null) continue;
				m_ScrollView.Add(cell);
			}
			break;
		}
	}

	public bool SetActive(bool isActive, ContentsIndex type = ContentsIndex.None) {
		if (isActive == true) {
			MainPanel.gameObject.SetActive(isActive);

			ScrollSetting(type);

			m_ObjectPanel.transform.localScale = Vector3.zero;
			LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

			SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
		} else {
			SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
			Close();
		}

				return true;
	}

	private void OnClickSprite(GameObject obj) {
		switch (obj.name) {
			case "Esc Sprite":
				// The None passed here has no effect, because SetActive(false) ignores the type.
				SetActive(false, ContentsIndex.None);
				break;
		}
	}
}

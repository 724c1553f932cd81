/*
 * Popup that shows one box's name, icon, honor and carat ranges, material label and unlock time.
 * Initialize binds child widgets by GameObject name and hides the panel. SetActive(true, cell)
 * stores the cell, fills the labels through DataRefresh, plays the opening tweens and pushes the
 * popup onto UIActiveMgr's stack. SetActive(false) pops that stack and closes.
 */
using UnityEngine;

public class UIBoxInfoPopup : UIBase {
	// 박스 팝업
	UIPanel m_ObjectPanel;
	UILabel m_NameLabel;
	UILabel m_HonorLabel;
	UILabel m_CaratLabel;
	UILabel m_EquipLabel;
	UISprite m_BoxIconSprite;

	UILabel m_LockReleaseLabel;
	UILabel m_LockReleaseTimeLabel;

	// 박스 셀 데이타
	BoxCellData m_CellData;

	public UIBoxInfoPopup() {

	}

	public override bool Initialize() {
		// Clearing the cell keeps DataRefresh from showing a previous box; fields whose child name
		// is not found stay null.
		m_CellData = null;
		// UI 초기화
		MainPanel = GameObject.Find("Box Info Popup Panel").GetComponent<UIPanel>();
		Transform[] arr = MainPanel.GetComponentsInChildren<Transform>();
		for (int i = 0; i < arr.Length; i++) {
			switch (arr[i].name) {
				case "Object Panel":
					m_ObjectPanel = arr[i].GetComponent<UIPanel>();
					break;
				case "Name Label":
					m_NameLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Honor Label":
					m_HonorLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Carat Label":
					m_CaratLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Equip Label":
					m_EquipLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Box Icon Sprite":
					m_BoxIconSprite = arr[i].GetComponent<UISprite>();
					break;
				case "Lock Release Label":
					m_LockReleaseLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Lock Release Time Label":
					m_LockReleaseTimeLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Esc Sprite":
					// Esc Sprite gets no field; its click goes to OnClickSprite, which hides the
					// popup.
					UIEventListener.Get(arr[i].gameObject).onClick = OnClickSprite;
					break;
			}
		}

		MainPanel.gameObject.SetActive(false);
		IsInitialize = true;
		return IsInitialize;
	}

	public override void OnLanguage(object sender, System.EventArgs e) {
	}

	public void DataRefresh() {
        m_NameLabel.text = m_CellData.DB.Name;
		// Index 101 is displayed as box 4, sharing its sprite, unlock time and material text.
		int boxIndex = m_CellData.DB.Index == 101 ? 4 : m_CellData.DB.Index;
		m_BoxIconSprite.spriteName = "box_" + boxIndex;

		m_NameLabel.text = m_CellData.DB.Name;

		// Ranges are shown as min and max joined by a dash, e.g. 5-10.
		m_HonorLabel.text = m_CellData.DB.MinHonor + "-" + m_CellData.DB.MaxHonor;
		m_CaratLabel.text = m_CellData.DB.MinCarat + "-" + m_CellData.DB.MaxCarat;

		m_LockReleaseLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000104);	// 잠금 해제까지 남은 시간
		// Indexes outside 1 to 4 leave the time and material labels holding whatever text they
		// already had.
		switch(boxIndex) {
			case 1:
				m_LockReleaseTimeLabel.text = "00:10:00";	// 10분
				m_EquipLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000150);	// 목재
				break;
			case 2:
				m_LockReleaseTimeLabel.text = "00:30:00";	// 30분
				m_EquipLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000151);	// 강철
				break;
			case 3:
				m_LockReleaseTimeLabel.text = "01:00:00";	// 60분
				m_EquipLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000152);	// 티타늄
				break;
			case 4:
				m_LockReleaseTimeLabel.text = "02:00:00";	// 120분
				m_EquipLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000153);	// 미스릴
				break;

		}


	}

	/// <summary>
	/// A cell must be passed when showing, because DataRefresh reads m_CellData.DB immediately.
	/// </summary>
	public bool SetActive(bool isActive, BoxCellData celldata = null) {
		if(isActive == true) {
			MainPanel.gameObject.SetActive(isActive);
			m_CellData = celldata;
			DataRefresh();

			float startY = 232.0f;
			float endY = 350.0f;
			// All tween durations are scaled by PlayerMgr.NowTimeScale.
			float actionTime = 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale;
			// 모션 관련(아이템 슬롯 팝업으로 부터 가져옴)
			m_BoxIconSprite.transform.localPosition = new Vector3(m_BoxIconSprite.transform.localPosition.x, startY, 0.0f);
			// The icon starts at y 232 at zero scale. It grows to full size over twice actionTime
			// while rising to 350, and bounces back down to 232 once the rise completes.
			m_BoxIconSprite.transform.localScale = Vector3.zero;
		
			LeanTween.scale(m_BoxIconSprite.gameObject, Vector3.one, actionTime * 2.0f);
			LeanTween.moveLocalY(m_BoxIconSprite.gameObject, endY, actionTime).setOnComplete(delegate () {
				LeanTween.moveLocalY(m_BoxIconSprite.gameObject, startY, actionTime).setEase(LeanTweenType.easeOutBounce);
			});

			m_ObjectPanel.transform.localScale = Vector3.zero;
			LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

			SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
		} else {
			// Hiding pops the shared UIActiveStack before Close, matching the push made when the
			// popup was shown.
			SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
			Close();
		}

		return true;
	}

	private void OnClickSprite(GameObject obj) {
		switch (obj.name) {
			case "Esc Sprite":
				SetActive(false);
				break;
		}
	}
}

/*
 * Daily login bonus popup. SetActive(true) fills the title, a fixed "300" amount and the confirm
 * text, then shows the panel with a scale tween and pushes it onto UIActiveMgr's stack. Clicking
 * Yes Sprite hides it, popping the stack and closing.
 */
using UnityEngine;

public class UIDailyBonusPanel : UIBase {
	UIPanel m_ObjectPanel;
	UILabel m_TitleLabel;
	UILabel m_YesLabel;
	UILabel m_GoodsLabel;

	public UIDailyBonusPanel() {
	}

	/// <summary>
	/// Widgets are found by exact child names under the panel, and the panel starts hidden.
	/// </summary>
	public override bool Initialize() {
		// UI 초기화
		MainPanel = GameObject.Find("Daily Bonus Panel").GetComponent<UIPanel>();
		Transform[] arr = MainPanel.GetComponentsInChildren<Transform>();
		for (int i = 0; i < arr.Length; ++i) {
			switch (arr[i].name) {
				case "Object Panel":			m_ObjectPanel = arr[i].gameObject.GetComponent<UIPanel>();	break;
				case "Title Label":				m_TitleLabel = arr[i].GetComponent<UILabel>();				break;
				case "Yes Label":				m_YesLabel = arr[i].GetComponent<UILabel>();				break;
				case "Yes Sprite":				UIEventListener.Get(arr[i].gameObject).onClick = OnClickSprite; 	break;
				case "Goods Label":				m_GoodsLabel = arr[i].GetComponent<UILabel>(); 				break;
			}
		}

		MainPanel.gameObject.SetActive(false);
		IsInitialize = true;
		return IsInitialize;
	}

	public override void OnLanguage(object sender, System.EventArgs e) {
	}

	public bool SetActive(bool isActive) {
		if (isActive == true) {
			m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000805);	// 접속 보상
			// The amount is fixed text, not read from any data.
			m_GoodsLabel.text = "300";
			m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000016);	// 확인

			MainPanel.gameObject.SetActive(isActive);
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
			case "Yes Sprite":
			SetActive(false);
			break;
		}
	}
}

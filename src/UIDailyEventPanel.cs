/*
 * Daily event popup whose look follows PlayerMgr.DailyEventReward: 0 shows the Common_Btn_A_01
 * button, 1 the Common_Btn_A_03 button, and 2 a dimmed state. The message comes from an
 * achievement row chosen by DailyEventCode. Clicking the reward button in state 1 grants 700
 * carat, moves to state 2, plays the box reward action and dims the panel.
 */
using UnityEngine;

public class UIDailyEventPanel : UIBase {
	UIPanel m_ObjectPanel;
	UILabel m_TitleLabel;
	UILabel m_MessageLabel;
	UILabel m_CaratValueLabel;
	UILabel m_RewardLabel;
	UISprite m_RewardSprite;
	UISprite m_CaratBGSprite;

	public UIDailyEventPanel() {
	}

	public override bool Initialize() {
		// UI 초기화
		MainPanel = GameObject.Find("Daily Event Panel").GetComponent<UIPanel>();
		Transform[] arr = MainPanel.GetComponentsInChildren<Transform>();
		for (int i = 0; i < arr.Length; i++) {
			switch (arr[i].name) {
				case "Object Panel":
					m_ObjectPanel = arr[i].GetComponent<UIPanel>();
                break;
				case "Title Label":
					m_TitleLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Message Label":
					m_MessageLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Carat Value Label":
					m_CaratValueLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Reward Label":
					m_RewardLabel = arr[i].GetComponent<UILabel>();
					break;
				case "Reward Sprite":
					UIEventListener.Get(arr[i].gameObject).onClick = OnClickSprite;
					m_RewardSprite = arr[i].GetComponent<UISprite>();
					break;
				case "Carat BG Sprite":
					m_CaratBGSprite = arr[i].GetComponent<UISprite>();
					break;
				case "Esc Sprite":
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

	/// <summary>
	/// Dimmed look used in state 2: the carat background and the reward button drop to half alpha.
	/// </summary>
	private void RewardRefresh() {
		m_MessageLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000914);
		m_CaratBGSprite.alpha = 0.5f;
		m_RewardSprite.spriteName = "Common_Btn_A_03";
		m_RewardSprite.alpha = 0.5f;
		m_RewardLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000066);
	}


	public bool SetActive(bool isActive) {
		if (isActive == true) {
			MainPanel.gameObject.SetActive(isActive);
			m_ObjectPanel.transform.localScale = Vector3.zero;
		

			 
			// 데일리 이벤트 타이틀 스트링
			m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000913);	
			// State 2 skips the achievement lookup and leaves the carat amount label as it was.
			if(SingleTon<PlayerMgr>.Instance.DailyEventReward == 2) {
				RewardRefresh();
			} else {
				string msg = string.Empty;
				// 목표 달성게임 및 상점
				DBAchievement achieveDB = null;
				// Codes 1 to 4 map to achievement rows 3, 4, 7 and 6; any other code leaves the
				// message empty.
				switch(SingleTon<PlayerMgr>.Instance.DailyEventCode) {
					case 1:			// 트로피 구입
						achieveDB = SingleTon<DBMgr>.Instance.Get<DBAchievement>(3);
						break;
					case 2:			// 트로피 판매
						achieveDB = SingleTon<DBMgr>.Instance.Get<DBAchievement>(4);
						break;
					case 3:			// 보물찾기 돌격
						achieveDB = SingleTon<DBMgr>.Instance.Get<DBAchievement>(7);
						break;
					case 4:			// 보물찾기 동력원 사용
						achieveDB = SingleTon<DBMgr>.Instance.Get<DBAchievement>(6);
						break;
				}
				if(achieveDB != null) {
					msg = achieveDB.Explain;
				}
				
				m_MessageLabel.text = msg;
				// Full alpha is restored here in case an earlier open left the panel dimmed.
				m_CaratBGSprite.alpha = 1.0f;
				m_RewardSprite.alpha = 1.0f;
				
				if(SingleTon<PlayerMgr>.Instance.DailyEventReward == 1) {
					m_RewardSprite.spriteName = "Common_Btn_A_03";
					m_RewardLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000065);
				}
				else if(SingleTon<PlayerMgr>.Instance.DailyEventReward == 0) {
					m_RewardSprite.spriteName = "Common_Btn_A_01";
					m_RewardLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000059);
				}

				// Matches the 700 carat granted when the reward button is clicked.
				m_CaratValueLabel.text = "700";
			}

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
			SetActive(false);
			break;
			case "Reward Sprite" :
			// Only state 1 grants the reward; in states 0 and 2 the click does nothing, and
			// setting 2 below keeps it from being granted twice.
			if(SingleTon<PlayerMgr>.Instance.DailyEventReward == 1) {
				SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, 700);
				SingleTon<PlayerMgr>.Instance.DailyEventReward = 2;

				UIBox.RewardInfo info = new UIBox.RewardInfo(0, 0, 700, 0);
				UnitySingleTon<UIMgr>.Instance.Box.BoxRewardAction(UIBoxRewardState.SingleCarat, info);
				// Dims the open panel at once, without waiting for the next SetActive.
				RewardRefresh();
			}
			break;
		}
	}
}

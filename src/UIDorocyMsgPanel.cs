/*
 * Message popup. SetActive(true, message) writes the message and the touch-next prompt, shows the
 * panel with a scale tween and pushes it onto UIActiveMgr's stack. Tapping Touch Sprite hides it,
 * popping the stack and closing.
 */
using UnityEngine;

public class UIDorocyMsgPanel : UIBase {
	UIPanel m_ObjectPanel;
    UILabel m_TouchNextLabel;
	UILabel m_MessageLabel;
    UISprite m_DorocySprite;


	public UIDorocyMsgPanel() {
	}

	/// <summary>
	/// Binds widgets by exact child name; the panel's active state is left as it is in the scene.
	/// </summary>
	public override bool Initialize() {
		// UI 초기화
		MainPanel = GameObject.Find("Dorocy Msg Panel").GetComponent<UIPanel>();
		Transform[] arr = MainPanel.GetComponentsInChildren<Transform>();
		for (int i = 0; i < arr.Length; ++i) {
			switch (arr[i].name) {
				case "Object Panel":			m_ObjectPanel = arr[i].GetComponent<UIPanel>();						break;
				case "Touch Next Label":		m_TouchNextLabel = arr[i].GetComponent<UILabel>();					break;
				case "Message Label":			m_MessageLabel = arr[i].GetComponent<UILabel>();					break;
				case "Dorocy Sprite":			m_DorocySprite = arr[i].GetComponent<UISprite>();					break;
				case "Touch Sprite":			UIEventListener.Get(arr[i].gameObject).onClick = OnClickSprite; 	break;
			}
		}

		IsInitialize = true;
		return IsInitialize;
	}

	public override void OnLanguage(object sender, System.EventArgs e) {
	}

	public bool SetActive(bool isActive, string message = "") {
		if (isActive == true) {
			// The same message is written again after the panel is activated, so the label shows
			// it either way.
			m_MessageLabel.text = message;
            m_TouchNextLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000907);

			MainPanel.gameObject.SetActive(isActive);
			m_ObjectPanel.transform.localScale = Vector3.zero;
			m_MessageLabel.text = message;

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
			case "Touch Sprite":
			// The message argument has no effect when hiding.
			SetActive(false, string.Empty);
			break;
		}
	}
}

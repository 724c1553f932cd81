/*
 * Shows a modal with a last-connection time, an auto-quest gold amount and fixed captions, plus
 * one button that closes it. Texts are fetched from DBMgr on every show, since OnLanguage does
 * nothing. Showing pushes the panel onto UIActiveMgr's stack and hiding pops the top entry. Shows
 * and hides must therefore pair up, and this panel must be the top entry when it is hidden.
 */
using UnityEngine;

public class UIIdlePanel : UIBase
{
   private UIPanel m_ObjectPanel;

   private UILabel m_MessageLabel;

   private UISprite m_YesSprite;
   private UILabel m_YesLabel;

   private UILabel m_LastConnectTimeLabel;
   private UILabel m_AutoQuestGoldLabel;
   private UILabel m_AutoQuestGoldValueLabel;
   private UILabel m_HighStageLabel;

   public UIIdlePanel()
   {
   }

   public override bool Initialize()
   {
      MainPanel = GameObject.Find("Idle Panel").GetComponent<UIPanel>();

      foreach (var tf in MainPanel.GetComponentsInChildren<Transform>())
      {
         switch (tf.name)
         {
            case "Object Panel":
               m_ObjectPanel = tf.gameObject.GetComponent<UIPanel>();
               break;
            case "Message Label":
               m_MessageLabel = tf.GetComponent<UILabel>();
               break;
            case "Yes Sprite":
               m_YesSprite = tf.GetComponent<UISprite>();
               UIEventListener.Get(tf.gameObject).onClick = OnClickSprite;
               break;
            case "Yes Label":
               m_YesLabel = tf.GetComponent<UILabel>();
               break;
            case "Last Connect Time Label":
               m_LastConnectTimeLabel = tf.GetComponent<UILabel>();
               break;
            case "Auto Quest Gold Label":
               m_AutoQuestGoldLabel = tf.GetComponent<UILabel>();
               break;
            case "Auto Quest Gold Value Label":
               m_AutoQuestGoldValueLabel = tf.GetComponent<UILabel>();
               break;
            case "High Stage Label":
               m_HighStageLabel = tf.GetComponent<UILabel>();
               break;
         }
      }

      MainPanel.gameObject.SetActive(false);

      IsInitialize = true;
      return IsInitialize;
   }

   public override void OnLanguage(object sender, System.EventArgs e)
   {

   }

   public bool SetActive(bool isActive, string lastConnectTime = "", string getAutoGold = "")
   {
      if (isActive)
      {
         m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000016);
         m_MessageLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000902);
         // The caller's time string is appended unchanged after the caption text.
         m_LastConnectTimeLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000903) + lastConnectTime;
         m_AutoQuestGoldLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000904);
         m_HighStageLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000905);
         // Shown exactly as passed, with no caption; both strings default to empty.
         m_AutoQuestGoldValueLabel.text = getAutoGold;

         MainPanel.gameObject.SetActive(isActive);

         // Starting at zero scale lets the tween pop the card up to full size.
         m_ObjectPanel.transform.localScale = Vector3.zero;

         LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

         // Each show pushes again, so two shows without a hide leave two entries.
         SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
      }
      else
      {
         // Pop removes whatever is on top without checking that it is this panel.
         SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();

         Close();
      }

      return true;
   }

   private void OnClickSprite(GameObject obj)
   {
      switch (obj.name)
      {
         case "Yes Sprite":
            SetActive(false);
            break;
      }
   }
}

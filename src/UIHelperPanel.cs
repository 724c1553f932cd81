/*
 * Runs two tutorial overlays: a message popup and a looping tap-hint finger animation. The message
 * popup fades in, closes itself after a delay or on tap, and then fires a one-shot callback.
 * Initialize binds the widgets and hides both panels. Update must be called each frame by the
 * owner, because that is where a finished finger cycle is restarted. Durations are multiplied by
 * PlayerMgr's NowTimeScale, and tweens are keyed on the ActiveDelayed, FingerDelayed and panel
 * objects so they can be cancelled per object.
 */
using UnityEngine;

public class UIHelperPanel
{
   private UIPanel m_PopupPanel;
   private UIPanel m_FingerPanel;
   private UISprite m_FingerSprite;
   private UISprite m_CompSprite;

   private UILabel m_MessageLabel;

   // Tween 관련
   private GameObject m_FingerDelayed;
   private GameObject m_ActiveDelayed;

   private bool m_Initialize;

   /// <summary>
   /// m_OnFinger marks the loop as running; m_EndFinger is raised by the last tween of a cycle and
   /// tells Update to start the next one.
   /// </summary>
   private bool m_OnFinger;
   private bool m_EndFinger;

   /// <summary>
   /// Callback for the current message; it is replaced on each show, run once after the fade-out,
   /// and then cleared.
   /// </summary>
   public System.Action m_Complete;

   public UIHelperPanel()
   {
   }

   public bool Initialize()
   {
      m_PopupPanel = GameObject.Find("Helper Panel").GetComponent<UIPanel>();

      foreach (var tf in m_PopupPanel.GetComponentsInChildren<Transform>())
      {
         switch (tf.name)
         {
            case "Message Sprite":
               UIEventListener.Get(tf.gameObject).onClick = OnClickSprite;
               break;
            case "Message Label":
               m_MessageLabel = tf.GetComponent<UILabel>();
               break;
            case "ActiveDelayed":
               m_ActiveDelayed = tf.gameObject;
               break;
            case "FingerDelayed":
               m_FingerDelayed = tf.gameObject;
               break;
         }
      }

      m_FingerPanel = GameObject.Find("Finger Panel").GetComponent<UIPanel>();

      foreach (var tf in m_FingerPanel.GetComponentsInChildren<Transform>())
      {
         switch (tf.name)
         {
            case "Finger Sprite":
               m_FingerSprite = tf.GetComponent<UISprite>();
               break;
            case "Comp Sprite":
               m_CompSprite = tf.GetComponent<UISprite>();
               break;
         }
      }

      m_PopupPanel.gameObject.SetActive(false);
      m_FingerPanel.gameObject.SetActive(false);

      m_Initialize = true;
      return m_Initialize;
   }

   private void OnClickSprite(GameObject obj)
   {
      switch (obj.name)
      {
         case "Message Sprite":
            SetActive(false);
            break;
      }
   }

   public void Update()
   {
      if (!m_Initialize)
         return;

      if (!m_OnFinger)
         return;

      if (m_EndFinger)
         FingerAction();
   }

   public bool IsFinger { get { return m_OnFinger; } }

   /// <summary>
   /// Cancelling both keyed objects stops a pending phase, so it can't raise m_EndFinger again
   /// after the loop is switched off.
   /// </summary>
   public void EndFinger()
   {
      LeanTween.cancel(m_CompSprite.gameObject);
      LeanTween.cancel(m_FingerDelayed);

      m_CompSprite.transform.localScale = Vector3.zero;
      m_FingerPanel.gameObject.SetActive(false);

      m_OnFinger = false;
      m_EndFinger = false;
   }

   /// <summary>
   /// One cycle lasts one scaled second: half with the first finger sprite, then the second sprite
   /// while the ring scales from zero to 1.8 over the other half. With a time scale of 1 that is
   /// 0.5 s plus 0.5 s. Without startPos the panel keeps its last position, which is how Update's
   /// restarts stay in place.
   /// </summary>
   public void FingerAction(Vector3? startPos = null)
   {
      m_OnFinger = true;
      m_EndFinger = false;

      m_FingerPanel.gameObject.SetActive(true);
      if (startPos.HasValue)
         m_FingerPanel.transform.localPosition = startPos.Value;
      m_FingerSprite.spriteName = "NPCTalk_Finger_01";
      m_CompSprite.transform.localScale = Vector3.zero;

      float time = 1f * SingleTon<PlayerMgr>.Instance.NowTimeScale;
      LeanTween.delayedCall(m_FingerDelayed, (time / 2f), () =>
      {
         m_FingerSprite.spriteName = "NPCTalk_Finger_02";

         LeanTween.scale(m_CompSprite.gameObject, (Vector3.one * 1.8f), (time / 2f)).setOnComplete(() =>
         {
            m_CompSprite.transform.localScale = Vector3.zero;

            m_EndFinger = true;
         });

      });
   }

   public void SetActive(bool isActive, string message = "", System.Action onComplete = null)
   {
      System.Action<float> change = (value) =>
      {
         m_PopupPanel.alpha = value;
      };

      if (isActive)
      {
         LeanTween.cancel(m_ActiveDelayed);
         // Drops a fade-out still running from a hide, so it can't close this message.
         LeanTween.cancel(m_PopupPanel.gameObject);

         m_Complete = onComplete;

         m_PopupPanel.alpha = 0;

         m_PopupPanel.gameObject.SetActive(isActive);
         m_MessageLabel.text = message;

         m_PopupPanel.transform.localPosition = new Vector3(0, 280, 0);

         float time = 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale;
         // 다시 등장
         LeanTween.value(m_PopupPanel.gameObject, change, 0f, 1f, time);

         // Showing again cancels this call first, so each show gets a full 5 × NowTimeScale
         // seconds before the automatic hide.
         LeanTween.delayedCall(m_ActiveDelayed, (5f * SingleTon<PlayerMgr>.Instance.NowTimeScale), () =>
         {
            SetActive(false);
         });
      }
      else
      {
         float time = 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale;
         // The hide fade always starts from alpha 1, whatever the current alpha is.
         LeanTween.value(m_PopupPanel.gameObject, change, 1f, 0f, time).setOnComplete(() =>
         {
            m_PopupPanel.gameObject.SetActive(false);

            if (m_Complete != null)
            {
               m_Complete();
               m_Complete = null;
            }
         });
      }
   }
}

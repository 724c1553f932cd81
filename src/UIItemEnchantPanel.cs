/*
 * Plays the enchant result sequence for an item: the icon drops in with a bounce, then a hammer
 * effect and four strike sounds, then a success or failure title with a Yes button. The outcome is
 * decided by the caller through isEnchant. On success the item info popup is refreshed so its
 * numbers match. Initialize binds the widgets by child name and sets the button text once; Yes
 * only hides the panel.
 */
using UnityEngine;

public class UIItemEnchantPanel
{
   private UIPanel m_PopupPanel;
   private UIPanel m_ObjectPanel;

   private UILabel m_TitleLabel;

   private UISprite m_MoruSprite;
   private UITexture m_IconTexture;
   private UITexture m_IconBGTexture;

   private UISprite m_YesSprite;
   private UILabel m_YesLabel;

   private UISprite m_CircleSprite;

   /// <summary>
   /// Anchor object under which the hammer effect is played.
   /// </summary>
   private GameObject m_HamerDummy;

   public UIItemEnchantPanel()
   {
   }

   public bool Initialize()
   {
      m_PopupPanel = GameObject.Find("Item Enchant Panel").GetComponent<UIPanel>();

      foreach (var tf in m_PopupPanel.gameObject.GetComponentsInChildren<Transform>())
      {
         switch (tf.name)
         {
            case "Object Panel":
               m_ObjectPanel = tf.gameObject.GetComponent<UIPanel>();
               break;
            case "Title Label":
               m_TitleLabel = tf.GetComponent<UILabel>();
               break;
            case "Moru Sprite":
               m_MoruSprite = tf.GetComponent<UISprite>();
               break;
            case "Hamer Sprite":
               break;
            case "Yes Sprite":
               m_YesSprite = tf.GetComponent<UISprite>();
               UIEventListener.Get(tf.gameObject).onClick = OnClickSprite;
               break;
            case "Yes Label":
               m_YesLabel = tf.GetComponent<UILabel>();
               break;
            case "Icon Texture":
               m_IconTexture = tf.GetComponent<UITexture>();
               break;
            case "Icon BG Texture":
               m_IconBGTexture = tf.GetComponent<UITexture>();
               break;
            case "Circle Sprite":
               m_CircleSprite = tf.GetComponent<UISprite>();
               break;
            case "Hamer Dummy":
               m_HamerDummy = tf.gameObject;
               break;
         }
      }

      m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000016);

      m_PopupPanel.gameObject.SetActive(false);
      return true;
   }

   /// <summary>
   /// cellData is dereferenced when showing, so it must not be null then; it feeds only the icon
   /// and its rank background.
   /// </summary>
   public bool SetActive(bool isActive, bool isEnchant = false, ItemCellData cellData = null)
   {
      if (isActive)
      {
         m_PopupPanel.gameObject.SetActive(isActive);

         m_ObjectPanel.transform.localScale = Vector3.zero;

         m_IconTexture.selectTextureNum = cellData.DB.Icon;
         // The background is picked by offsetting the rank: rank 3 selects texture 44.
         m_IconBGTexture.selectTextureNum = 41 + cellData.DB.Rank;

         // Starts 500 above center so the drop tween below brings it down to y=75.
         m_IconTexture.transform.localPosition = new Vector3(0, 500);
         m_CircleSprite.gameObject.SetActive(false);
         m_CircleSprite.transform.localScale = Vector3.zero;

         m_TitleLabel.gameObject.SetActive(false);
         m_YesSprite.gameObject.SetActive(false);

         float time = 1.1f * SingleTon<PlayerMgr>.Instance.NowTimeScale;
         LeanTween.moveLocalY(m_IconTexture.gameObject, 75, time).setEase(LeanTweenType.easeOutBounce);

         // Fires when the drop lands, and the inner offsets are measured from that moment. Strikes
         // come at 0.3, 1.1, 2.0 and 2.8 and the result at 3.2, all times NowTimeScale; with a
         // scale of 1 the result appears 4.3 s after SetActive. These calls are not tied to a
         // GameObject, so hiding the panel does not cancel them.
         LeanTween.delayedCall(time, () =>
         {
            UnitySingleTon<EffectMgr>.Instance.UIPlay("Efx-Hamer", m_HamerDummy);

            LeanTween.delayedCall(0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale, () =>
            {
               UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.Common_Toong);
            });

            LeanTween.delayedCall(1.1f * SingleTon<PlayerMgr>.Instance.NowTimeScale, () =>
            {
               UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.Common_Toong);
            });

            LeanTween.delayedCall(2f * SingleTon<PlayerMgr>.Instance.NowTimeScale, () =>
            {
               UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.Common_Toong);
            });

            LeanTween.delayedCall(2.8f * SingleTon<PlayerMgr>.Instance.NowTimeScale, () =>
            {
               UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.Common_Toong);
            });

            LeanTween.delayedCall(3.2f * SingleTon<PlayerMgr>.Instance.NowTimeScale, () =>
            {
               if (isEnchant)
               {
                  m_TitleLabel.text = "강화 성공";
                  m_TitleLabel.gradientBottom = new Color(0, 1, 0.17f);
                  // Redraws the info popup in its owned-item layout from the cell data that popup
                  // already holds, not from this method's cellData.
                  UnitySingleTon<UIMgr>.Instance.ItemInfoPopup.DataRefresh(false);
               }
               else
               {
                  m_TitleLabel.text = "강화 실패";
                  m_TitleLabel.gradientBottom = new Color(1, 0, 0);
               }

               m_TitleLabel.gameObject.SetActive(true);
               // Yes appears only now, so the panel can't be closed from its button before the
               // sequence ends.
               m_YesSprite.gameObject.SetActive(true);
            });
         });

         // Unlike the other durations, this 0.3 s pop-in is not multiplied by NowTimeScale.
         LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
      }
      else
      {
         m_PopupPanel.gameObject.SetActive(false);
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

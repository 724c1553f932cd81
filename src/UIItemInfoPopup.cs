/*
 * Shows details for one item cell: name, icon, rank stars, skill option with its next-level value,
 * level, and progress toward the next level-up. It also shows a Cell button with CellPrice that
 * opens a yes/no popup, and a button that levels the cell up with honor. SetActive stores the
 * cell, picks the collection or owned layout, and calls DataRefresh. The enchant panel also calls
 * DataRefresh after a successful enchant, to redraw from the stored cell. In collection mode the
 * action buttons are hidden and an explanation is shown instead. The panel is pushed on
 * UIActiveMgr's stack when shown and popped when hidden.
 */
using UnityEngine;

public class UIItemInfoPopup : UIBase
{
   private UIPanel m_ObjectPanel;

   private UILabel m_NameLabel;
   private UISprite m_EscSprite;
   private UITexture m_IconTexture;
   private UITexture m_IconBGTexture;
   private UISprite m_StarSprite;
   private UILabel m_OptionLabel;
   private UILabel m_LevelLabel;

   private UISprite m_CellSprite;
   private UILabel m_CellLabel;

   private UISprite m_LevelUpHonorSprite;
   private UILabel m_LevelUpHonorLabel;

   private UISprite m_CollectionExplanSprite;
   private UILabel m_CollectionExplanLabel;

   private UISlider m_EnchantNeedSlider;
   private UILabel m_EnchantValueLabel;

   /// <summary>
   /// Item on display; set by SetActive and read by DataRefresh and the button handlers, so
   /// DataRefresh must not run before a show.
   /// </summary>
   private ItemCellData m_CellData;

   public UIItemInfoPopup()
   {
   }

   public override bool Initialize()
   {
      m_CellData = null;

      MainPanel = GameObject.Find("Item Info Popup Panel").GetComponent<UIPanel>();

      foreach (var tf in MainPanel.gameObject.GetComponentsInChildren<Transform>())
      {
         switch (tf.name)
         {
            case "Object Panel":
               m_ObjectPanel = tf.gameObject.GetComponent<UIPanel>();
               break;
            case "Name Label":
               m_NameLabel = tf.gameObject.GetComponent<UILabel>();
               break;
            case "Icon Texture":
               m_IconTexture = tf.gameObject.GetComponent<UITexture>();
               break;
            case "Icon BG Texture":
               m_IconBGTexture = tf.gameObject.GetComponent<UITexture>();
               break;
            case "Star Sprite":
               m_StarSprite = tf.gameObject.GetComponent<UISprite>();
               break;
            case "Option Label":
               m_OptionLabel = tf.gameObject.GetComponent<UILabel>();
               break;
            case "Level Label":
               m_LevelLabel = tf.gameObject.GetComponent<UILabel>();
               break;
            case "Cell Label":
               m_CellLabel = tf.gameObject.GetComponent<UILabel>();
               break;
            case "Level Up Honor Label":
               m_LevelUpHonorLabel = tf.gameObject.GetComponent<UILabel>();
               break;
            case "Collection Explan Sprite":
               m_CollectionExplanSprite = tf.gameObject.GetComponent<UISprite>();
               break;
            case "Collection Explan Label":
               m_CollectionExplanLabel = tf.gameObject.GetComponent<UILabel>();
               break;
            case "Enchant Need Scroll":
               m_EnchantNeedSlider = tf.GetComponent<UISlider>();
               break;
            case "Enchant Value Label":
               m_EnchantValueLabel = tf.GetComponent<UILabel>();
               break;
            case "Esc Sprite":
               m_EscSprite = tf.gameObject.GetComponent<UISprite>();
               UIEventListener.Get(tf.gameObject).onClick = OnClickSprite;
               break;
            case "Cell Sprite":
               m_CellSprite = tf.gameObject.GetComponent<UISprite>();
               UIEventListener.Get(tf.gameObject).onClick = OnClickSprite;
               break;
            case "Level Up Honor Sprite":
               m_LevelUpHonorSprite = tf.gameObject.GetComponent<UISprite>();
               UIEventListener.Get(tf.gameObject).onClick = OnClickSprite;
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

   /// <summary>
   /// Redraws every field from m_CellData; isCollection decides whether the button layout and the
   /// progress bar reflect an owned item.
   /// </summary>
   public void DataRefresh(bool isCollection)
   {
      m_NameLabel.text = m_CellData.DB.Name;
      m_IconTexture.selectTextureNum = m_CellData.DB.Icon;
      // Fill is rank over 6: rank 3 fills half the stars, rank 6 fills all of them.
      m_StarSprite.fillAmount = (float)m_CellData.DB.Rank / 6f;
      // Same rank offset as the enchant panel: rank 2 selects texture 43.
      m_IconBGTexture.selectTextureNum = 41 + m_CellData.DB.Rank;

      // A price of 120 reads as "+120 " followed by the DB text.
      m_CellLabel.text = "+" + m_CellData.CellPrice.ToString() + ' ' + SingleTon<DBMgr>.Instance.GetText(1000000101);

      var dbSkill = SingleTon<DBMgr>.Instance.Get<DBSkill>(m_CellData.DB.SkillIndex);
      // When no skill row is found, the level and option labels and the button layout keep
      // whatever they held before.
      if (dbSkill != null)
      {
         // Value grows linearly with level: Value 1.5, UpgradeValue 0.5 and Level 2 give "2.5" now
         // and "3.0" for the next level, each with one decimal.
         string getSkillName = string.Format("{0:0.0}", dbSkill.Value + (m_CellData.Level * dbSkill.UpgradeValue));
         string getNextSkillName = string.Format("{0:0.0}", dbSkill.Value + ((m_CellData.Level + 1) * dbSkill.UpgradeValue));

         // The skill name is used as a format string whose {0} receives the current value.
         string getOption = string.Format(dbSkill.Name, getSkillName);

         // At or above MaxLevel only the current value is shown and the level reads MAX; the
         // bracketed hex runs are NGUI color tags.
         if (m_CellData.Level >= dbSkill.MaxLevel)
         {
            m_LevelLabel.text = "[FFFFFF]" + "Lv. " + "[FFDDAFFF]" + "MAX";
            m_OptionLabel.text = getOption;

            if (!isCollection)
            {
               m_LevelUpHonorSprite.gameObject.SetActive(false);
               m_CellSprite.gameObject.SetActive(true);
               // With the level-up button hidden, the cell button is centered at x=0; below max it
               // moves to x=-176 to sit beside that button.
               m_CellSprite.transform.localPosition = new Vector3(0, m_CellSprite.transform.localPosition.y, 0);
            }
         }
         else
         {
            m_LevelLabel.text = "[FFFFFF]" + "Lv. " + "[FFDDAFFF]" + m_CellData.Level + "[FFFFFF]" + " / " + dbSkill.MaxLevel;
            // Below max the option line adds the next-level value after an arrow.
            m_OptionLabel.text = getOption + "[92FF92FF] ▶ " + getNextSkillName;

            if (!isCollection)
            {
               m_LevelUpHonorLabel.text = m_CellData.HonorLevelUpPrice.ToString() + "  " + SingleTon<DBMgr>.Instance.GetText(1000000051);

               m_LevelUpHonorSprite.gameObject.SetActive(true);
               m_CellSprite.gameObject.SetActive(true);
               m_CellSprite.transform.localPosition = new Vector3(-176, m_CellSprite.transform.localPosition.y, 0);
            }
         }
      }

      // Without a skill there is no max level, so the bar shows the count against the need.
      if (!isCollection)
      {
         // Ratio of owned count to needed count: 3 of 5 gives 0.6, and 7 of 5 gives 1.4, which is
         // capped to 1. Both are cast to float, so a need of 0 yields infinity for a positive
         // count, and the cap turns that into 1.
         float value = (float)m_CellData.Count / (float)m_CellData.NeedLevelUpItemCount;
         if (value > 1) value = 1;

         // A maxed skill forces a full bar and shows MAX in place of the need.
         if (dbSkill != null && m_CellData.Level >= dbSkill.MaxLevel)
         {
            m_EnchantNeedSlider.value = 1;
            m_EnchantValueLabel.text = string.Concat(m_CellData.Count, '/', "MAX");
         }
         else
         {
            m_EnchantNeedSlider.value = value;
            m_EnchantValueLabel.text = string.Concat(m_CellData.Count, '/', m_CellData.NeedLevelUpItemCount);
         }
      }
      else
      {
         // The collection view always shows a full bar with a fixed 0/MAX.
         m_EnchantNeedSlider.value = 1;
         m_EnchantValueLabel.text = "0/MAX";
      }
   }

   public bool SetActive(bool isActive, ItemCellData celldata = null, bool isCollection = false)
   {
      if (isActive)
      {
         MainPanel.gameObject.SetActive(isActive);

         m_CellData = celldata;

         // This only sets the default layout; DataRefresh may then hide the level-up button or
         // move the cell button for a maxed item.
         if (isCollection)
         {
            m_CellSprite.gameObject.SetActive(false);
            m_LevelUpHonorSprite.gameObject.SetActive(false);

            m_CollectionExplanSprite.gameObject.SetActive(true);
            m_CollectionExplanLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000081);
         }
         else
         {
            m_CellSprite.gameObject.SetActive(true);
            m_LevelUpHonorSprite.gameObject.SetActive(true);

            m_CollectionExplanSprite.gameObject.SetActive(false);
         }

         DataRefresh(isCollection);

         m_ObjectPanel.transform.localScale = Vector3.zero;

         LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

         SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
      }
      else
      {
         // Pops the top entry without checking that it is this panel, so this panel must be on top
         // when hidden.
         SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();

         Close();
      }

      return true;
   }

   private void OnClickSprite(GameObject obj)
   {
      switch (obj.name)
      {
         case "Esc Sprite":
            SetActive(false);
            break;
         case "Cell Sprite":
            {
               // Hands the stored cell to the shared yes/no popup as an ItemCell request, with a
               // prompt text taken from DBMgr.
               UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000077), m_CellData, UiYesNoPopupType.ItemCell);
            }
            break;
         case "Level Up Honor Sprite":
            {
               // Levels up the stored cell with honor as the currency.
               SingleTon<PlayerMgr>.Instance.ItemLevelUp(m_CellData, GoodsType.Honor);
            }
            break;
      }
   }
}
